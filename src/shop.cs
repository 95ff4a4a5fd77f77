/*
 * Runs a shop screen where the player spends stored points on power-up packs. Each frame Update
 * casts a ray from the mouse and, on a left click, acts on the name of the object hit. Tab buttons
 * move the highlight and show one panel through openScreens, while pack objects call deductPoints
 * with a tier from 1 to 4 and a power-up name. deductPoints keeps the point balance and the
 * per-power-up counts in PlayerPrefs, then refreshes the shown balance. A short balance shows a
 * notice that the hideBg coroutine hides again.
 */
using UnityEngine;
using System.Collections;

public class shop : MonoBehaviour {

	/// <summary>
	/// Holds the result of the last raycast. Update reads its transform only in the same frame the
	/// ray hit.
	/// </summary>
	RaycastHit hit ;
	/// <summary>
	/// openScreens expects index 0 to be the shield panel, 1 magnet and 2 boost, so the array needs
	/// at least three entries.
	/// </summary>
	public GameObject[] inappScreens;
	public GameObject highlight;
	public tk2dTextMesh starsPointsText;
	public GameObject notifBg;

	// Use this for initialization
	void Start () {

		// PlayerPrefs.GetInt returns 0 for a missing key, so a player with no saved points sees 0.
		starsPointsText.text = PlayerPrefs.GetInt("totalPoints").ToString(); // display total points

	}
	
	// Update is called once per frame
	void Update () {
		// The ray is cast every frame, but only hits on objects with a 3D collider are handled,
		// and only on the frame the button goes down.
		Ray r = Camera.main.ScreenPointToRay (Input.mousePosition);
		if(Physics.Raycast(r,out hit)){
		
			if(Input.GetMouseButtonDown(0))
			{
				// Names are compared exactly, so renaming a scene object stops its branch from
				// matching.
				if(hit.transform.name == "magnetBtnInapp")
				{
					navigations._instance.playClickSound();
					openScreens("magnet",hit.transform.gameObject);

				}
				else if(hit.transform.name == "shieldBtnInapp")
				{
					navigations._instance.playClickSound();
					openScreens("shield",hit.transform.gameObject);
				}
				else if(hit.transform.name == "boostBtnInapp")
				{
					navigations._instance.playClickSound();
					openScreens("boost",hit.transform.gameObject);
				}

				else if(hit.transform.name == "shieldBg5000")
				{
					// The tier sets both the cost and the amount: tier 2 costs 10000 points and
					// adds 10 uses. Child index 1 is shown whatever the purchase outcome, so each
					// pack object needs at least two children.
					deductPoints(1,"shield");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
				else if(hit.transform.name == "shieldBg10000")
				{
					deductPoints(2,"shield");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
				else if(hit.transform.name == "shieldBg15000")
				{
					deductPoints(3,"shield");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
				else if(hit.transform.name == "shieldBg20000")
				{
					deductPoints(4,"shield");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
				else if(hit.transform.name == "magnetBg5000")
				{
					deductPoints(1,"magnet");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
				else if(hit.transform.name == "magnetBg10000")
				{
					deductPoints(2,"magnet");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
				else if(hit.transform.name == "magnetBg15000")
				{
					deductPoints(3,"magnet");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
				else if(hit.transform.name == "magnetBg20000")
				{
					deductPoints(4,"magnet");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
				else if(hit.transform.name == "boostBg5000")
				{
					deductPoints(1,"boost");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
				else if(hit.transform.name == "boostBg10000")
				{
					deductPoints(2,"boost");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
				else if(hit.transform.name == "boostBg15000")
				{
					deductPoints(3,"boost");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
				else if(hit.transform.name == "boostBg20000")
				{
					deductPoints(4,"boost");
					this.hit.transform.GetChild(1).gameObject.SetActive(true);
				}
			}
		}
	}

	void openScreens(string screen, GameObject obj)
	{
		// Only x follows the clicked button; y and z stay fixed at the highlight row.
		highlight.transform.position = new Vector3 (obj.transform.position.x, 8.71f, -1.7f);
		// For any other screen name the highlight still moves, but no panel changes.
		if (screen == "shield") {
			inappScreens [0].SetActive (true);
			inappScreens [1].SetActive (false);
			inappScreens [2].SetActive (false);
		} else if (screen == "magnet") {
			inappScreens [0].SetActive (false);
			inappScreens [1].SetActive (true);
			inappScreens [2].SetActive (false);
		} else if (screen == "boost") {
			inappScreens [0].SetActive (false);
			inappScreens [1].SetActive (false);
			inappScreens [2].SetActive (true);
		}
	}

	// deduct points from totalPoints , after buying the powerup
	void deductPoints(int tier, string power)
	{
		// The click sound plays here, so the pack branches in Update do not play it themselves.
		navigations._instance.playClickSound ();

		// All three counts are read up front, and missing keys read as 0.
		int remainingShield = PlayerPrefs.GetInt ("remainingShieldPowerUp");
		int remainingMagnet = PlayerPrefs.GetInt ("remainingMagnetPowerUp");
		int remainingBoost = PlayerPrefs.GetInt ("remainingBoostPowerUp");

		int totalPoints = PlayerPrefs.GetInt ("totalPoints");
		// A tier outside 1 to 4 changes nothing, but the text below is still refreshed.
		if (tier == 1) {

			if(totalPoints >= 5000)
			{
				// Example: with 12000 points, tier 1 leaves 7000 and adds 5 uses.
				PlayerPrefs.SetInt("totalPoints", totalPoints-5000);
				if(power == "shield")
				{
					PlayerPrefs.SetInt ("remainingShieldPowerUp", remainingShield + 5);
				}
				else if(power == "magnet")
				{
					PlayerPrefs.SetInt ("remainingMagnetPowerUp", remainingMagnet + 5);
				}
				else if(power == "boost")
				{
					PlayerPrefs.SetInt ("remainingBoostPowerUp", remainingBoost + 5);
				}
			}
			else
			{
				// The notice covers every tier that fails the balance check.
				notifBg.SetActive(true);
				StartCoroutine(hideBg());
			}

		} 
		else if (tier == 2) {

			if(totalPoints >= 10000)
			{
				PlayerPrefs.SetInt("totalPoints", totalPoints-10000);
				if(power == "shield")
				{
					PlayerPrefs.SetInt ("remainingShieldPowerUp", remainingShield + 10);
				}
				else if(power == "magnet")
				{
					PlayerPrefs.SetInt ("remainingMagnetPowerUp", remainingMagnet + 10);
				}
				else if(power == "boost")
				{
					PlayerPrefs.SetInt ("remainingBoostPowerUp", remainingBoost + 10);
				}
			}
			else
			{
				notifBg.SetActive(true);
				StartCoroutine(hideBg());
			}

		} 
		else if (tier == 3) {

			if(totalPoints >= 15000)
			{
				PlayerPrefs.SetInt("totalPoints", totalPoints-15000);
				if(power == "shield")
				{
					PlayerPrefs.SetInt ("remainingShieldPowerUp", remainingShield + 15);
				}
				else if(power == "magnet")
				{
					PlayerPrefs.SetInt ("remainingMagnetPowerUp", remainingMagnet + 15);
				}
				else if(power == "boost")
				{
					PlayerPrefs.SetInt ("remainingBoostPowerUp", remainingBoost + 15);
				}
			}
			else
			{
				notifBg.SetActive(true);
				StartCoroutine(hideBg());
			}
		} 
		else if (tier == 4) {

			if(totalPoints >= 20000)
			{
				PlayerPrefs.SetInt("totalPoints", totalPoints-20000);
				if(power == "shield")
				{
					PlayerPrefs.SetInt ("remainingShieldPowerUp", remainingShield + 20);
				}
				else if(power == "magnet")
				{
					PlayerPrefs.SetInt ("remainingMagnetPowerUp", remainingMagnet + 20);
				}
				else if(power == "boost")
				{
					PlayerPrefs.SetInt ("remainingBoostPowerUp", remainingBoost + 20);
				}
			}
			else
			{
				notifBg.SetActive(true);
				StartCoroutine(hideBg());
			}

		} 
		// The balance is read again from PlayerPrefs, so the text matches what was saved.
		starsPointsText.text = PlayerPrefs.GetInt("totalPoints").ToString();
	}

	IEnumerator hideBg(){
		// WaitForSeconds uses scaled time, so the notice stays visible while Time.timeScale is 0.
		yield return new WaitForSeconds (1.2f);
		notifBg.SetActive(false);
	}
}
