/*
 * A hostile projectile. Shoot places it at the origin and fixes a velocity of speed toward the
 * target, and Update reapplies that velocity and flips the sprite unless it travels right. The
 * object destroys itself after despawnTime, or on hitting Environment, OnShell or a non-trigger
 * Shell. Touching a Player whose MovementManager is not hiding reloads the Menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class EnemyProjectileBehaviour : MonoBehaviour
{
    Rigidbody2D rb;
    SpriteRenderer spriteRenderer;

    private float speed = 800;
    Vector2 velocity = Vector2.zero;

    float despawnTime = 3;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        rb.velocity = velocity;

        if (velocity.x > 0)
            spriteRenderer.flipX = false;
        else
            spriteRenderer.flipX = true;
    }

    IEnumerator Despawn()
    {
        // The timeout is counted in scaled frame time, so it stops while the game is paused at
        // time scale 0.
        for(float i = despawnTime; i > 0; i-= Time.deltaTime)
        {
            yield return null;
        }
        Destroy(this.gameObject);


    }

    public void Shoot(Vector3 origin, Vector3 target)
    {
        transform.position = origin;
        velocity = (target - origin).normalized * speed;
        StartCoroutine(Despawn());
        

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
            if (!collision.GetComponent<MovementManager>().IsHiding)
                SceneManager.LoadScene("Menu");

        if (collision.tag == "OnShell" || collision.tag == "Environment")
            Destroy(this.gameObject);
        else
        {
            if(collision.tag == "Shell" && !collision.isTrigger)
                Destroy(this.gameObject);
        }
        
    }
}
