/*
 * Handles Escape, which Unity also reports for the Android back button, separately for each scene.
 * In Menu it closes the first open popup in the order levels, credits, in-app, and shows the exit
 * popup only when none is open. In Game it resumes from pause, and otherwise loads Menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class backButtonFunctionality : MonoBehaviour {

    public GameObject exitPopup, levelsPopup, creditsPopup, inappPopup, pauseScreen, levelCompletedScreen;

	void Start () {
	
	}
	
    void Update()
    {
        if(SceneManager.GetActiveScene().name == "Menu")
        {
            // GetKeyUp fires once per release, so one press closes only one popup.
            if(Input.GetKeyUp(KeyCode.Escape))
            {
                if(levelsPopup.activeSelf)
                {
                    levelsPopup.SetActive(false);
                }
                else if(creditsPopup.activeSelf)
                {
                    creditsPopup.SetActive(false);
                }
                else if(inappPopup.activeSelf)
                {
                    inappPopup.SetActive(false);
                }
                else if(!levelsPopup.activeSelf && !creditsPopup.activeSelf && !inappPopup.activeSelf)
                {
                    exitPopup.SetActive(true);
                }
                
            }
        }
        else if(SceneManager.GetActiveScene().name == "Game")
        {
            if(Input.GetKeyUp(KeyCode.Escape))
            {
                if(pauseScreen.activeSelf)
                {
                    // Restores time before hiding the pause screen so the game resumes.
                    Time.timeScale = 1f;
                    pauseScreen.SetActive(false);
                }
                else if(levelCompletedScreen.activeSelf)
                {
                    // The completed screen and the no-screen case both go to Menu.
                    SceneManager.LoadScene("Menu");
                }
                else if(!pauseScreen.activeSelf && !levelCompletedScreen.activeSelf)
                {
                    SceneManager.LoadScene("Menu");
                }
            }
        }
    }
}
