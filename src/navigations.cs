/*
 * Handles scene flow and menu UI across the Splash, Menu and Game scenes by matching the name of
 * the collider under the pointer on each mouse press. Awake puts the instance in a static field
 * that other scripts use for click sounds. Start branches on the active scene: Splash waits, then
 * loads Menu; Game starts music if it is enabled; Menu restarts time, shows the saved audio
 * toggles and may open level select. The static openLevelsScreen flag carries a level-select
 * request across a scene load. Progress, stars and audio settings are PlayerPrefs keys shared with
 * other scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using google.service.game;

public class navigations : MonoBehaviour {

	public GameObject levelCompletedPopup;
	public GameObject pausePopup;
	public AudioSource clickSound;
	public AudioSource bgMusic;
	public GameObject creditsScene;
	public GameObject exitPopup;
	/// <summary>
	/// One lock per level, indexed by level number minus one, and hidden once that level is marked
	/// completed.
	/// </summary>
	public GameObject[] locks;
	/// <summary>
	/// One parent per level whose children are star displays, where child n-1 stands for n stars.
	/// </summary>
	public GameObject[] starsParent;
	public GameObject levelsBg;
	/// <summary>
	/// The four level-select pages, and each navigation branch below turns on exactly one of them.
	/// </summary>
	public GameObject[] levelScreens;
	RaycastHit hit;
	public Camera cameraObj;
	public GameObject shopScreen;
	public tk2dTextMesh[] getStars;
	/// <summary>
	/// Static so it outlives the load of Menu, and the Menu's Start clears it after opening the
	/// levels page.
	/// </summary>
	public static bool openLevelsScreen;
	public GameObject musicOffObj;
	public GameObject soundOffObj;
	public static navigations _instance;
    public GameObject googlePlayButton;

	void Awake()
	{
		// Each scene's instance overwrites this field, so callers reach the component of the scene
		// that is currently loaded.
		_instance = this;
	}

	void Start() {
		if (SceneManager.GetActiveScene().name == "Splash") {
			StartCoroutine (navigateToMenu ());
		}
		if (SceneManager.GetActiveScene ().name == "Game") {
			// An unset key reads as an empty string, so music plays only after "On" has been
			// saved.
			if (PlayerPrefs.GetString ("Music") == "On") {
				bgMusic.Play ();
			}
		}
		else if (SceneManager.GetActiveScene ().name == "Menu") {
			// Leaving a paused or lost game keeps time stopped, so the Menu lets it run again.
			Time.timeScale = 1f;
			if (openLevelsScreen) {
				levelsBg.SetActive(true);
				// Only pages 0 and 1 are set here, so pages 2 and 3 keep the state the scene
				// loaded with.
				levelScreens[0].SetActive(true);
				levelScreens[1].SetActive(false);
				checkLevelsStars();
				openLevelsScreen = false;
			}
			// The "off" overlay shows whenever the value is anything but "On", including when it
			// is unset.
			if (PlayerPrefs.GetString ("Music") != "On") {
				musicOffObj.SetActive (true);
			} else {
				musicOffObj.SetActive (false);
			}

			if (PlayerPrefs.GetString ("Sounds") != "On") {
				soundOffObj.SetActive (true);
			} else {
				soundOffObj.SetActive (false);
			}
            checkGooglePlayStatus();
		}
	}

    void checkGooglePlayStatus()
    {
        // On other platforms the sign-in button keeps its scene state, and on Android it shows
        // only while no connection is reported.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (GoogleGame.Instance().isConnected())
            {
                googlePlayButton.SetActive(false);
            }
            else
            {
                googlePlayButton.SetActive(true);
            }
        }
    }
	
	void Update () {
		if(SceneManager.GetActiveScene().name != "Splash")
		{
		// One ray per frame. On a press, each name check below runs in turn, and at most one can
		// match a given collider.
		Ray ray = cameraObj.ScreenPointToRay(Input.mousePosition);
		
		if( Physics.Raycast(ray , out hit )){
			
			if(Input.GetMouseButtonDown(0)){
				if(hit.transform.name == "reload" || hit.transform.name == "restartButton")
				{
					playClickSound();
					SceneManager.LoadScene("Game");
				}

				if(hit.transform.name == "pauseButton")
				{
					playClickSound();
					pausePopup.SetActive(true);
					// Pausing freezes scaled time, and both the resume button and the Menu's Start
					// set it back to 1.
					Time.timeScale = 0f;
				}

				if(hit.transform.name == "resumeButton")
				{
					playClickSound();
					pausePopup.SetActive(false);
					Time.timeScale = 1f;
				}

				if(hit.transform.name == "nextLevel")
				{
					playClickSound();
					// The static flag is set before the load, so the Game scene can read it when
					// it starts.
					LevelsManager.loadNextLevel = true;
					SceneManager.LoadScene("Game");
				}

				if(hit.transform.name == "levels" || hit.transform.name == "levelsButton")
				{
					playClickSound();
					SceneManager.LoadScene("Menu");
					// LoadScene finishes its load in a later frame, so setting this after the call
					// still comes before the Menu's Start reads it.
					openLevelsScreen = true;
				}

				if(hit.transform.name == "homeButton")
				{
					playClickSound();
					SceneManager.LoadScene("Menu");
				}

				if(hit.transform.name == "play")
				{
					playClickSound();
					SceneManager.LoadScene("Game");
				}

				if(hit.transform.name == "musicMenu")
				{
					// setSoundsAndMusic flips the saved setting and the overlay, but it does not
					// start or stop any AudioSource.
					setSoundsAndMusic(hit.transform.gameObject, "music");
				}

				if(hit.transform.name == "soundMenu")
				{
					setSoundsAndMusic(hit.transform.gameObject, "sound");
				}

				if(hit.transform.name == "rateUs")
				{
					playClickSound();
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.ObdaTia.BouncyWorld");
				}

				if(hit.transform.name == "info")
				{
					playClickSound();
					creditsScene.SetActive(true);
				}

				if(hit.transform.name == "backCredits")
				{
					playClickSound();
					creditsScene.SetActive(false);
				}

				if(hit.transform.name == "levelsMenu")
				{
					playClickSound();
					levelsBg.SetActive(true);
					levelScreens[0].SetActive(true);
					levelScreens[1].SetActive(false);
					levelScreens[2].SetActive(false);
					levelScreens[3].SetActive(false);
					checkLevelsStars();
				}

				if(hit.transform.name == "backLevels")
				{
					playClickSound();
					levelsBg.SetActive(false);
				}

				// Each arrow name opens one fixed page: leftArrowLevels opens 0, leftArrowLevels2
				// and rightArrowLevels open 1, leftArrowLevels3 and rightArrowLevels2 open 2, and
				// rightArrowLevels3 opens 3.
				if(hit.transform.name == "leftArrowLevels")
				{
					playClickSound();
					levelScreens[0].SetActive(true);
					levelScreens[1].SetActive(false);
					levelScreens[2].SetActive(false);
					levelScreens[3].SetActive(false);
					checkLevelsStars();
				}

				if(hit.transform.name ==  "leftArrowLevels2")
				{
					playClickSound();
					levelScreens[0].SetActive(false);
					levelScreens[1].SetActive(true);
					levelScreens[2].SetActive(false);
					levelScreens[3].SetActive(false);
					checkLevelsStars();
				}

				if(hit.transform.name ==  "leftArrowLevels3")
				{
					playClickSound();
					levelScreens[0].SetActive(false);
					levelScreens[1].SetActive(false);
					levelScreens[2].SetActive(true);
					levelScreens[3].SetActive(false);
					checkLevelsStars();
				}

				if(hit.transform.name == "rightArrowLevels")
				{
					playClickSound();
					levelScreens[0].SetActive(false);
					levelScreens[1].SetActive(true);
					levelScreens[2].SetActive(false);
					levelScreens[3].SetActive(false);
					checkLevelsStars();
				}

				if(hit.transform.name == "rightArrowLevels2")
				{
					playClickSound();
					levelScreens[0].SetActive(false);
					levelScreens[1].SetActive(false);
					levelScreens[2].SetActive(true);
					levelScreens[3].SetActive(false);
					checkLevelsStars();
				}

				if(hit.transform.name == "rightArrowLevels3")
				{
					playClickSound();
					levelScreens[0].SetActive(false);
					levelScreens[1].SetActive(false);
					levelScreens[2].SetActive(false);
					levelScreens[3].SetActive(true);

					checkLevelsStars();
				}

				if(hit.transform.name == "inappMenu")
				{
					playClickSound();
					shopScreen.SetActive(true);
				}

				if(hit.transform.name == "backInapp")
				{
					playClickSound();
					shopScreen.SetActive(false);
				}

				if(hit.transform.name == "backExit")
				{
					exitPopup.SetActive(false);
				}

				if(hit.transform.name == "exitGame")
				{
					Application.Quit ();
				}

				if(hit.transform.name == "leaderboard")
				{
					GoogleServices.instance.showLeaderboard ();
				}

				if(hit.transform.name == "googlePlaySignIn")
				{
					GoogleServices.instance.loginToPlayGameService ();
				}

				if(hit.transform.name == "bg1")
				{
					playClickSound();
					// The level number is the parent name after its first five characters, so a
					// parent named "Level12" gives 12. A tail that is not an integer makes
					// int.Parse throw.
					PlayerPrefs.SetInt("currentLevel", int.Parse(hit.transform.parent.name.Substring(5)));				
					SceneManager.LoadScene("Game");
				}
			}
		}
		}
	}

	IEnumerator navigateToMenu()
	{
		// The wait uses scaled time, so it would stall if time were frozen.
		yield return new WaitForSeconds (4f);
		SceneManager.LoadScene ("Menu");
	}

	void checkLevelsStars()
	{
	
		for (int i =0; i < locks.Length; i++) {

			// Level numbers start at 1, so index 2 checks the key "3-LevelCompleted".
			if(PlayerPrefs.GetString(i + 1 + "-LevelCompleted") == "true")
			{
				locks [i].SetActive (false);

			}else{
				locks [i].SetActive (true);
			}
		}

		for (int i = 0; i < starsParent.Length; i++) {
			int levelStars = PlayerPrefs.GetInt ("Level-" + (i + 1) + "-Stars");
			if(PlayerPrefs.GetString(i + 1 + "-LevelCompleted") == "true")
			{
				// Three saved stars turn on child 2. A completed level needs at least one saved
				// star, or GetChild(-1) throws. Star objects are only ever turned on here.
				starsParent [i].transform.GetChild (levelStars - 1).gameObject.SetActive (true);
			}
		}

	}

	public void playClickSound()
	{
		if (PlayerPrefs.GetString ("Sounds") == "On") {
			clickSound.Play ();
		}
	}

	public void setSoundsAndMusic(GameObject obj, string type)
	{

		// Child 0 is the "off" overlay: when it is visible the setting is saved as "On" and the
		// overlay is hidden, and otherwise the reverse.
		if(obj.transform.GetChild(0).gameObject.activeSelf)
		{
			if(type == "music")
			{
				PlayerPrefs.SetString("Music", "On");
			}else if(type == "sound")
			{
				PlayerPrefs.SetString("Sounds", "On");
			}
			obj.transform.GetChild(0).gameObject.SetActive(false);
		}else{
			if(type == "music")
			{
				PlayerPrefs.SetString("Music", "Off");
			}else if(type == "sound")
			{
				PlayerPrefs.SetString("Sounds", "Off");
			}
			obj.transform.GetChild(0).gameObject.SetActive(true);
		}
	}
	
}
