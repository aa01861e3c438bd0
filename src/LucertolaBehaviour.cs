/*
 * Controls a patrolling lizard enemy that looks for the player and spits projectiles at it. Start
 * picks one of two patrol coroutines. Update mirrors the object by facing, sets the animation from
 * velocity, and fires when CheckPlayer returns a target while neither the shot cooldown nor a stun
 * is active. The stun and cooldown coroutines share the isStunned and isShooting flags with
 * Update, and touching the player while not stunned returns to the Menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class LucertolaBehaviour : MonoBehaviour
{
    Rigidbody2D rb;
    PlayerAnimationHandler handler;
    GameObject enemySpit;

    Transform mouth;
    PolygonCollider2D coneCast;
    public GameObject projectile;

    public float backAndForthTimer = 0;
    public float speed = 150;
    bool isFacingRight = true;
    bool isStunned = false;
    int stunCount = 0;
    float stunTimer = 3;
    public bool isStatic = false;

    bool isShooting = false;
    float shootCooldownTimer = 1;

    public float circleRadius = 180;

    /// <summary>
    /// True only for a positive timer on a non-static enemy. It picks the patrol coroutine in Start
    /// and also blocks the Environment turn in OnTriggerEnter2D, so timed patrols turn only when
    /// their timer runs out.
    /// </summary>
    private bool IsUsingTimer { get { return backAndForthTimer > 0 && !isStatic; } }


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        if (IsUsingTimer)
            StartCoroutine(BackAndForthTimer());
        else
            StartCoroutine(BackAndForthCollision());

        handler = new PlayerAnimationHandler(this.gameObject);
        
        mouth = transform.Find("Mouth");
        coneCast = mouth.GetComponent<PolygonCollider2D>();
        
    }

    // Update is called once per frame
    void Update()
    {
        // Setting x scale to plus or minus 1 mirrors the whole object, including the Mouth child
        // and its view cone, so detection and the spit origin follow the facing.
        transform.localScale = new Vector3(isFacingRight ? 1 : -1, transform.localScale.y, transform.localScale.z);

        if (rb.velocity.x == 0)
        {
            Debug.Log("fermo");
            handler.SetIdle();
        }
        else if (rb.velocity.x != 0)
        {
            if(rb.velocity.y ==0)
            {
                handler.SetMovement();
                Debug.Log("movimento laterale");
            }
        }

        var target = CheckPlayer();
        if (target != null)
        {
            if (!isShooting && !isStunned)
            {
                // The cooldown sets isShooting before its first yield, so Update cannot fire again
                // this frame. With shootCooldownTimer 1 the next shot comes about a second later
                // in scaled time.
                StartCoroutine(ShootCooldown());
                Shoot(target.position);
            }

        }
    }

    void Shoot(Vector3 position)
    {
        Debug.Log("TI SPAROOO" + position);
        var projectileShot = Instantiate(projectile);
        projectileShot.GetComponent<EnemyProjectileBehaviour>().Shoot(mouth.position, position);
    }

    Transform CheckPlayer()
    {
        // Static enemies scan a full circle of circleRadius around the mouth, while moving ones
        // use the mouth's polygon collider as a view cone.
        if (isStatic)
            return CheckPlayerCircle();
        else
            return CheckPlayerRay();
    }
    Transform CheckPlayerCircle()
    {
        var playercircheck = Physics2D.OverlapCircleAll(mouth.transform.position, circleRadius);
        foreach (Collider2D p in playercircheck)
        {
            if (p.tag == "Player")
            {
                 Debug.Log("ECCOTI CERCHIO");
                 return p.transform;
            }
        }
        return null;
    }

    Transform CheckPlayerRay()
    {
        
        ContactFilter2D castFilter = new ContactFilter2D();
        // The buffer holds at most 10 overlaps; any extra ones are dropped, and unused slots stay
        // null, hence the null check below.
        Collider2D[] touchingColliders = new Collider2D[10];
        coneCast.OverlapCollider(castFilter, touchingColliders);
        Debug.Log(touchingColliders);

        foreach (Collider2D c in touchingColliders)
            if(c!= null)
                if (c.tag == "Player")
                {
                    Debug.Log("ECCOTI!");
                    return c.transform;
                }
                    
    
        return null;
    }

    IEnumerator BackAndForthTimer()
    {
        while (true)
        {
            // A timed leg moves the transform directly at speed units per second for
            // backAndForthTimer seconds, then the facing flips; for example, speed 150 and timer 2
            // covers about 300 units. The timer keeps running while stunned, so the enemy can turn
            // without moving.
            float timer = backAndForthTimer;
            Vector3 direction;
            do
            {

                direction = isFacingRight ? new Vector3(1, 0, 0) : new Vector3(-1, 0, 0);

                if (!isStunned)
                    transform.position += direction * speed * Time.deltaTime;

                timer -= Time.deltaTime;
                yield return null;
            } while (timer >= 0);

            isFacingRight = !isFacingRight;
        }
        

    }

    IEnumerator BackAndForthCollision()
    {
        yield return null;

        while (true)
        {
            Vector3 direction;

            direction = isFacingRight ? new Vector3(1, 0, 0) : new Vector3(-1, 0, 0);

            if (isStunned)
            {
                rb.velocity = Vector2.zero;
            }
            else
            {
                // Assigning the full vector also zeroes vertical velocity every frame.
                rb.velocity = direction * speed;
            }
                

            yield return null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player" && !isStunned)
        {
           SceneManager.LoadScene("Menu");
        }
        else if(collision.tag == "Environment" && !IsUsingTimer)
        {
            Debug.Log("se lo fa dice cose brutte a papà");
            isFacingRight = !isFacingRight;
        }

        

    }

    /// <summary>
    /// Calling again while stunned starts a second coroutine; only the last one to end clears the stun.
    /// </summary>
    public void Stun()
    {
        isStunned = true;
        stunCount++;
        StartCoroutine(StunCoroutine());
    }

    IEnumerator StunCoroutine()
    {
       
        // Layer collision settings are global, so while any stun is active, layer 10 ignores
        // layers 9 and 13 for every object on them, not only this enemy.
        Physics2D.IgnoreLayerCollision(9, 10, true);
        Physics2D.IgnoreLayerCollision(13, 10, true);
        for (float i = stunTimer; i >= 0; i -= Time.deltaTime)
        {
            yield return null;

        }
        if (--stunCount > 0)
            yield break;
        isStunned = false;
        Physics2D.IgnoreLayerCollision(9, 10, false);
        Physics2D.IgnoreLayerCollision(13, 10, false);
        yield return null;

    }

    IEnumerator ShootCooldown()
    {
        isShooting = true;
        yield return null;

        for (float i = shootCooldownTimer; i >= 0; i -= Time.deltaTime)
        {
            yield return null;

        }
        isShooting = false;

        yield return null;
    }
}
