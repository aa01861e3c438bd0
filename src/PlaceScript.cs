/*
 * While the player stays in this trigger, facing the way directionRight says and holding a shell,
 * it allows placing and shows an "E" prompt through the player's dialogue manager; otherwise, and
 * on leaving, it clears both.
 */
using UnityEngine;

public class PlaceScript : MonoBehaviour
{
    PlayerDialogueManager pdm;
    public bool directionRight = true;

    // Start is called before the first frame update
    void Start()
    {
        pdm = GameObject.FindWithTag("Player").GetComponentInChildren<PlayerDialogueManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Debug.Log("player");
            MovementManager manager = collision.gameObject.GetComponent<MovementManager>();
            // Checked again on every stay callback, so turning around or losing the shell
            // withdraws the prompt while still inside.
            if (directionRight == manager.directionRight && manager.hasShell)
            {
                manager.canPlace = true;
                pdm.SetDialogueBox("E");
            } else {
                collision.gameObject.GetComponent<MovementManager>().canPlace = false;
                pdm.CloseDialogueBox();
            }

        }
    }
    /// <summary>
    /// Leaving must reset canPlace, since stay callbacks stop once the player is outside.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            collision.gameObject.GetComponent<MovementManager>().canPlace = false;
            pdm.CloseDialogueBox();
        }
    }
}
