using System.Collections;
using UnityEngine;
/// <summary>
/// Player's spit that flies straight in one direction, stuns the lizard it reaches and removes itself
/// after despawnTime seconds.
/// </summary>
public class ProjectileBehaviour : MonoBehaviour
{
    Rigidbody2D rb;

    private float speed = 800;
    Vector2 velocity = Vector2.zero;

    float despawnTime = 3;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        rb.velocity = velocity;
    }

    IEnumerator Despawn()
    {
        for (float i = despawnTime; i > 0; i -= Time.deltaTime)
            yield return null;
        Destroy(this.gameObject);
    }

    public void Shoot(Vector3 origin, Vector2 direction)
    {
        transform.position = origin;
        velocity = direction * speed;
        StartCoroutine(Despawn());
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        var lizard = collision.GetComponent<LucertolaBehaviour>();
        if (lizard != null)
        {
            lizard.Stun();
            Destroy(this.gameObject);
        }
        else if (collision.tag == "Environment")
            Destroy(this.gameObject);
    }
}
