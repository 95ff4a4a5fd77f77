using UnityEngine;
using System.Collections;

/// <summary>
/// Collectible star, picked up only through the magnet field.
/// </summary>
public class stars : MonoBehaviour {

	bool attract;
	Transform target;
	public GameObject hitFxObj;
	public AudioSource pointsSound;

	// Use this for initialization
	void Start () {
		// This overwrites the inspector value. It needs an object tagged soundsParent whose first
		// child has an AudioSource.
		pointsSound = GameObject.FindGameObjectWithTag ("soundsParent").transform.GetChild (0).GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// ontrigger enter 2d for star
	void OnTriggerEnter2D(Collider2D col){
		if (Player._instance.magnetPower && col.gameObject.tag == "magnetPowerField") {
			Debug.Log("magnetPower");
			Instantiate (hitFxObj, col.transform.position, col.transform.rotation);
			changePlatformColor();

			if(PlayerPrefs.GetString("Sounds") == "On")
			{
				pointsSound.Play();
			}

			// The star follows the field's transform at 20 units/s, about 0.4 per step at the
			// default 0.02 s fixed step.
			attract = true;
			target = col.transform;
			transform.GetChild(0).gameObject.SetActive(true);
			Scoring._instance.updatePoints();
			StartCoroutine(disableStar());
		} 
	}

	void FixedUpdate(){
		// used to move star closer to player
		if (attract) {
			transform.position = Vector2.MoveTowards (transform.position, target.position, 20 * Time.deltaTime);
		}
	}

	public void hideStar(){
		StartCoroutine(disableStarQuickly());
	}

	// a delay while a star is disabled - gives time for the point to play in its place
	IEnumerator disableStar(){
		yield return new WaitForSeconds(0.3f);
		gameObject.SetActive (false);
	}

	IEnumerator disableStarQuickly(){
		yield return new WaitForSeconds(0.15f);
		gameObject.SetActive (false);
	}

	// change platform under the star to green
	public void changePlatformColor(){
		// The star needs a parent whose first child has a tk2dSprite.
		transform.parent.GetChild(0).GetComponent<tk2dSprite> ().color = Color.green;
	}
}
