/*
 * Controls a scene object found by name, the given type followed by "Shell". It shows or hides the
 * sprite and every collider together, places the object with a facing sign written into its x
 * scale, and plays its audio.
 */
using UnityEngine;

public class Shell
{
    Transform transform;
    Collider2D[] collider2D;
    SpriteRenderer renderer;
    public Shell(string type)
    {
        transform = GameObject.Find(type + "Shell").transform;
        collider2D = transform.GetComponents<Collider2D>();
        renderer = transform.GetComponent<SpriteRenderer>();
    }

    public void ShellEnabled(bool enabled)
    {
        renderer.enabled = enabled;
        foreach(Collider2D collider in collider2D)
        {
            collider.enabled = enabled;
        }
    }

    public void SetPosition(Vector3 position, int direction)
    {
        transform.position = position;
        transform.localScale = new Vector3(direction, transform.localScale.y, transform.localScale.z);
    }

    public void PlaySound()
    {
        transform.GetComponent<AudioSource>().Play();
    }
}
