/*
 * Wraps an object's Animator, looked up once at construction, and switches its integer parameter
 * MOVE between 0 for idle and 1 for moving.
 */
using UnityEngine;

public class PlayerAnimationHandler
{
    private Animator animator;

    private static int IDLE = 0;
    private static int MOVEMENT = 1;
    private static string MOVEMENT_PARAMETER = "MOVE";

    public PlayerAnimationHandler(GameObject player) => animator = player.GetComponent<Animator>();

    public void SetMovement()
    {
        animator.SetInteger(MOVEMENT_PARAMETER, MOVEMENT);
    }

    public void SetIdle()
    {
        animator.SetInteger(MOVEMENT_PARAMETER, IDLE);
    }
}
