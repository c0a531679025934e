/*
 * Tracks quest progress through static flags that other classes set and read. An NPC calls
 * StartQuest, the next Update picks the quest by questIndex and sets its objective, and quest 3
 * then starts a coroutine that runs the mask-placing puzzle frame by frame. Tsubaki drawing
 * buttons call StaticTsubakiQuest, and Update applies the chosen painting sprite. Start resets
 * every static flag, because static values stay alive across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestManager : MonoBehaviour
{

    // Character sprite variables
    [SerializeField] private SpriteRenderer shungikuRenderer;
    /// <summary>
    /// Pairs with shungikuRenderer; each one is tied to one of the two shungiku collectables.
    /// </summary>
    [SerializeField] private SpriteRenderer shungikuRenderer2; 

    // Quest collectables
    [SerializeField] public GameObject shungiku;
    [SerializeField] public GameObject shungiku2;

    // Akiko Painting variables
    [SerializeField] private SpriteRenderer paintingRenderer;
    [SerializeField] private Sprite rainbowPaintingSprite;
    [SerializeField] private Sprite waterfallPaintingSprite;
    [SerializeField] private Sprite flowerPaintingSprite;

    // Higanbana Masks Quest
    [SerializeField] private GameObject mask1;
    [SerializeField] private GameObject mask2;
    [SerializeField] private GameObject mask3;
    [SerializeField] private GameObject mask4;
    [SerializeField] private GameObject mask5;
    /// <summary>
    /// Placement targets for masks in order: the n-th mask placed goes to maskSpots[n-1], and a
    /// correct solution needs mask1 at spot 0 through mask5 at spot 4.
    /// </summary>
    [SerializeField] private Transform[] maskSpots;
    /// <summary>
    /// These colliders stay off until the Higanbana quest starts, and they are turned on again
    /// whenever a wrong order resets the puzzle.
    /// </summary>
    [SerializeField] private BoxCollider2D[] maskColliders;
    

    // Quest state variables
    public static bool inQuest;
    public static bool startQuest; 
    public static bool finishQuest;

    /// <summary>
    /// Set by StartQuest together with startQuest: 0 Shungiku, 1 Tsubaki, 2 Amacha, 3 Higanbana.
    /// </summary>
    public static int questIndex;
    public static int completedQuestCount;
    public static bool allQuestsComplete;


    // Shungiku Quest variables
    public static bool shungikuPickedUp;
    public static bool inShungikuQuest;
    /// <summary>
    /// Counts shungiku pickups: the first pickup only raises it to 1, and the second pickup marks
    /// the quest item as collected.
    /// </summary>
    int shungikuCounter;


    // Tsubaki Quest variables
    public static bool tsubakiChoicesAvailable;
    public static bool inTsubakiQuest;
    public static bool tsubakiQuestComplete;

    public static string drawingChoice;
    public static bool changePainting;


    // Amacha Quest variables
    public static bool inAmachaQuest;
    public static bool amachaQuetsComplete;

    // Higanbana Quest variables
    public static bool inHiganbanaQuest;
    public static bool higanbanaQuestComplete;
    /// <summary>
    /// Raised for one frame when quest 3 starts, so Update starts exactly one puzzle coroutine per
    /// start.
    /// </summary>
    private bool higanbanaQuestStarted;

    private bool holdingMask;
    private bool collidersEnabled;

    private GameObject maskToPlace;
    /// <summary>
    /// The next free index in maskSpots, from 0 to 5, where 5 means every spot is filled.
    /// </summary>
    private int currentSpot;
    

    public static bool correctMaskOrder;
    public static bool incorrectMaskOrder;

    /// <summary>
    /// Filled in Start with each mask's scene position so that a wrong order can put the masks
    /// back.
    /// </summary>
    public Vector3[] originalMaskPositions;

    // ForgetMeNot Quest variables
    public static bool inForgetMeNotQuest;

    // Start is called before the first frame update
    void Start()
    {
        // The array must be created before FillOriginalMaskSpots writes its five entries.
        originalMaskPositions = new Vector3[5];

        DisableColliders();
        FillOriginalMaskSpots();

        inQuest = false;
        startQuest = false;
        finishQuest = false;

        completedQuestCount = 0;
        allQuestsComplete = false;        

        shungikuPickedUp = false;
        inShungikuQuest = false;


        tsubakiChoicesAvailable = false;
        inTsubakiQuest = false;
        tsubakiQuestComplete = false;
        drawingChoice = "";
        changePainting = false;


        inAmachaQuest = false;
        amachaQuetsComplete = false;
        

        inHiganbanaQuest = false;
        higanbanaQuestStarted = false;
        higanbanaQuestComplete = false;

        correctMaskOrder = false;
        incorrectMaskOrder = false;

        inForgetMeNotQuest = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Only a count of exactly 4 sets the flag, and nothing here clears it again.
        if(completedQuestCount == 4) {
            
            allQuestsComplete = true;
        }
        
        // StartQuest (called by the npc when their dialog completes) sets both "start" and "order" flags
        // At a regular frequency, this If statement will check for the FIRST flag, which is "start"
        // From there, it'll use the "order" flag to determine which quest has been started
        if (startQuest){
        
            // Each case clears startQuest, so one StartQuest call starts one quest. A questIndex
            // outside 0 to 3 matches no case and leaves startQuest set.
            switch (questIndex) {                           // Using "order" as determined by NPC IDs

                // Shungiku Quest Start
                case 0: inShungikuQuest = true;
                        inQuest = true;
                        CurrentObjectiveHandler.StaticSetCurrentObjective("Collect Shungiku for Chef Kenji");
                        startQuest = false;
                        break;

                // Tsubaki Painting Quest Start        
                case 1: inTsubakiQuest = true;
                        CurrentObjectiveHandler.StaticSetCurrentObjective("Help Aiko with her painting");
                        startQuest = false;
                        break;

                // Amacha Quest Start
                case 2: inAmachaQuest = true;
                        inQuest = true;
                        CurrentObjectiveHandler.StaticSetCurrentObjective("Deliver tea to Mr Sato");
                        startQuest = false;
                        break;

                // Higanbana Quest Start
                case 3: inHiganbanaQuest = true;
                        inQuest = true;
                        CurrentObjectiveHandler.StaticSetCurrentObjective("Place masks on table in correct order");
                        higanbanaQuestStarted = true;
                        startQuest = false;
                         
                        break;
            
            }
        }

        // The coroutine's loop runs only while inHiganbanaQuest is true, so it starts after the
        // switch above has set that flag.
        if(higanbanaQuestStarted){
            StartCoroutine(StartHiganbanaQuest());
            higanbanaQuestStarted = false;
        }

        // Collecting needs inQuest to be true. With two shungiku, the first one picked up only
        // raises the counter, and the second sets shungikuPickedUp. For example, taking Shungiku2
        // first and then Shungiku counts 0 → 1, and then sets the flag.
        if(PlayerInteraction.InRange("Quest/Shungiku")){
            if (inQuest){
                if(shungikuCounter == 0){
                    shungiku.SetActive(false);
                    shungikuCounter++;
                }
                else {
                    shungikuPickedUp = true;
                    shungiku.SetActive(false);
                }
            }
        }

        else if (PlayerInteraction.InRange("Quest/Shungiku2")){
            if(inQuest){
                if (shungikuCounter == 0){
                    shungiku2.SetActive(false);
                    shungikuCounter++;
                }
                else {
                    shungikuPickedUp = true;
                    shungiku2.SetActive(false);
                }
            }
        } 
        
        // Changes the background drawing for Tsubaki
        // Called by the QuestObjectHandler when a drawing button is clicked
        if (changePainting){
            // A choice that matches none of the three names leaves the painting as it is, but
            // changePainting is still cleared.
            switch (drawingChoice){
                case "Rainbow":
                        paintingRenderer.sprite = rainbowPaintingSprite;
                        Debug.Log("Drawing Rainbow");
                        break;
                case "Waterfall":
                        paintingRenderer.sprite = waterfallPaintingSprite;
                        Debug.Log("Drawing Waterfall");
                        break;
                case "Flower":
                        paintingRenderer.sprite = flowerPaintingSprite;
                        Debug.Log("Drawing Flower");
                        break;
            }
            changePainting = false;
        } 
    }

    // Higanbana celebration quest
    IEnumerator StartHiganbanaQuest(){
        // Each pass waits one frame. The loop stops only when inHiganbanaQuest becomes false.
        while (inHiganbanaQuest){
            if (!collidersEnabled){
                // Turns on one collider per frame, so with five colliders the masks become
                // clickable over five frames.
                foreach (var collider in maskColliders){
                    collider.enabled = true;
                    yield return null;
                }
                collidersEnabled = true;
            }
            yield return null;

            // Only one mask can be held at a time. Picking one up puts it on sorting order 3,
            // turns off its own collider, and hides it until it is placed.
            if(!holdingMask){
                if(PlayerInteraction.InRange("Quest/Higanbana/Mask1"))
                {
                    maskToPlace = mask1;
                    mask1.GetComponent<SpriteRenderer>().sortingOrder = 3;
                    mask1.GetComponent<BoxCollider2D>().enabled = false;
                    mask1.SetActive(false);
                    holdingMask = true;
                }
                else if(PlayerInteraction.InRange("Quest/Higanbana/Mask2")){
                    maskToPlace = mask2;
                    mask2.GetComponent<SpriteRenderer>().sortingOrder = 3;
                    mask2.GetComponent<BoxCollider2D>().enabled = false;
                    mask2.SetActive(false);
                    holdingMask = true;
                }
                else if(PlayerInteraction.InRange("Quest/Higanbana/Mask3")){
                    maskToPlace = mask3;
                    mask3.GetComponent<SpriteRenderer>().sortingOrder = 3;
                    mask3.GetComponent<BoxCollider2D>().enabled = false;
                    mask3.SetActive(false);
                    holdingMask = true;
                }
                else if(PlayerInteraction.InRange("Quest/Higanbana/Mask4")){
                    maskToPlace = mask4;
                    mask4.GetComponent<SpriteRenderer>().sortingOrder = 3;
                    mask4.GetComponent<BoxCollider2D>().enabled = false;
                    mask4.SetActive(false);
                    holdingMask = true;
                }
                else if(PlayerInteraction.InRange("Quest/Higanbana/Mask5")){
                    maskToPlace = mask5;
                    mask5.GetComponent<SpriteRenderer>().sortingOrder = 3;
                    mask5.GetComponent<BoxCollider2D>().enabled = false;
                    mask5.SetActive(false);
                    holdingMask = true;
                }
            }

            // The held mask goes to the next free spot whichever mask it is. For example, placing
            // mask3 first puts it at maskSpots[0].
            if(holdingMask && PlayerInteraction.InRange("Quest/Higanbana/Table")){ 
                
                    maskToPlace.SetActive(true);
                    maskToPlace.transform.position = maskSpots[currentSpot].position;
                    currentSpot++;
                    holdingMask = false;
                }

            // Once all five spots are used, the positions are checked in order with Unity's
            // approximate Vector3 equality. In the mask3-first example, mask1 is not at spot 0, so
            // the puzzle resets.
            if(currentSpot == 5){
                if(mask1.transform.position == maskSpots[0].position && mask2.transform.position == maskSpots[1].position && mask3.transform.position == maskSpots[2].position && mask4.transform.position == maskSpots[3].position && mask5.transform.position == maskSpots[4].position){
                    correctMaskOrder = true;
                    yield return null;
                }
                else{   
                    // On a wrong order the masks are shown again with sorting order 1, their
                    // colliders come back, the spot counter goes back to 0, and each mask returns
                    // to its saved start position.
                    incorrectMaskOrder = true;
                    SetMasksToActive();
                    EnablesColliders();
                    
                    currentSpot = 0;
                    maskToPlace = null;

                    mask1.transform.position = originalMaskPositions[0];
                    mask2.transform.position = originalMaskPositions[1];
                    mask3.transform.position = originalMaskPositions[2];
                    mask4.transform.position = originalMaskPositions[3];
                    mask5.transform.position = originalMaskPositions[4];

                    Debug.Log(mask1.transform.position);
                
                }
            }

            
        }
        yield return null;
    }

    /// <summary>
    /// Must run before any mask is moved, because these saved positions are the ones a reset goes
    /// back to.
    /// </summary>
    private void FillOriginalMaskSpots(){
        originalMaskPositions[0] = mask1.transform.position;
        originalMaskPositions[1] = mask2.transform.position;
        originalMaskPositions[2] = mask3.transform.position;
        originalMaskPositions[3] = mask4.transform.position;
        originalMaskPositions[4] = mask5.transform.position;
    }

    private void SetMasksToActive(){
        mask1.SetActive(true);
        mask2.SetActive(true);
        mask3.SetActive(true);
        mask4.SetActive(true);
        mask5.SetActive(true);

        mask1.GetComponent<SpriteRenderer>().sortingOrder = 1;
        mask2.GetComponent<SpriteRenderer>().sortingOrder = 1;
        mask3.GetComponent<SpriteRenderer>().sortingOrder = 1;
        mask4.GetComponent<SpriteRenderer>().sortingOrder = 1;
        mask5.GetComponent<SpriteRenderer>().sortingOrder = 1;
    }

    private void DisableColliders(){
        foreach (var collider in maskColliders){
            collider.enabled = false;
        }
    }

    private void EnablesColliders(){
        foreach (var collider in maskColliders){
            collider.enabled = true;
        }
    }

    /// <summary>
    /// Sets the index before the flag, so the Update switch always sees the index that goes with
    /// this start.
    /// </summary>
    public static void StartQuest(int questIndexParam){
        questIndex = questIndexParam;
        startQuest = true;
    }

    // Called by the QuestObjectHandler when a drawing button is clicked
    public static void StaticTsubakiQuest(string choice){
        drawingChoice = choice;
        changePainting = true;
    }

   
}
