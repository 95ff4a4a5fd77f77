/*
 * Saves default PlayerPrefs once, guarded by the "OneTimeSave" marker so later launches keep
 * progress. The testing flag marks levels 1 to 49 completed on every start.
 */
using UnityEngine;

public class oneTimeSave : MonoBehaviour {

	public bool testing;

	// Use this for initialization
	void Start () {

		if (testing) {
			// for testing
			for(int i = 1; i < 50; i++)
			{
				PlayerPrefs.SetString(i + "-LevelCompleted", "true");
			}
		}

		if (PlayerPrefs.GetString ("OneTimeSave") != "true") {
			PlayerPrefs
				.SetInt("currentLevel" , 1);
			PlayerPrefs.SetInt ("remainingShieldPowerUp", 5);
			PlayerPrefs.SetInt ("remainingMagnetPowerUp", 5);
			PlayerPrefs.SetInt ("remainingBoostPowerUp", 5);
			PlayerPrefs.SetInt ("highestPoints", 0);
			PlayerPrefs.SetString ("Music", "On");
			PlayerPrefs.SetString ("Sounds", "On");
			PlayerPrefs.SetString("OneTimeSave","true");
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
