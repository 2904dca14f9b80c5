/*
 * Button handlers for loading scenes, restarting, quitting, opening links and pausing. Every scene
 * load first resets Time.timeScale to 1, so a paused game does not stay frozen in the next scene.
 * Pausing shows the menu and an interstitial, then freezes time 0.2 seconds later in a coroutine;
 * Resume stops that coroutine so a pending freeze cannot fire after play resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{
    public GameObject bgSound ;


    public void LoadLevel(string level_name)
    {
        Time.timeScale = 1;

        if (level_name.Equals("LoadingScreen"))
        {
            ConsoliAds.Instance.ShowInterstitial(2);
            ConsoliAds.Instance.HideBanner();
            // Keeps the background sound object alive through the scene change that follows.
            DontDestroyOnLoad(bgSound);

        }
        Application.LoadLevel(level_name);

    }

    public void LoadLevelWithLoading(GameObject loading)
    {
        Time.timeScale = 1;
        loading.SetActive(true);
        // Shows the given loading object before the "Level" scene load begins.
        Application.LoadLevel("Level");
    }

    // Reload the current level scene
    public void Restart()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }


    public void Quit()
    {
        // Hands quitting to the exit component found in the scene.
        FindObjectOfType<exit>().Exit();
    }

    public void OpenURL(string URL)
    {
        Application.OpenURL(URL);
    }

    public void PauseMenu(GameObject pauseMenu)
    {
        pauseMenu.SetActive(true);
        StartCoroutine(stop());
        ConsoliAds.Instance.ShowInterstitial(3);
    }

    public void Resume(GameObject pauseMenu)
    {
        pauseMenu.SetActive(false);
        // Cancels a pending stop coroutine, so a quick resume is not undone by a delayed freeze.
        StopAllCoroutines();
        Time.timeScale = 1;
    }

    IEnumerator stop()
    {
        yield return new WaitForSeconds(.2f);

        Time.timeScale = 0;
    }


}
