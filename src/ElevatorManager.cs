/*
 * Raises a 2D platform while a Player-tagged object touches it. The collision callbacks only set
 * isActive, and Update reads it each frame: when inactive it pins the body at the start position,
 * otherwise it pushes the body up until it is maxDistance away.
 */
using UnityEngine;

public class ElevatorManager : MonoBehaviour
{
    // Start is called before the first frame update
    private Vector3 originalPosition;
    private Rigidbody2D rb;

    private bool isActive = false;

    public float speed = 1000f;
    public float maxDistance = 180f;
    void Start()
    {
        originalPosition = transform.position;

        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!isActive)
        {
            // Setting the transform straight back means the platform returns to its start in a
            // single frame once the player leaves.
            transform.position = originalPosition;
            rb.velocity = Vector2.zero;
        }
        else
        {
            rb.velocity = speed*Vector2.up;

            if((transform.position - originalPosition).magnitude >= maxDistance)
            {
                rb.velocity = Vector2.zero;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            isActive = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            isActive = false;
        }
    }
}
