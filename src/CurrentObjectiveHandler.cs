using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Shows the current objective for three seconds when it changes or when Tab is pressed. Other
/// scripts set it through StaticSetCurrentObjective.
/// </summary>
public class CurrentObjectiveHandler : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI currentObjective;

    private bool showingObjective = false;

    public static bool objectiveChanged;

    public static string staticCurrentObjective;

    // Start is called before the first frame update
    void Start()
    {
        currentObjective.text = "";
        staticCurrentObjective = "";
        objectiveChanged = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (objectiveChanged)
        {
            StartCoroutine(SetCurrentObjective(staticCurrentObjective));
            objectiveChanged = false;
        }

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            StartCoroutine(SetCurrentObjective(staticCurrentObjective));
        }
        
    }

    private IEnumerator SetCurrentObjective(string currObj)
    {
        // The flag stops a second coroutine from replacing the text while one is already showing.
        // If one is running, a new call skips the loop and clears the flag at once.
        while (!showingObjective)
        {
            currentObjective.text = currObj;
            showingObjective = true;
            yield return new WaitForSeconds(3);
            currentObjective.text = "";
        }

        yield return null;

        showingObjective = false;
    }

    /// <summary>
    /// Callable from any script. The text appears on the next Update of the handler.
    /// </summary>
    public static void StaticSetCurrentObjective(string currObj)
    {
        staticCurrentObjective = currObj;
        objectiveChanged = true;
        
    }

}
