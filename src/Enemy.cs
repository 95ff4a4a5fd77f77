/*
 * Drops this enemy four units above a randomly chosen object tagged platformParent each time it is
 * enabled, then after more than three seconds stops its motion, turns off gravity and pushes it
 * once along one of four diagonals with strength Force.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	float timer;
	bool startTimer;
	public int Force;
	
	void OnEnable(){
		startTimer = true;
		
		GameObject[] gos = GameObject.FindGameObjectsWithTag("platformParent");
		// Needs at least one object tagged platformParent; the integer Range excludes the upper
		// bound, so pos is a valid index.
		int pos = Random.Range( 0, gos.Length );
		gameObject.transform.position = gos[pos].transform.position + new Vector3(0, 4, 0);
	}
	
	// Use this for initialization
	void Start () {	}
	
	// Update is called once per frame
	void Update () {
		if( startTimer ){
			timer += Time.deltaTime;
			// Motion is cleared before the push so the diagonal does not add to the falling speed
			// gained so far.
			if( timer > 3){
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				GetComponent<Rigidbody2D>().gravityScale = 0;
				
				addForce();
				timer = 0;
				startTimer = false;
			}
		}
	}
	
	void addForce(){
		// Gives 0 to 3, one value for each diagonal.
		int pos = Random.Range( 0, 4);
		if( pos == 0 ){
			gameObject.GetComponent<Rigidbody2D>().AddForce( new Vector2( -Force, -Force ) );
		} else if ( pos == 1 ){
			gameObject.GetComponent<Rigidbody2D>().AddForce( new Vector2( Force, -Force ) );
		} else if ( pos == 2 ){
			gameObject.GetComponent<Rigidbody2D>().AddForce( new Vector2( -Force, Force ) );
		} else if ( pos == 3 ){
			gameObject.GetComponent<Rigidbody2D>().AddForce( new Vector2( Force, Force ) );
		}
	}
}
