/*
 * Moves the player between map areas when they enter a tagged trigger, with a fade to black hiding
 * the jump. OnTriggerEnter2D reads this object's tag to pick a destination from
 * transitionPositions, or refuses with a dialog line when a quest or scene condition is not met.
 * On success, FadeIn freezes the player and journal and starts a coroutine that raises the canvas
 * alpha to 1, moves the player, may load another scene, and then calls FadeOut to lower the alpha
 * and restore control. Flags such as playDoorSound, playEndMusic and the parent-dialogue pair
 * carry a choice from the trigger to these later steps and are cleared once used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Animations;

public class TransitionManager : MonoBehaviour
{
    private string sceneName;

    [SerializeField] private Transform playerTransform;
    [SerializeField] private Rigidbody2D playerRb;
    [SerializeField] private CanvasGroup canvasRend;
    /// <summary>
    /// Indexed by tag in OnTriggerEnter2D with indices 0 through 17, so the array needs at least 18
    /// entries or the matching case throws IndexOutOfRangeException.
    /// </summary>
    [SerializeField] private Vector3[] transitionPositions;
    [SerializeField] private GameObject journal;
    [SerializeField] private Animator doorAnim;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip doorOpen, endMusic;
    
    private bool playDoorSound;
    private bool playEndMusic;
    /// <summary>
    /// 'x' keeps the player's current y, 'y' keeps the current x, and 'i' matches neither branch,
    /// so the full stored position is used.
    /// </summary>
    private char transitionDirection;
    private bool failedAttempt, initialParentSingleDialogue, parentSingleDialoguePlayed;
    private bool endScene;

    /// <summary>
    /// currentAlpha mirrors canvasRend.alpha, and desiredAlpha is the target that FadeIn or FadeOut
    /// sets before starting a coroutine.
    /// </summary>
    private float currentAlpha, desiredAlpha;

    private Vector3 transitionPos;

    private IEnumerator FadeOutCoroutine()
    {
        // MoveTowards lands exactly on the target, so the exact float comparison ends the loop; at
        // 3 units per second, a fade from 1 to 0 takes about a third of a second.
        while(currentAlpha != desiredAlpha)
        {
            currentAlpha = Mathf.MoveTowards(currentAlpha, desiredAlpha, 3 * Time.deltaTime);
            canvasRend.alpha = currentAlpha;

            yield return null;
        }

        yield return null;
    }

    private IEnumerator FadeInCoroutine(Vector3 pos, char transitionDirection)
    {
        if(playDoorSound) {
           audioSource.PlayOneShot(doorOpen);
            playDoorSound = false;
        }

        while(currentAlpha != desiredAlpha)
        {
            // At 2 per second, the fade to black takes about half a second, and the player is
            // moved only after the screen is fully opaque.
            currentAlpha = Mathf.MoveTowards(currentAlpha, desiredAlpha, 2 * Time.deltaTime);
            canvasRend.alpha = currentAlpha;

            yield return null;
        }

        // For example, stored (10, 0, 0) with the player at y = 3 and direction 'x' gives (10, 3,
        // 0).
        if(transitionDirection == 'x') {
            pos.y = playerTransform.position.y;
        } else if(transitionDirection == 'y') {
            pos.x = playerTransform.position.x; 
        }

        playerTransform.position = pos;

        // Scenes load by build index, and only these two scene names do so; any other name falls
        // through to FadeOut.
        if(endScene) {
            if(sceneName == "SampleScene") {
                SceneManager.LoadScene(2);
            } else if(sceneName == "Day 2") {
                SceneManager.LoadScene(3);
            }
        }

        // Called from inside the coroutine, so fading back in starts only after the move.
        FadeOut();

        yield return null;
    }

    // Start is called before the first frame update.
    void Start()
    {
        sceneName = SceneManager.GetActiveScene().name;

        // Seeding from the canvas makes the first fade start from the alpha the canvas actually
        // has.
        currentAlpha = canvasRend.alpha;
    }

    private void OnTriggerEnter2D(Collider2D collision) 
    {
        // The switch reads this object's tag, not the tag of the collider that entered, so any
        // collider entering the trigger starts the same transition.
        switch (this.gameObject.tag)
        {
          case "Transitions/HomeToMain":
            transitionPos = transitionPositions[0];
            transitionDirection = 'x';
            break;
          case "Transitions/MainToHome":
            transitionPos = transitionPositions[1];
            transitionDirection = 'x';
            break;
          case "Transitions/MainToGraveyard":
            if(QuestManager.allQuestsComplete) {
                transitionPos = transitionPositions[2];
                transitionDirection = 'x';

                if(sceneName == "Day 3") {
                   playEndMusic = true; 
                }

                CurrentObjectiveHandler.StaticSetCurrentObjective("");
            } else {
                // A refused passage shows a dialog line and sets failedAttempt, so no fade or move
                // happens.
                DialogManager.ReceivedSingleDialogue(9, 5, 5, true);
                failedAttempt = true;
            }

            break;
          case "Transitions/GraveyardToMain":
            // On Day 3 the way back from the graveyard is closed, so the passage is blocked and
            // neither fades nor moves the player.
            if(sceneName == "Day 3") { failedAttempt = true; }
                else {
                transitionPos = transitionPositions[3];
                transitionDirection = 'x';
            }

            break;
          case "Transitions/MainToForest":
            if(QuestManager.inForgetMeNotQuest) {
                transitionPos = transitionPositions[4];
                transitionDirection = 'y';
                // endScene makes FadeInCoroutine load the next scene after the player is moved.
                endScene = true;
            } else {
                DialogManager.ReceivedSingleDialogue(9, 6, 6, true);
                failedAttempt = true;
            }

            break;
          case "Transitions/ForestToMain":
            transitionPos = transitionPositions[5];
            transitionDirection = 'y';
            break;
          case "Transitions/MainToPond":
              transitionPos = transitionPositions[6];
              transitionDirection = 'y';
            break;
          case "Transitions/PondToMain":
              transitionPos = transitionPositions[7];
              transitionDirection = 'y';
            break;
          case "Transitions/HomeToInterior":
            transitionPos = transitionPositions[8];
            transitionDirection = 'i';
            playDoorSound = true;

            break;
          case "Transitions/InteriorToHome":
            transitionPos = transitionPositions[9];
            transitionDirection = 'i';
            playDoorSound = true;

            break;
          case "Transitions/MainToRestaurant":
            transitionPos = transitionPositions[10];
            transitionDirection = 'i';

            break;
          case "Transitions/RestaurantToMain":
            transitionPos = transitionPositions[11];
            transitionDirection = 'i';

            break;
          case "Transitions/HomeToRoom":
              transitionPos = transitionPositions[12];
              transitionDirection = 'i';
              playDoorSound = true;

            break;
          case "Transitions/RoomToHome":
            // In SampleScene, leaving the room needs the journal to be picked up; Day 2 always
            // allows it, and Day 3 also arms the parent dialogue until it has played once.
            if(sceneName == "SampleScene") {
                if(JournalManager.journalPickedUp) {
                transitionPos = transitionPositions[13];
                transitionDirection = 'i';
                playDoorSound = true;
                } else {
                    DialogManager.ReceivedSingleDialogue(9, 4, 4, true);
                    failedAttempt = true;
                }
            } else if(sceneName == "Day 2") {  
                transitionPos = transitionPositions[13];
                transitionDirection = 'i';
                playDoorSound = true;
            } else if(sceneName == "Day 3") {
                transitionPos = transitionPositions[13];
                transitionDirection = 'i';
                playDoorSound = true;

                if(!parentSingleDialoguePlayed) {
                    initialParentSingleDialogue = true;
                } 
            }
            
            break;
          case "Transitions/MainToAtelier":
              transitionPos = transitionPositions[14];
              transitionDirection = 'i';
              playDoorSound = true;

            break;
          case "Transitions/AtelierToMain":
              transitionPos = transitionPositions[15];
              transitionDirection = 'i';
              playDoorSound = true;

            break;
            case "Transitions/MainToMaskshop":
              transitionPos = transitionPositions[16];
              transitionDirection = 'i';

            break;
          case "Transitions/MaskshopToMain":
              transitionPos = transitionPositions[17];
              transitionDirection = 'i';

            break;
            // This tag only shows a line and never moves the player.
            case "Transitions/PondEnd":
                DialogManager.ReceivedSingleDialogue(9, 7, 7, true);
                failedAttempt = true;
            break;
        }

        // Resetting the flag in the else branch lets the next trigger entry be judged fresh.
        if(!failedAttempt) {
            FadeIn(transitionPos);
        } else {
            failedAttempt = false; // useful for if the player goes into at least one of the ponds, but doesn't go all the way
        }
    }

    private void FadeIn(Vector3 pos) 
    {
        desiredAlpha = 1f;

        // Sleeping the rigidbody keeps leftover velocity from acting while the player is frozen,
        // and the journal's first MonoBehaviour is disabled for the duration.
        playerRb.Sleep();
        PlayerMovement.FreezeMovement();
        journal.GetComponent<MonoBehaviour>().enabled = false;

        // The direction is passed by value, so a later trigger changing the field does not affect
        // a fade already running.
        StartCoroutine(FadeInCoroutine(pos, transitionDirection));
    }

    private void FadeOut() 
    {
        desiredAlpha = 0f;

        // StartCoroutine returns at the coroutine's first yield, so the player regains control
        // while the screen is still fading back in.
        StartCoroutine(FadeOutCoroutine());
        PlayerMovement.UnFreezeMovement();
        playerRb.WakeUp();
        journal.GetComponent<MonoBehaviour>().enabled = true;

        // The flag is cleared once the line is queued, so it plays only on the first exit.
        if(initialParentSingleDialogue) {
            DialogManager.ReceivedSingleDialogue(9, 9, 9, true);
            parentSingleDialoguePlayed = true;
            initialParentSingleDialogue = false;
        }

        // playEndMusic is cleared once played, so later transitions do not replay the music.
        if(playEndMusic) {
            audioSource.PlayOneShot(endMusic);
            playEndMusic = false;
        }
    }

}
