/*
 * Shows quest objects in the scene as QuestManager's static flags change. The two shungiku
 * collectables are hidden at start and shown once the Shungiku quest begins. The three Tsubaki
 * drawing buttons follow tsubakiChoicesAvailable every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestObjectHandler : MonoBehaviour
{
    // Shungiku quest variables
    [SerializeField] private GameObject shungiku1;
    [SerializeField] private GameObject shungiku2;

    // Tsubaki painting variables
    [SerializeField] private GameObject rainbowBtn;
    [SerializeField] private GameObject waterfallBtn;
    [SerializeField] private GameObject flowerBtn;

    // Variables
    private bool shungikusEnabled;

    // Start is called before the first frame update
    void Start()
    {
        shungiku1.SetActive(false);
        shungiku2.SetActive(false);

        rainbowBtn.SetActive(false);
        waterfallBtn.SetActive(false);
        flowerBtn.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The shungikusEnabled guard makes this run once, so shungiku that are later hidden on
        // pickup are not shown again each frame.
        if (QuestManager.inShungikuQuest && !shungikusEnabled)
        {
            shungiku1.SetActive(true);
            shungiku2.SetActive(true);
            shungikusEnabled = true;
        }


        // The buttons are set every frame, so they appear and disappear as soon as the flag
        // changes.
        if (QuestManager.tsubakiChoicesAvailable)
        {
            rainbowBtn.SetActive(true);
            waterfallBtn.SetActive(true);
            flowerBtn.SetActive(true);
        }
        else
        {
            rainbowBtn.SetActive(false);
            waterfallBtn.SetActive(false);
            flowerBtn.SetActive(false);
        }
    }
}
