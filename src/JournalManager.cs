/*
 * Runs the in-game journal: the journal counts as picked up once the player interacts with it, or
 * at once in any scene other than "SampleScene", and after that the J key or clicks on the
 * journal's open and close pointers show or hide every child SpriteRenderer. While the journal is
 * open, player movement is frozen. Other code asks for a character card to show its unlocked
 * sprite by calling the static ChangeCard, and the next Update here applies that change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class JournalManager : MonoBehaviour
{    
    private string sceneName;

    [SerializeField] private Sprite shungikuUnlocked;
    [SerializeField] private GameObject shungikuCard;
    [SerializeField] private Sprite tsubakiUnlocked;
    [SerializeField] private GameObject tsubakiCard;
    [SerializeField] private Sprite amachaUnlocked;
    [SerializeField] private GameObject amachaCard;
    [SerializeField] private Sprite higanbanaUnlocked;
    [SerializeField] private GameObject higanbanaCard;
    [SerializeField] private BoxCollider2D journalCloseCollider;
    /// <summary>
    /// Static, so all JournalManager instances share one array, and whichever instance ran Start
    /// last decides which renderers open and close.
    /// </summary>
    private static SpriteRenderer[] spriteRenderers;

    private bool viewingJournal;

    public static bool changeCard;
    /// <summary>
    /// Holds the index that ChangeCard asks for: 0 through 3 pick a card in the switch in Update,
    /// and any other value is dropped without a change.
    /// </summary>
    public static int cardToChange;
    
    [SerializeField] private GameObject journalItem;
    /// <summary>
    /// Static, so the picked-up state lasts across scene loads until Start sets it again.
    /// </summary>
    public static bool journalPickedUp;

    // Audio
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip journalOpen;    


    // Start is called before the first frame update
    void Start()
    {
        sceneName = SceneManager.GetActiveScene().name;

        // Outside "SampleScene" the journal never needs to be collected and works at once.
        if (sceneName != "SampleScene")
        {
            journalPickedUp = true;
        }

        viewingJournal = false;

        // GetComponentsInChildren also returns a SpriteRenderer on this object itself, so it gets
        // hidden and shown along with the children.
        spriteRenderers = this.GetComponentsInChildren<SpriteRenderer>();

        foreach (var renderer in spriteRenderers)
        { 
            renderer.enabled = false;
        }

        journalCloseCollider.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // This check runs every frame even after pickup, so interacting with the tag again hides
        // the item and sends the dialogue again.
        if(PlayerInteraction.InRange("Interactable/Journal")){
            journalItem.SetActive(false);
            journalPickedUp = true;
            DialogManager.ReceivedSingleDialogue(9, 2, 3, true);
        }

        if (journalPickedUp)
        {            
            // While dialogue is showing, J does nothing, so the journal can't open over it or be
            // closed during it.
            if (Input.GetKeyDown(KeyCode.J) && DialogManager.showingDialogue is false)
            {
                if (!viewingJournal)
                {
                    audioSource.PlayOneShot(journalOpen);
                    OpenJournal();
                }
                else
                {
                    CloseJournal();
                }
            }

            // A click on "Journal/Open" toggles the journal the same way J does, and the open
            // sound plays only when opening.
            if (UIMouseHover.GetPointer() == "Journal/Open" && Input.GetMouseButtonDown(0) && DialogManager.showingDialogue is false)
            {
                if (viewingJournal)
                {
                    CloseJournal();
                }
                else
                {
                    audioSource.PlayOneShot(journalOpen);
                    OpenJournal();
                }
            }

            // Unlike the open toggle, this close click is not blocked while dialogue is showing.
            if (UIMouseHover.GetPointer() == "Journal/Close" && Input.GetMouseButtonDown(0))
            {
                CloseJournal();
            }
        }
        
        
        // ChangeCard only sets these flags, so the sprite swap happens here on a later frame, and
        // clearing changeCard afterwards makes each request apply once.
        if (changeCard){
            switch (cardToChange) {
                case 0:
                    shungikuCard.GetComponent<SpriteRenderer>().sprite = shungikuUnlocked;
                    break;
                case 1:
                    tsubakiCard.GetComponent<SpriteRenderer>().sprite = tsubakiUnlocked;
                    break;
                case 2:
                    amachaCard.GetComponent<SpriteRenderer>().sprite = amachaUnlocked;
                    break;
                case 3:
                    higanbanaCard.GetComponent<SpriteRenderer>().sprite = higanbanaUnlocked;
                    break;
            }
            changeCard = false;
        }
    }

    /// <summary>
    /// Freezes movement first, then shows every cached renderer and turns on the close collider so
    /// the close pointer can be clicked.
    /// </summary>
    void OpenJournal()
    {
        PlayerMovement.FreezeMovement();

        foreach (var renderer in spriteRenderers)
        {
            renderer.enabled = true;
        }

        journalCloseCollider.enabled = true;

        viewingJournal = true;
    }

    /// <summary>
    /// Does the reverse of OpenJournal: hides the renderers and the close collider, then lets the
    /// player move again.
    /// </summary>
    void CloseJournal()
    {
        foreach (var renderer in spriteRenderers)
        {
            renderer.enabled = false;
        }

        journalCloseCollider.enabled = false;

        PlayerMovement.UnFreezeMovement();
        viewingJournal = false;
    }

    /// <summary>
    /// Stores the request for Update; if it is called twice before the next frame, only the last
    /// index is applied.
    /// </summary>
    public static void ChangeCard(int index){
        changeCard = true;
        cardToChange = index;
    }
}
