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
            StopAllCoroutines();
            showingObjective = false;
            StartCoroutine(SetCurrentObjective(staticCurrentObjective));
            objectiveChanged = false;
        }

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            StopAllCoroutines();
            showingObjective = false;
            StartCoroutine(SetCurrentObjective(staticCurrentObjective));
        }
        
    }

    private IEnumerator SetCurrentObjective(string currObj)
    {
        // Update stops the one showing and clears the flag first, so a new objective replaces the
        // old one and shows for the full three seconds.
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
