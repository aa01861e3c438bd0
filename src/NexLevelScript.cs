using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Trigger that loads the scene named in level when the player enters it.
/// </summary>
public class NexLevelScript : MonoBehaviour
{
    /// <summary>
    /// Must be set to a scene in the build settings, otherwise loading fails at runtime.
    /// </summary>
    public string level = "";
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
            SceneManager.LoadScene(level);
    }
}
