using UnityEngine;

/// <summary>
/// Put on each hoverable object. All instances share one static currentPointer, so the last object
/// to report wins.
/// </summary>
public class MouseHover : MonoBehaviour
{
    public static string currentPointer;
    
    [SerializeField] private Sprite cursorSpriteDefault;
    [SerializeField] private Sprite cursorSpriteHover;

    // Start is called before the first frame update
    void Start()
    {
        // A zero hotspot makes the texture's top-left corner the click point.
        Cursor.SetCursor(cursorSpriteDefault.texture, Vector2.zero, CursorMode.Auto);

        currentPointer = "";
    }

    // For testing purposes
    private void Update(){
        Debug.Log(currentPointer);
    }
    
    // When hovering over an object that has a tag, assigns the tag to the pointer
    // Otherwise no tag is assigned
    void OnMouseOver()
    {
        // While UIMouseHover.hoveringUI is set, currentPointer and the cursor are left unchanged.
        if(!UIMouseHover.hoveringUI){
            if (gameObject.GetComponent<Collider2D>() != null){
                // This is the GameObject's tag, which PlayerInteraction.InRange compares with
                // closeTo.
                currentPointer = gameObject.GetComponent<Collider2D>().tag;
                Cursor.SetCursor(cursorSpriteHover.texture, Vector2.zero, CursorMode.Auto);
            }
            else {
                currentPointer = "";
            }
        }
    }

    // Set the cursor back to default
    void OnMouseExit(){
        currentPointer = "";
        Cursor.SetCursor(cursorSpriteDefault.texture, Vector2.zero, CursorMode.Auto);
    }

    // When the object is deactivated, reset the cursor to default
    private void OnDisable(){
        // Picked-up items are deactivated while under the cursor. Clearing here stops a later
        // click from matching their old tag.
        currentPointer = "";
        Cursor.SetCursor(cursorSpriteDefault.texture, Vector2.zero, CursorMode.Auto);
    }

    public static string GetPointer(){
        return currentPointer;
    }
}
