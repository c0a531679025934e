/*
 * Runs the ending's visual steps from static flags raised in other scripts. When inEndCutscene is
 * raised, Update starts a coroutine that shows the bouquet after 6 s. While enableCollider is set,
 * Update keeps the graveyard object active. Start resets both flags because static fields keep
 * their values across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndCutscene : MonoBehaviour
{

    [SerializeField] private SpriteRenderer bouquetRenderer;

    [SerializeField] private GameObject graveyardCollider;
    
    public static bool inEndCutscene = false;
    public static bool enableCollider = false;
    
    
    // Start is called before the first frame update
    void Start()
    {
        inEndCutscene = false;
        enableCollider = false;
        bouquetRenderer.enabled = false;
        graveyardCollider.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        if (inEndCutscene)
        {
            StartCoroutine(RunEndCutscene());
            // Cleared right away so the coroutine starts only once per request.
            inEndCutscene = false;
        }
        
        if (enableCollider)
        {
            // enableCollider is never cleared here, so this repeats every frame once set.
            graveyardCollider.SetActive(true);
        }
        
    }

    private IEnumerator RunEndCutscene()
    {
        yield return new WaitForSeconds(6f);

        bouquetRenderer.enabled = true;

        yield return null;
    }
}
