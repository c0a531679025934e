/*
 * Copies the line arrays set in the Inspector into three static 10×15 tables of NPC lines, player
 * lines and narration, which DialogManager reads in its Start. Each row holds one conversation
 * partner, and each column is one step of that conversation across all three tables. Awake fills
 * them before any Start in the scene runs.
 */
using UnityEngine;

public class DialogArrayInitialisation : MonoBehaviour
{

    /// <summary>
    /// Row layout shared by all three tables: 0 chef, 1 atelier, 2 teashop (and its later lines), 3
    /// mask shop, 4 mourner, 5 parents, 6 ghost, 9 lines the player says alone. Rows 7 and 8 are
    /// never filled.
    /// </summary>
    public static string[,] npcDialogue;
    public static string[,] playerDialogue;
    public static string[,] narration;

    [SerializeField] private string[] chefLines;
    [SerializeField] private string[] playerToChefLines;
    [SerializeField] private string[] atelierLines;
    [SerializeField] private string[] playerToAtelierLines;
    [SerializeField] private string[] atelierNarration;
    [SerializeField] private string[] teashopLines;
    [SerializeField] private string[] playerToTeashopLines;
    [SerializeField] private string[] teashopNarration;
    [SerializeField] private string[] maskshopLines;
    [SerializeField] private string[] playerToMaskshopLines;
    [SerializeField] private string[] maskshopNarration;
    [SerializeField] private string[] mournerLines;
    [SerializeField] private string[] playerToMournerLines;
    [SerializeField] private string[] mournerNarration;
    [SerializeField] private string[] parentsLines;
    [SerializeField] private string[] playerToParentsLines;
    [SerializeField] private string[] parentsNarration;
    [SerializeField] private string[] ghostLines;
    [SerializeField] private string[] playerToGhostLines;
    [SerializeField] private string[] ghostNarration;
    [SerializeField] private string[] playerSingleDialogue;

    /// <summary>
    /// Cells with no source entry stay null, and DialogManager skips null or empty cells. So a
    /// shorter array simply leaves gaps at the end of its row. Any source array longer than 15
    /// entries throws IndexOutOfRangeException here.
    /// </summary>
    private void Awake()
    {
        npcDialogue = new string[10, 15];
        playerDialogue = new string[10, 15];
        narration = new string[10, 15];

        // Column i of a row lines up with column i of the same row in the other two tables.
        // DialogManager shows the NPC, player and narration entries of one column together as one
        // step, so blank entries in the Inspector keep the speakers in step.
        for (int i = 0; i < chefLines.Length; i++)
        {
            npcDialogue[0,i] = chefLines[i];
        }

        for (int i = 0; i < atelierLines.Length; i++)
        {
            npcDialogue[1, i] = atelierLines[i];
        }

        for (int i = 0; i < teashopLines.Length; i++)
        {
            npcDialogue[2, i] = teashopLines[i];
        }

        for (int i = 0; i < maskshopLines.Length; i++)
        {
            npcDialogue[3, i] = maskshopLines[i];
        }

        for (int i = 0; i < mournerLines.Length; i++)
        {
            npcDialogue[4, i] = mournerLines[i];
        }

        for (int i = 0; i < parentsLines.Length; i++)
        {
            npcDialogue[5, i] = parentsLines[i];
        }

        for (int i = 0; i < ghostLines.Length; i++)
        {
            npcDialogue[6, i] = ghostLines[i];
        }


        for (int i = 0; i < playerToChefLines.Length; i++)
        {
            playerDialogue[0, i] = playerToChefLines[i];
        }

        for (int i = 0; i < playerToAtelierLines.Length; i++)
        {
            playerDialogue[1, i] = playerToAtelierLines[i];
        }

        for (int i = 0; i < playerToTeashopLines.Length; i++)
        {
            playerDialogue[2, i] = playerToTeashopLines[i];
        }

        for (int i = 0; i < playerToMaskshopLines.Length; i++)
        {
            playerDialogue[3, i] = playerToMaskshopLines[i];
        }

        for (int i = 0; i < playerToMournerLines.Length; i++)
        {
            playerDialogue[4, i] = playerToMournerLines[i];
        }

        for (int i = 0; i < playerToParentsLines.Length; i++)
        {
            playerDialogue[5, i] = playerToParentsLines[i];
        }

        for (int i = 0; i < playerToGhostLines.Length; i++)
        {
            playerDialogue[6, i] = playerToGhostLines[i];
        }

        // There is no chef narration array, so row 0 of narration stays entirely null.
        for (int i = 0; i < atelierNarration.Length; i++)
        {
            narration[1, i] = atelierNarration[i];
        }

        for (int i = 0; i < teashopNarration.Length; i++)
        {
            narration[2, i] = teashopNarration[i];
        }

        for (int i = 0; i < maskshopNarration.Length; i++)
        {
            narration[3, i] = maskshopNarration[i];
        }

        for (int i = 0; i < mournerNarration.Length; i++)
        {
            narration[4, i] = mournerNarration[i];
        }

        for (int i = 0; i < parentsNarration.Length; i++)
        {
            narration[5, i] = parentsNarration[i];
        }

        for (int i = 0; i < ghostNarration.Length; i++)
        {
            narration[6, i] = ghostNarration[i];
        }

        // Row 9 is read only by DialogManager.RunSingleDiaogue, for lines with a single speaker
        // such as the opening line.
        for (int i = 0; i < playerSingleDialogue.Length; i++)
        {
            playerDialogue[9, i] = playerSingleDialogue[i];
        }

    }
}
