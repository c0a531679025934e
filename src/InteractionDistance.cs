/*
 * Uses this object's 2D trigger to show a shared indicator sprite while the Player-tagged object
 * is inside. On entry it places the indicator 1 unit above this object and raises the static
 * inDistance; on exit it hides the indicator and clears the flag. Every instance shares that one
 * flag, so an exit from any zone clears it.
 */
using UnityEngine;

public class InteractionDistance : MonoBehaviour
{

    [SerializeField] Transform playerTransform;
    [SerializeField] GameObject indicator;

    public static bool inDistance = false;
    
    // Start is called before the first frame update
    void Start()
    {
        indicator.GetComponent<SpriteRenderer>().enabled = false;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            indicator.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            indicator.GetComponent<SpriteRenderer>().enabled = true;
            inDistance = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            indicator.GetComponent<SpriteRenderer>().enabled = false;
            inDistance = false;
        }
    }

}
