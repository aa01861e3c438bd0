/*
 * Toggles a pause overlay with Escape. The child Menu panel is hidden at start, and each toggle
 * flips the panel's visibility and switches time scale between 0 and 1. QuitGame restores normal
 * time before loading the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MenuManager : MonoBehaviour
{
    // Start is called before the first frame update

    RectTransform mycanvas;
    void Start()
    {
        mycanvas = transform.Find("Menu").GetComponent<RectTransform>();
        mycanvas.gameObject.SetActive(false);
       
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {

            PauseAndUnpause();
        }
    }

    public void PauseAndUnpause()
    {


        mycanvas.gameObject.SetActive(!mycanvas.gameObject.activeSelf);

        if(Time.timeScale > 0)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }

        
       
    }

    public void QuitGame()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("Menu");

    }
}
