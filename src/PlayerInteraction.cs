using UnityEngine;

public class PlayerInteraction : MonoBehaviour
{
    // Used for tracking if the player is close to a certain object, a static string will be set to the tag of the object
    public static string closeTo;

    // Testing purposes
    private void Update(){
        Debug.Log("closeTo: " + closeTo);

    }

    // On Entering Trigger Stay, a static variable is set to the tag of the object
    private void OnTriggerStay2D(Collider2D collision){
        // With several triggers overlapping, closeTo holds whichever one reported last in the
        // physics step.
        if (collision != null){
            closeTo = collision.gameObject.tag;
        }
    }

    // On Exiting Trigger Stay, a static variable is set back to empty
    private void OnTriggerExit2D(Collider2D collision){
        if (collision != null){
            // Leaving any trigger clears closeTo, even while the player is still inside another,
            // until that one's next stay callback.
            closeTo = "";
        }
    }
    
    // Function that returns true if the player is close to the an object
    // and clicks on it, or if it is close and presses "E"
    public static bool InRange(string tag){
        // Both paths need closeTo to match, so clicking a distant object does nothing. Every
        // caller in the same frame sees the same press.
        if ((closeTo == tag && Input.GetKeyDown(KeyCode.E)) 
            || (Input.GetMouseButtonDown(0) && MouseHover.GetPointer() == tag && closeTo == tag)){
            return true;
        }
        return false;
    }
}
