/*
 * Tracks each frame, in the shared static hoveringUI, whether a ray from the mouse hits a collider
 * on layer 5, which the code treats as UI. Each instance's OnMouseOver then records its collider's
 * tag in currentPointerUI and shows the hover cursor, while leaving or disabling the object
 * restores the default cursor and clears the tag, which GetPointer exposes to other code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIMouseHover : MonoBehaviour
{
    public static bool hoveringUI;
    public static string currentPointerUI;
    [SerializeField] Sprite cursorSpriteDefault;
    [SerializeField] Sprite cursorSpriteHover;

    // Start is called before the first frame update
    void Start()
    {
        hoveringUI = false;
        currentPointerUI = "";
    }

    // Update is called once per frame
    void Update()
    {
        // Every instance casts the same ray and writes the same static, so all instances agree
        // within a frame.
        RaycastHit2D mouseIntersection = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(Input.mousePosition));
        
        // When nothing is hit, the pointer is over no UI either.
        if(mouseIntersection.collider != null) {
            if(mouseIntersection.collider.gameObject.layer == 5) // if UI
            {
                hoveringUI = true;
            }
            else
            {
                hoveringUI = false;
            }
        }
        else
        {
            hoveringUI = false;
        }
    }


    private void OnMouseOver()
    {
        // The hover cursor and tag are set only while Update has found a layer 5 hit, so hovering
        // over other colliders leaves both unchanged.
        if(hoveringUI && this.gameObject.GetComponent<Collider2D>() != null)
        {
            currentPointerUI = this.gameObject.GetComponent<Collider2D>().tag;
            Cursor.SetCursor(cursorSpriteHover.texture, Vector2.zero, CursorMode.Auto);
        }
    }
    
    private void OnMouseExit()
    {
        currentPointerUI = "";
        Cursor.SetCursor(cursorSpriteDefault.texture, Vector2.zero, CursorMode.Auto);
    }

    private void OnDisable() 
    {
        currentPointerUI = "";
        Cursor.SetCursor(cursorSpriteDefault.texture, Vector2.zero, CursorMode.Auto);
    }

    public static string GetPointer()
    {
        return currentPointerUI;
    }

}
