/*
 * Shows the current day's label on screen for three seconds when the scene starts, then clears it.
 * Start maps the active scene's name to a label and starts ShowDayCounter. The coroutine sets the
 * text, waits, and blanks it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class DayCounter : MonoBehaviour
{
    private string sceneName;

    [SerializeField] private TextMeshProUGUI dayCounter;

    private string dayCounterText;
    private bool shownDayCounter = false;

    // Start is called before the first frame update
    void Start()
    {
        sceneName = SceneManager.GetActiveScene().name;

        dayCounter.text = null;

        // Any scene not matched here leaves dayCounterText null, so the coroutine shows nothing.
        if (sceneName == "SampleScene")
        {
            dayCounterText = "Day 1";
        }
        else if (sceneName == "Day 2")
        {
            dayCounterText = "Day 2";
        }
        else if (sceneName == "Day 3")
        {
            dayCounterText = "Day 3";
        }

        StartCoroutine(ShowDayCounter());
    }

    private IEnumerator ShowDayCounter()
    {
        // shownDayCounter is set inside the body, so this loop runs exactly once.
        while (!shownDayCounter)
        {
            dayCounter.text = dayCounterText;
            shownDayCounter = true;
            yield return new WaitForSeconds(3);
            dayCounter.text = null;
        }

        yield return null;
    }
}
