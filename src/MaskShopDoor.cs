/*
 * Sets the animator's "inDistance" flag when any collider enters this trigger and clears it when
 * one leaves.
 */
using UnityEngine;

public class MaskShopDoor : MonoBehaviour
{
    [SerializeField] private Animator animator;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        animator.SetBool("inDistance", true);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        animator.SetBool("inDistance", false);
    }
}
