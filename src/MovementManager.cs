/*
 * Handles player input and movement around a carried shell: walking, spitting, placing or taking
 * the shell, hiding in it, and sliding around the object named OffShell. Each frame Update checks
 * R for a reload and E for place or take, then runs normal control unless an action cooldown or a
 * slide is in progress. Collisions with OffShell start, steer and end slides, and its trigger
 * enables taking and shows an E prompt through the child dialogue manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class MovementManager : MonoBehaviour
{
    ShellActions shell;
    Rigidbody2D rb;
    SpriteRenderer sprite;
    PlayerAnimationHandler handler;
    PlayerDialogueManager pdm;
    public GameObject spit;

    Transform mouth;
    float speed = 400;
    public float slidingSpeed = 1000;
    bool IsSideScrolling = true;
    bool isActing = false;
    float actingCooldown = 0.5f;

    bool isSliding = false;
    Vector2 slidingDirection = Vector2.zero;
    bool isHiding = false;
    public bool IsHiding { get { return isHiding; } }

    public bool canPlace = false;
    public bool canTake = false;

    bool isShooting = false;

    public bool directionRight = true;
    public bool hasShell = true;
    float shootCooldownTimer = 1;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        shell = GetComponent<ShellActions>();
        sprite = GetComponent<SpriteRenderer>();
        handler = new PlayerAnimationHandler(this.gameObject);
        pdm = GetComponentInChildren<PlayerDialogueManager>();

        mouth = transform.Find("Mouth");
    }

    // Update is called once per frame
    void Update()
    {
        // R reloads the current scene from scratch; restores time first, so a reload while paused does not start frozen.
        if (Input.GetKeyDown(KeyCode.R))
        {
            Time.timeScale = 1f;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            // E acts only when exactly one of canPlace and canTake is true; with both or neither
            // set it does nothing.
            if(canPlace && !canTake)
                Place();
            else if(canTake && !canPlace)
                Take();

        }

        // During an action cooldown or a slide, walking, shooting and hiding are skipped and
        // velocity keeps its last value. While hiding only Hide runs, so the player can still
        // leave the shell.
        if (!isActing && !isSliding)
        {
            if(!isHiding)
            {
                Movement();
                
                Shoot();
            }
            
            Hide();
            
        }
        else
        {
            if (isSliding)
            {
                // Slide velocity is the tangent stored by OnCollisionStay2D times slidingSpeed,
                // reversed when facing left; for example, tangent (0,1) at speed 1000 facing left
                // gives (0,-1000).
                rb.velocity = slidingDirection * slidingSpeed;
                rb.velocity = rb.velocity * (directionRight ? 1 : -1);
            }
        }

        sprite.enabled = !isHiding;

        // This is a global physics setting, re-applied every frame from isHiding.
        Physics2D.IgnoreLayerCollision(8, 9, isHiding);

        if (rb.velocity.x == 0)
        {
            Debug.Log("fermo");
            handler.SetIdle();
        }
        else if (rb.velocity.x != 0)
        {
            if (rb.velocity.y == 0)
            {
                handler.SetMovement();
                Debug.Log("movimento laterale");
            }
        }
    }

    void Place()
    {
        if (!isActing)
        {
            // The coroutine sets isActing before its first yield, so place, take and normal
            // control stay blocked for actingCooldown seconds starting this frame.
            StartCoroutine("ActingCooldown");
            hasShell = false;
            shell.Place();
        }

    }

    void Take()
    {
        if (!isActing)
        {
            StartCoroutine("ActingCooldown");
            hasShell = true;
            shell.Take();
        }
    }

    void Shoot()
    {
        
        if (Input.GetKeyDown(KeyCode.Space) && !isShooting)
        {
            StartCoroutine(ShootCooldown());
            var Spit = Instantiate(spit);
            Spit.GetComponent<ProjectileBehaviour>().Shoot(mouth.position, directionRight ? Vector2.right : Vector2.left);
        }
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



    void Hide()
    {
        // Hiding uses up the shell: pressing Q while carrying it sets isHiding and clears
        // hasShell, and releasing Q restores both. A release while the shell is placed does
        // nothing because isHiding is false.
        if (Input.GetKeyDown(KeyCode.Q) && hasShell)
        {
            isHiding = true;
            hasShell = false;
            shell.Hide();
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.Q) && !hasShell)
            {
                if (isHiding)
                {
                    isHiding = false;
                    hasShell = true;
                    shell.RemoveHide();
                }
            }
        }

    }

    IEnumerator ActingCooldown()
    {
        float cooldownTimer = actingCooldown;
        isActing = true;
        while(cooldownTimer >= 0)
        {
            cooldownTimer -= Time.deltaTime;
            yield return null; 
        }
        isActing = false;
        yield return null;
    }

    void Movement()
    {
        // Velocity is cleared first, so the player stops as soon as keys are released. The else-if
        // chain gives W, then S, then A, then D priority, and W and S apply only when side
        // scrolling is off.
        rb.velocity = Vector2.zero;

        if (Input.GetKey(KeyCode.W) && !IsSideScrolling)
        {
            rb.velocity = Vector2.up * speed;


        }
        else
            if (Input.GetKey(KeyCode.S) && !IsSideScrolling)
        {
            rb.velocity = Vector2.down * speed;
            

        }
        else
            if (Input.GetKey(KeyCode.A))
        {
            directionRight = false;
            rb.velocity = Vector2.left * speed;
       
        }
        else
            if (Input.GetKey(KeyCode.D))
        {

            directionRight = true;
            rb.velocity = Vector2.right * speed;
    
        }
        // Keeps the current x scale magnitude and only sets its sign from directionRight.
        transform.localScale = new Vector3(!directionRight ? Mathf.Abs(transform.localScale.x) * -1 : Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

    }


    

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "OffShell" && !isHiding)
        {
            isSliding = true;
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.name == "OffShell" && !isHiding)
        {
            if (isSliding)
            {
                // The slide runs along the tangent to the line from the shell's centre to the
                // player. Vector2.Perpendicular rotates counter-clockwise, and the minus sign
                // makes it clockwise. For example, with the player directly above, the offset
                // (0,1) gives (-1,0), which is negated to (1,0).
                var vector = transform.position - collision.transform.position;
                slidingDirection = -Vector2.Perpendicular(vector.normalized);
            }
        }

    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name == "OffShell" && !isHiding)
        {
            if (isSliding)
            {
                isSliding = false;
                rb.velocity = Vector2.zero;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // This runs every physics step while inside the trigger, so the prompt is requested
        // continuously until OnTriggerExit2D clears canTake and closes it.
        if (collision.gameObject.name == "OffShell")
        {
            canTake = true;
            pdm.SetDialogueBox("E");
        }

    }

    

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "OffShell")
        {
            canTake = false;
            pdm.CloseDialogueBox();
        }
    }

    



}
