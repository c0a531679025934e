using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed;

    private Vector2 movement;

    public Rigidbody2D rb;
    public Animator animator;

    /// <summary>
    /// Static, so FreezeMovement and UnFreezeMovement need no reference. Every PlayerMovement
    /// instance shares it.
    /// </summary>
    private static bool canMove;

    void Start()
    {
        canMove = true;
    }

    void Update()
    {

        if (canMove)
        {
            // Handles player's directional input
            movement.x = Input.GetAxisRaw("Horizontal");
            movement.y = Input.GetAxisRaw("Vertical");
            // Keeps diagonal speed equal to straight speed. (1, 1) becomes about (0.707, 0.707),
            // length 1.
            movement.Normalize();

            // Sets movement animation variables based on player's horizontal and vertical input
            animator.SetFloat("Horizontal", movement.x);
            animator.SetFloat("Vertical", movement.y);
            // This can be overridden below in the same frame when the input is zero.
            animator.SetBool("IsMoving", true);
        }

        else{
            animator.SetFloat("Horizontal", 0f);
            animator.SetFloat("Vertical", 0f);
            animator.SetBool("IsMoving", false);

        }



        // Sets IdleDirection so the proper Idle animation is played aftbter movement is stopped
        if (movement.x > 0)
        {
            animator.SetFloat("IdleDirection", 2f);
        }
        if (movement.x < 0)
        {
            animator.SetFloat("IdleDirection", 0f);
        }
        if (movement.y > 0)
        {
            animator.SetFloat("IdleDirection", 1f);
        }
        if (movement.y < 0)
        {
            animator.SetFloat("IdleDirection", 3f);
        }

        //If there is no movement input set IsMoving to false to switch back to Idle animation
        if (movement.x == 0 && movement.y == 0)
        {
            animator.SetBool("IsMoving", false);
        }
    }

    void FixedUpdate()
    {
        if (canMove)
        {
            //Moves player based on movement direction, moveSpeed, and time between fixed update calls
            rb.MovePosition(rb.position + movement * moveSpeed * Time.fixedDeltaTime);
        }
        else
        {
            // Holds the body still while frozen, because the movement vector keeps its last value.
            rb.linearVelocity = Vector3.zero;
        }
    }

    public static void FreezeMovement()
    {
        canMove = false;
    }

    public static void UnFreezeMovement()
    {
        canMove = true;
    }
}
