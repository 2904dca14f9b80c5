/*
 * Fills a loading bar at a fixed rate per second using frame time. When the bar is full, it shows
 * the main menu and hides the loading screen if the LevelName object is named "Menu"; otherwise it
 * loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartLoading : MonoBehaviour
{
    public Image filled;
    public GameObject mainMenu;
    public GameObject LoadingScreen;
    public GameObject LevelName;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Image.fillAmount is clamped to 0..1, so the bar stops at exactly 1 and the equality
        // check below can succeed.
        filled.fillAmount += 0.044444446F * Time.deltaTime;

        if (filled.fillAmount == 1)
        {
            if (LevelName.name.Equals("Menu"))
            {
                mainMenu.SetActive(true);
                LoadingScreen.SetActive(false);
            }
            else
            {
                SceneManager.LoadScene("Menu");
            }
           
        }
    }
}
