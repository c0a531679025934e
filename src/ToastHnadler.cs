/*
 * Shows a "journal has been updated" toast whenever QuestManager.finishQuest is raised, and hides
 * it again three seconds later. SetToastText stores a text and a flag for other code to read.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ToastHnadler : MonoBehaviour
{
    [SerializeField] private GameObject toastBackground;
    [SerializeField] private TextMeshProUGUI toastText;

    public static bool toastTextReceived;
    public static string staticToastText;
    // Start is called before the first frame update
    void Start()
    {
        toastBackground.GetComponent<SpriteRenderer>().enabled = false;
        toastTextReceived = false;
        staticToastText = "";
    }

    // Update is called once per frame
    void Update()
    {
        // Clearing finishQuest right away lets each raise show the toast once.
        if (QuestManager.finishQuest){
            toastText.text = "My journal has been updated!";
            toastBackground.GetComponent<SpriteRenderer>().enabled = true;

            QuestManager.finishQuest = false;

            // If the flag is raised again within three seconds, a second coroutine starts, and the
            // first one still hides the toast at its own time.
            StartCoroutine(WaitDisableToast());
        }

    }

    IEnumerator WaitDisableToast(){
        yield return new WaitForSeconds(3f);

        toastBackground.GetComponent<SpriteRenderer>().enabled = false;
        // Clearing the text together with the background leaves nothing on screen.
        toastText.text = null;

    }

    public static void SetToastText(string toastText){
        staticToastText = toastText;
        toastTextReceived = true;
    }
}
