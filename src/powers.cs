/*
 * Shows the saved counts of three power-ups and spends one when its button is pressed. Indices 0,
 * 1 and 2 are shield, magnet and boost. Update raycasts on a press, and with a positive count it
 * plays the click through navigations._instance, grants the power-up on Player._instance, saves
 * the lower count, refreshes the label and logs the use with the current level number. Those
 * singletons must exist in the scene.
 */
using UnityEngine;

public class powers : MonoBehaviour {

	public tk2dTextMesh[] remainingPowers;
	RaycastHit hit;
	public Camera cameraObj;

	// Use this for initialization
	void Start () {

		int shield = PlayerPrefs.GetInt ("remainingShieldPowerUp");
		int magnet = PlayerPrefs.GetInt ("remainingMagnetPowerUp");
		int boost = PlayerPrefs.GetInt ("remainingBoostPowerUp");

		// Each "plus" marker is child 1 of its label's parent, and it shows only when the count is
		// nonzero.
		GameObject shield_plus = remainingPowers [0].transform.parent.GetChild (1).gameObject;
		GameObject magnet_plus = remainingPowers [1].transform.parent.GetChild (1).gameObject;
		GameObject boost_plus = remainingPowers [2].transform.parent.GetChild (1).gameObject;

		// A count of zero shows an empty label rather than "0".
		if (shield != 0) {
			remainingPowers [0].text = shield.ToString ();
			shield_plus.SetActive(true);
		} else {
			remainingPowers [0].text = string.Empty;
			shield_plus.SetActive(false);
		}
		if (magnet != 0) {
			magnet_plus.SetActive(true);
			remainingPowers [1].text = magnet.ToString ();
		} else {
			remainingPowers [1].text = string.Empty;
			magnet_plus.SetActive(false);
		}
		if (boost != 0) {
			remainingPowers [2].text = boost.ToString ();
			boost_plus.SetActive(true);
		} else {
			remainingPowers [2].text = string.Empty;
			boost_plus.SetActive(false);
		}

	
	}
	
	// Update is called once per frame
	void Update () {
		Ray ray = cameraObj.ScreenPointToRay(Input.mousePosition);
		
		if( Physics.Raycast(ray , out hit )){
			
			if(Input.GetMouseButtonDown(0)){
				if(hit.transform.name == "magnet_R")
				{
					int magnet = PlayerPrefs.GetInt ("remainingMagnetPowerUp");
					// With no power-ups left the press does nothing: no sound, no grant and no
					// event.
					if(magnet >= 1)
					{
						navigations._instance.playClickSound();
						Player._instance.getMagnetPowerUp();
						PlayerPrefs.SetInt("remainingMagnetPowerUp" , magnet - 1);
						// The label reads back the saved value, so after the last use it shows "0"
						// until the next Start clears it.
						remainingPowers[1].text = PlayerPrefs.GetInt ("remainingMagnetPowerUp").ToString();
                        // Child 2 of the pressed button is turned on here and is not turned off
                        // again in this script.
                        hit.transform.GetChild(2).gameObject.SetActive(true);
                        GoogleServices.instance.logPowerUpUsedEvent("magnet", LevelsManager._instance.currentLevel.ToString());
                    }
				}else if(hit.transform.name == "shield_R")
				{
					int shield = PlayerPrefs.GetInt ("remainingShieldPowerUp");
					if(shield >= 1)
					{
						navigations._instance.playClickSound();
						Player._instance.getShieldPowerUp();
						PlayerPrefs.SetInt("remainingShieldPowerUp" , shield - 1);
						remainingPowers[0].text = PlayerPrefs.GetInt ("remainingShieldPowerUp").ToString();
                        hit.transform.GetChild(2).gameObject.SetActive(true);
                        GoogleServices.instance.logPowerUpUsedEvent("shield", LevelsManager._instance.currentLevel.ToString());
                    }
				}else if(hit.transform.name == "boost_R")
				{
					int boost = PlayerPrefs.GetInt ("remainingBoostPowerUp");
					if(boost >= 1)
					{
						navigations._instance.playClickSound();
						Player._instance.getBoostPowerUp();
						PlayerPrefs.SetInt("remainingBoostPowerUp" , boost - 1);
						remainingPowers[2].text = PlayerPrefs.GetInt ("remainingBoostPowerUp").ToString();
                        hit.transform.GetChild(2).gameObject.SetActive(true);
                        GoogleServices.instance.logPowerUpUsedEvent("boost", LevelsManager._instance.currentLevel.ToString());
                    }
				}
			}
		}
	}
}
