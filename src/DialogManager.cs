/*
 * Runs every conversation in the scene. When no dialogue is open, Update checks which NPC the
 * player is in range of and the quest flags in QuestManager. It then opens the box and starts
 * RunDialogue with a table row and a column range chosen by scene name. RunDialogue steps through
 * the shared dialogue tables, types each line with ShowText/TypeText and waits for mouse clicks.
 * After that it closes the box, raises QuestManager.finishQuest, and may chain more lines or the
 * atelier choice. Other code queues single-speaker lines through ReceivedSingleDialogue; Update
 * starts them on a later frame. The static showingDialogue acts as the lock: ShowDialogue sets it,
 * and each dialogue coroutine clears it when done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class DialogManager : MonoBehaviour
{

    private string sceneName;

    [SerializeField] private SpriteRenderer dialogBoxRenderer;
    [SerializeField] private SpriteRenderer dialogArrowRenderer;

    [SerializeField] private TextMeshProUGUI dialogText;
    
    [SerializeField] private TextMeshProUGUI speakerName;

    /// <summary>
    /// These hold the same array objects that DialogArrayInitialisation created, assigned in Start,
    /// not copies.
    /// </summary>
    public string[,] npcDialogue;

    public string[,] playerDialogue;

    public string[,] narration;

    /// <summary>
    /// Set when a conversation completes a quest. RunDialogue turns it into
    /// QuestManager.finishQuest only after the last line closes, then resets it.
    /// </summary>
    private bool questComplete = false;

    /// <summary>
    /// Update starts NPC conversations only while this is false. Without it, standing in range
    /// would restart the conversation every frame.
    /// </summary>
    public static bool showingDialogue;

    /// <summary>
    /// Handle to the running TypeText, so ShowText and SkipToEnd can stop it before revealing new
    /// text.
    /// </summary>
    private Coroutine typingCoroutine;

    /// <summary>
    /// 20 characters per second gives 0.05 s per character.
    /// </summary>
    private float charactersPerSecond = 20f;
    /// <summary>
    /// Set by TypeText when typing finishes or by SkipToEnd. The dialogue loops wait on it before
    /// waiting for the click that advances.
    /// </summary>
    private bool textComplete;

    /// <summary>
    /// Request mailbox filled by ReceivedSingleDialogue. Update consumes it once and clears the
    /// flag.
    /// </summary>
    public static bool singleDialogueReceived;

    public static int sd_Index;
    public static int sd_startPointer;
    public static int sd_endPointer;
    public static bool sd_playerSpeech;
    
    /// <summary>
    /// One-time flags held per component instance, so reloading the scene allows these talks again.
    /// </summary>
    private bool talkedToParents = false;
    private bool talkedToMourner = false;
    private bool talkedToGhost = false;

    private bool allQuestsCompleteDialoguePlayed = false;

    /// <summary>
    /// Set by the Day 3 mourner talk; the queued final line then ends in SceneManager.LoadScene(0).
    /// </summary>
    private bool ending = false;
    
    // Start is called before the first frame update
    void Start()
    {
        // The scene name picks the column ranges each NPC uses below.
        sceneName = SceneManager.GetActiveScene().name;
        
        dialogBoxRenderer.enabled = false;
        dialogArrowRenderer.enabled = false;
        dialogText.text = null;
        speakerName.text = null;
        showingDialogue = false;

        // Relies on DialogArrayInitialisation.Awake having already filled the tables, since Awake
        // runs before Start.
        npcDialogue = DialogArrayInitialisation.npcDialogue;
        playerDialogue = DialogArrayInitialisation.playerDialogue;
        narration = DialogArrayInitialisation.narration;
        
        // Opening line: row 9, column 0, as the player, after 0.3 s. Because the wait is above
        // zero, RunSingleDiaogue opens the box itself.
        StartCoroutine(RunSingleDiaogue(9, 0, 0, true, 0.3f));

        allQuestsCompleteDialoguePlayed = false;

    }

    // Update is called once per frame
    void Update()
    {
        //Chef
        if (!showingDialogue)
        {
            // Every NPC check down to the ghost sits inside the !showingDialogue block. The queued
            // single-dialogue check after it does not.
            if(PlayerInteraction.InRange("NPC/Chef"))
            {
            // The non-short-circuit & on plain bools gives the same result as &&. The chef has
            // three states: no quest starts quest 0, in quest without the item replays a reminder,
            // and item picked up finishes it. On Day 2 the intro is columns 0 through 6.
            if (!QuestManager.inShungikuQuest & !QuestManager.inQuest)
            {
                ShowDialogue();
                if (sceneName == "SampleScene")
                {
                    StartCoroutine(RunDialogue(0, 0, 5, true));
                }
                else if (sceneName == "Day 2")
                {
                    StartCoroutine(RunDialogue(0, 0, 6, true));
                }
                else if (sceneName == "Day 3")
                {
                    StartCoroutine(RunDialogue(0, 0, 10, true));
                }
                // StartCoroutine runs RunDialogue up to its first yield, so the first line is
                // already typing when the quest starts.
                QuestManager.StartQuest(0);
            }
            else if (QuestManager.inShungikuQuest & !QuestManager.shungikuPickedUp)
            {
                ShowDialogue();
                if (sceneName == "SampleScene")
                {
                    StartCoroutine(RunDialogue(0, 10, 11, false));
                }
                else if (sceneName == "Day 2")
                {
                    StartCoroutine(RunDialogue(0, 11, 12, false));
                }
                else if (sceneName == "Day 3")
                {
                    StartCoroutine(RunDialogue(0, 13, 14, false));
                }
            }
            else if (QuestManager.shungikuPickedUp)
            {
                ShowDialogue();
                if (sceneName == "SampleScene")
                {
                    StartCoroutine(RunDialogue(0, 6, 9, false));
                }
                else if (sceneName == "Day 2")
                {
                    StartCoroutine(RunDialogue(0, 7, 10, false));
                }
                else if (sceneName == "Day 3")
                {
                    StartCoroutine(RunDialogue(0, 11, 12, false));
                }
                // Journal, objective and quest counters change at once, while the talk is
                // starting. Only finishQuest waits for the lines to end, via questComplete.
                JournalManager.ChangeCard(0);
                questComplete = true;
                QuestManager.inQuest = false;
                QuestManager.completedQuestCount++;
                // An empty string clears the objective display.
                CurrentObjectiveHandler.StaticSetCurrentObjective("");
            }   
            }
            
        //Atelier  
        if (PlayerInteraction.InRange("NPC/Atelier"))
        {
            // The atelier quest is only started here. It is completed in RunTsubakiQuest, which
            // RunDialogue starts at its end while QuestManager.inTsubakiQuest is set.
            if (!QuestManager.inTsubakiQuest & !QuestManager.tsubakiQuestComplete & !QuestManager.inQuest)
            {
                ShowDialogue();
                if (sceneName == "SampleScene")
                {
                    StartCoroutine(RunDialogue(1, 0, 4, true));
                }
                else if (sceneName == "Day 2")
                {
                    StartCoroutine(RunDialogue(1, 0, 7, true));
                }
                else if (sceneName == "Day 3")
                {
                    StartCoroutine(RunDialogue(1, 0, 8, true));
                }
                QuestManager.StartQuest(1);
            }
        }
            
        //Tea Lady  
        if (PlayerInteraction.InRange("NPC/Teashop"))
        {
            if (!QuestManager.inAmachaQuest & !QuestManager.inQuest & !QuestManager.amachaQuetsComplete)
            {
                ShowDialogue();
                if (sceneName == "SampleScene")
                {
                    StartCoroutine(RunDialogue(2, 0, 7, true));
                }
                else if (sceneName == "Day 2")
                {
                    StartCoroutine(RunDialogue(2, 0, 8, true));
                }
                else if (sceneName == "Day 3")
                {
                    StartCoroutine(RunDialogue(2, 0, 9, true));
                }
                QuestManager.StartQuest(2);
            }
        }

            
        //Mr Sato
        if (PlayerInteraction.InRange("NPC/Sato"))
        {
            // Mr Sato's lines sit in row 2 at columns 9 and up. RunDialogue names the speaker from
            // startPointer: 9 or 10 is not below 8, so he is labelled as himself.
            if (QuestManager.inAmachaQuest & !QuestManager.amachaQuetsComplete)
            {
                ShowDialogue();
                if(sceneName == "SampleScene")
                {
                    StartCoroutine(RunDialogue(2, 9, 12, false));
                }
                else if(sceneName == "Day 2")
                {
                    StartCoroutine(RunDialogue(2, 9, 13, false));
                }
                else if(sceneName == "Day 3")
                {
                    StartCoroutine(RunDialogue(2, 10, 14, false));
                }
                
                JournalManager.ChangeCard(2);
                questComplete = true;
                QuestManager.inQuest = false;
                QuestManager.amachaQuetsComplete = true;
                QuestManager.completedQuestCount++;
                CurrentObjectiveHandler.StaticSetCurrentObjective("");
            }  
        }
             
            
        //Mask Guy 
        if (PlayerInteraction.InRange("NPC/Maskshop"))
        {
            if (!QuestManager.inHiganbanaQuest & !QuestManager.inQuest & !QuestManager.higanbanaQuestComplete)
            {
                ShowDialogue();

                // On Day 3 the mask shop quest is completed on the first talk, with no mask order
                // step and no StartQuest call.
                if (sceneName != "Day 3")
                {
                    if (sceneName == "SampleScene")
                    {
                        StartCoroutine(RunDialogue(3, 0, 6, true));
                    }
                    else if (sceneName == "Day 2")
                    {
                        StartCoroutine(RunDialogue(3, 0, 3, true));
                    }
                    QuestManager.StartQuest(3);
                }
                else
                {
                    StartCoroutine(RunDialogue(3, 0, 3, true));
                    JournalManager.ChangeCard(3);
                    questComplete = true;
                    CurrentObjectiveHandler.StaticSetCurrentObjective("");
                    QuestManager.higanbanaQuestComplete = true;
                    QuestManager.completedQuestCount++;
                }

            }
        }

        //Mask Guy quest stuff
        if (QuestManager.incorrectMaskOrder)
        {
            // These order flags are raised outside this class. Each branch responds once and
            // clears its flag so the reply does not repeat next frame.
            ShowDialogue();
            if (sceneName == "SampleScene")
            {
                // A range with equal start and end shows a single column.
                StartCoroutine(RunDialogue(3, 7, 7, true));
            }
            else if (sceneName == "Day 2")
            {
                StartCoroutine(RunDialogue(3, 6, 6, true));
            }
            QuestManager.incorrectMaskOrder = false;
        }
        else if (QuestManager.correctMaskOrder)
        {
            QuestManager.inHiganbanaQuest = false;
            ShowDialogue();
            if (sceneName == "SampleScene")
            {
                StartCoroutine(RunDialogue(3, 8, 8, true));
            }
            else if (sceneName == "Day 2")
            {
                StartCoroutine(RunDialogue(3, 7, 8, true));
            }
            JournalManager.ChangeCard(3);
            questComplete = true;
            QuestManager.inQuest = false;
            CurrentObjectiveHandler.StaticSetCurrentObjective("");
            QuestManager.correctMaskOrder = false;
            QuestManager.higanbanaQuestComplete = true;
            QuestManager.completedQuestCount++;
        }

        //Mourner
        if (PlayerInteraction.InRange("NPC/Mourner") & !talkedToMourner)
        {
            // talkedToMourner is set before the lines run, so staying in range after the box
            // closes does not restart the talk.
            ShowDialogue();
            talkedToMourner = true;
            if (sceneName == "SampleScene")
            {
                StartCoroutine(RunDialogue(4, 0, 9, true));
            }
            else if (sceneName == "Day 2")
            {
                StartCoroutine(RunDialogue(4, 0, 7, true));
            }
            else if (sceneName == "Day 3")
            {
                StartCoroutine(RunDialogue(4, 0, 4, true));
                // Starts the bouquet reveal in EndCutscene and marks this as the ending run, which
                // ends with loading scene 0.
                EndCutscene.inEndCutscene = true;
                ending = true;
            }

            // Set for every scene, including Day 3.
            CurrentObjectiveHandler.StaticSetCurrentObjective("Go to the forest");
            QuestManager.inForgetMeNotQuest = true;

        }
            
        //Parents
        if (PlayerInteraction.InRange("NPC/Parents") & !talkedToParents)
        {
            ShowDialogue();
            // The player speaks first here, and RunDialogue has no speaker label for row 5, so the
            // NPC lines show with an empty name.
            StartCoroutine(RunDialogue(5, 0, 2, false));
            talkedToParents = true;
        }
            
        //Ghost
        if (PlayerInteraction.InRange("NPC/Ghost") & !talkedToGhost)
        {
            ShowDialogue();
            talkedToGhost = true;
            // Ghost lines are chosen only for Day 2 and Day 3.
            if(sceneName == "Day 2")
            {
                StartCoroutine(RunDialogue(6, 0, 6, false));
            }
            else if (sceneName == "Day 3")
            {
                StartCoroutine(RunDialogue(6, 0, 4, false));
            }
        }
        }

        // This check runs whether or not a dialogue is open. Requests queued from RunDialogue are
        // made only after it clears showingDialogue. Their wait of 0 means the box is opened here,
        // not in the coroutine.
        if (singleDialogueReceived)
        {
            ShowDialogue();
            StartCoroutine(RunSingleDiaogue(sd_Index, sd_startPointer, sd_endPointer, sd_playerSpeech, 0f));
            singleDialogueReceived = false;
        }

        

    }

    /// <summary>
    /// Freezes the player before showing the box and takes the lock that blocks new NPC talks in
    /// Update.
    /// </summary>
    private void ShowDialogue()
    {
        PlayerMovement.FreezeMovement();
        dialogBoxRenderer.enabled = true;
        dialogArrowRenderer.enabled = true;
        showingDialogue = true;
    }

    /// <summary>
    /// Does not clear showingDialogue; each coroutine clears it right after calling this.
    /// </summary>
    private void HideDialogue()
    {
        dialogBoxRenderer.enabled = false;
        dialogArrowRenderer.enabled = false;
        dialogText.text = null;
        speakerName.text = null;
        PlayerMovement.UnFreezeMovement();
    }

    /// <summary>
    /// Steps through columns startPointer to endPointer inclusive of one row. For each column it
    /// shows up to three lines: NPC, player, narration, with the player first when npcFirst is
    /// false. Each non-empty line is typed out; a click during typing reveals it in full, and a
    /// further click moves on. Null or empty cells cost one frame and are skipped. Example: (0, 0,
    /// 5, true) covers 6 columns and at most 18 lines. An endPointer above 14 runs past the table's
    /// columns.
    /// </summary>
    private IEnumerator RunDialogue(int index, int startPointer, int endPointer, bool npcFirst)
    {
        string npcTag = "";
        // Row 5 and any row without a case leave the speaker name empty.
        switch (index)
        {
            case 0: npcTag = "Chef Kenji";
                break;
            case 1: npcTag = "Aiko";
                break;
            case 2:
                // Row 2 is shared: conversations starting below column 8 are the teashop, those
                // starting at 8 or later are Mr Sato.
                if(startPointer < 8)
                {
                    npcTag = "Madam Chiyo";
                }
                else
                {
                    npcTag = "Mr Sato";
                }
                break;
            case 3:
                npcTag = "Master Jiro";
                break;
            case 4:
                npcTag = "Mourner";
                break;
            case 6:
                npcTag = "The Son";
                break;
        }

        // If the lock was not taken, no lines are shown but the cleanup below still runs.
        if (showingDialogue)
        {
            if (npcFirst)
            {
                for (int i = startPointer; i <= endPointer; i++)
                {
                    if(npcDialogue[index,i] != null & npcDialogue[index,i] != "")
                    {
                        speakerName.text = (npcTag);
                        ShowText(dialogText, npcDialogue[index, i]);
                        // A frame passes after starting the line, so the click that advanced the
                        // previous line is not read again as a skip.
                        yield return null;
                        while (!textComplete)
                        {
                            // SkipToEnd sets textComplete, so the loop ends on a later frame.
                            if (Input.GetMouseButtonDown(0))
                            {
                                SkipToEnd(dialogText);
                                yield return null;
                            }
                            yield return null;
                        }
                        // The extra frame makes the advance need a fresh press; otherwise the
                        // click that skipped typing would also advance.
                        yield return null;
    
                        while (!Input.GetMouseButtonDown(0))
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        yield return null;
                    }
                    yield return null;

                    if (playerDialogue[index,i] != null & playerDialogue[index,i] != "")
                    {
                        speakerName.text = "Moriko";
                        ShowText(dialogText, playerDialogue[index, i]);
                        yield return null;
                        while (!textComplete)
                        {
                            if (Input.GetMouseButtonDown(0))
                            {
                                SkipToEnd(dialogText);
                                yield return null;
                            }
                            yield return null;
                        }
                        yield return null;
    
                        while (!Input.GetMouseButtonDown(0))
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        yield return null;
                    }
                    yield return null;

                    if (narration[index,i] != null & narration[index,i] != "")
                    {
                        speakerName.text = "";
                        ShowText(dialogText, narration[index, i]);
                        yield return null;
                        while (!textComplete)
                        {
                            if (Input.GetMouseButtonDown(0))
                            {
                                SkipToEnd(dialogText);
                                yield return null;
                            }
                            yield return null;
                        }
                        yield return null;

                        while (!Input.GetMouseButtonDown(0))
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        yield return null;
                    }
                    yield return null;
                }
            }
            else
            {
                // Same steps as above, with the player line before the NPC line in each column.
                for (int i = startPointer; i <= endPointer; i++)
                {
                    if (playerDialogue[index,i] != null & playerDialogue[index,i] != "")
                    {
                        speakerName.text = "Moriko";
                        ShowText(dialogText, playerDialogue[index, i]);
                        yield return null;
                        while (!textComplete)
                        {
                            if (Input.GetMouseButtonDown(0))
                            {
                                SkipToEnd(dialogText);
                                yield return null;
                            }
                            yield return null;
                        }
                        yield return null;

                        while (!Input.GetMouseButtonDown(0))
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        yield return null;
                    }
                    yield return null;

                    if (npcDialogue[index,i] != null & npcDialogue[index,i] != "")
                    {
                        speakerName.text = (npcTag);
                        ShowText(dialogText, npcDialogue[index, i]);
                        yield return null;
                        while (!textComplete)
                        {
                            if (Input.GetMouseButtonDown(0))
                            {
                                SkipToEnd(dialogText);
                                yield return null;
                            }
                            yield return null;
                        }
                        yield return null;

                        while (!Input.GetMouseButtonDown(0))
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        yield return null;
                    }
                    yield return null;

                    if (narration[index,i] != null & narration[index,i] != "")
                    {
                        speakerName.text = "";
                        ShowText(dialogText, narration[index, i]);
                        yield return null;
                        while (!textComplete)
                        {
                            if (Input.GetMouseButtonDown(0))
                            {
                                SkipToEnd(dialogText);
                                yield return null;
                            }
                            yield return null;
                        }
                        yield return null;

                        while (!Input.GetMouseButtonDown(0))
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        yield return null;
                    }
                    yield return null;
                }
            }
        }

        // The quest is signalled as finished only once its lines are done.
        if (questComplete)
        {
            QuestManager.finishQuest = true;
            questComplete = false;
        }

        HideDialogue();

        showingDialogue = false;

        // Runs once, after the conversation that leaves QuestManager.allQuestsComplete set. It
        // waits 1 s, queues row 9 column 8 as a player line and sets the next objective.
        if (QuestManager.allQuestsComplete & !allQuestsCompleteDialoguePlayed)
        {
            yield return new WaitForSeconds(1f);
            ReceivedSingleDialogue(9, 8, 8, true);
            CurrentObjectiveHandler.StaticSetCurrentObjective("Go to graveyard");
            QuestManager.allQuestsComplete = false;
            allQuestsCompleteDialoguePlayed = true;
        }
        
        // Queues row 9 column 10 with a blank speaker. Since ending stays true, that single-line
        // run finishes by loading scene 0.
        if (ending)
        {
            ReceivedSingleDialogue(9, 10, 10, false);
        }
        

        // After the atelier intro closes, the choice step starts with its option flag raised.
        if (QuestManager.inTsubakiQuest)
        {
            QuestManager.tsubakiChoicesAvailable = true;
            StartCoroutine(RunTsubakiQuest());   
        }
    }

    /// <summary>
    /// Shows columns startPointer to endPointer of playerDialogue only. The speaker label is set
    /// once for all of them: the player's name, or blank when playerSpeech is false. With a
    /// positive wait it opens the box itself; with 0 it relies on the caller having done so. Clicks
    /// skip and advance lines as in RunDialogue.
    /// </summary>
    private IEnumerator RunSingleDiaogue(int index, int startPointer, int endPointer, bool playerSpeech, float secondsToWait)
    {
        if(secondsToWait > 0)
        {
            yield return new WaitForSeconds(secondsToWait);

            ShowDialogue();
        }

        if (playerSpeech)
        {
            speakerName.text = "Moriko";
        } 
        else
        {
            speakerName.text = "";
        }

        if (showingDialogue)
        {
            for (int i = startPointer; i <= endPointer; i++)
            {
                // Unlike RunDialogue, this loop does not skip null or empty cells.
                ShowText(dialogText, playerDialogue[index, i]);
                yield return null;
                while (!textComplete)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        SkipToEnd(dialogText);
                        yield return null;
                    }
                    yield return null;
                }
                yield return null;

                while (!Input.GetMouseButtonDown(0))
                {
                    yield return null;
                }
                yield return null;
            }
            yield return null;
        }

        HideDialogue();
        showingDialogue = false;

        if (ending)
        {
            // Build index 0 of the scene list.
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// Types the scene's prompt from row 1 and reopens the box. It then waits until a click lands
    /// on one of three named targets returned by UIMouseHover.GetPointer; clicks elsewhere are
    /// ignored. Finally it records the choice, completes quest 1 and plays the closing lines
    /// through RunDialogue, which turns questComplete into finishQuest.
    /// </summary>
    private IEnumerator RunTsubakiQuest()
    {
        string choice = "";
        bool choiceMade = false;
        
        if (sceneName == "SampleScene")
        {
            ShowText(dialogText, npcDialogue[1, 5]);
        }
        else if(sceneName == "Day 2")
        {
            ShowText(dialogText, npcDialogue[1, 8]);
        }
        else if(sceneName == "Day 3")
        {
            ShowText(dialogText, npcDialogue[1, 9]);
        }
        ShowDialogue();
        // Without this wait the click that closed the prior dialogue could still count. The frame
        // passed after it makes the choice loop need a fresh press.
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }
        yield return null;

        while (!choiceMade)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Only these three pointer names end the loop; any other value leaves choiceMade
                // false.
                switch (UIMouseHover.GetPointer())
                {
                    case "Quest/Tsubaki/Rainbow":
                        choice = "Rainbow";
                        choiceMade = true;
                        break;
                    case "Quest/Tsubaki/Waterfall":
                        choice = "Waterfall";
                        choiceMade = true;
                        break;
                    case "Quest/Tsubaki/Flower":
                        choice = "Flower";
                        choiceMade = true;
                        break;
                    default:
                        choice = "";
                        break;
                }
                yield return null;
            }
            yield return null;
        }
        
        Debug.Log(choice);
        // Completion bookkeeping happens before the closing lines start.
        QuestManager.StaticTsubakiQuest(choice);
        QuestManager.tsubakiChoicesAvailable = false;
        QuestManager.inTsubakiQuest = false;
        QuestManager.tsubakiQuestComplete = true;
        CurrentObjectiveHandler.StaticSetCurrentObjective("");
        QuestManager.completedQuestCount++;

        questComplete = true;

        // The box opened above holds showingDialogue true, so RunDialogue shows these lines rather
        // than skipping them.
        if (sceneName == "SampleScene")
        {
            StartCoroutine(RunDialogue(1, 6, 7, true));
        }
        else if (sceneName == "Day 2")
        {
            StartCoroutine(RunDialogue(1, 10, 12, true));
        }
        else if (sceneName == "Day 3")
        {
            StartCoroutine(RunDialogue(1, 10, 14, true));
        }
        JournalManager.ChangeCard(1);
        yield return null;
    }

    /// <summary>
    /// Resets completion and stops any typing in progress. It then sets the whole string with zero
    /// characters visible, so the layout is final before the reveal begins.
    /// </summary>
    public void ShowText(TextMeshProUGUI tmp, string text)
    {
        textComplete = false;
        
        if (typingCoroutine != null)
        {
            StopCoroutine(typingCoroutine);
        }

        tmp.text = text;
        tmp.maxVisibleCharacters = 0;
        tmp.ForceMeshUpdate();  // Important so textInfo is ready

        typingCoroutine = StartCoroutine(TypeText(tmp, text));
    }

    /// <summary>
    /// Reveals one more character every 0.05 s, so 40 characters take about 2 s. characterCount is
    /// read once, from the mesh built in ShowText.
    /// </summary>
    private IEnumerator TypeText(TextMeshProUGUI tmp, string text)
    {
        int totalCharacters = tmp.textInfo.characterCount;
        float delay = 1f / charactersPerSecond;

        for (int i = 0; i < totalCharacters; i++)
        {
            tmp.maxVisibleCharacters = i + 1;
            yield return new WaitForSeconds(delay);
        }

        yield return null;

        // When the text has no visible characters, the loop is skipped, and 0 equals 0, so
        // completion is still reported.
        if(tmp.maxVisibleCharacters == tmp.textInfo.characterCount)
        {
            textComplete = true;
        }

        yield return null;
    }

    /// <summary>
    /// Stops typing and shows every character at once. The mesh is rebuilt first so characterCount
    /// matches the current text.
    /// </summary>
    private void SkipToEnd(TextMeshProUGUI tmp)
    {
        if (typingCoroutine != null)
        {
            StopCoroutine(typingCoroutine);
            typingCoroutine = null;
        }
        tmp.ForceMeshUpdate();
        tmp.maxVisibleCharacters = tmp.textInfo.characterCount;
        textComplete = true;
    }

    public static bool GetShowDialogue()
    {
        return showingDialogue;
    }

    /// <summary>
    /// Only the latest request is kept if this is called twice before Update reads it.
    /// </summary>
    public static void ReceivedSingleDialogue(int index, int startPointer, int endPointer, bool playerSpeech)
    {
        sd_Index = index;
        sd_startPointer = startPointer;
        sd_endPointer = endPointer;
        sd_playerSpeech = playerSpeech;
        singleDialogueReceived = true;
    }
}
