using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Start menu buttons.
/// </summary>
public class SceneController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartGame()
    {
        // Unloading the active scene fails; the single-mode load below replaces it anyway.
        SceneManager.UnloadSceneAsync("Menu");
        SceneManager.LoadScene("scene1", LoadSceneMode.Single);
    }
    
    public void QuitGame()
    {
        // Has no effect in the editor.
        Application.Quit();
    }
}
