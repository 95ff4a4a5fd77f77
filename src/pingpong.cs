/*
 * Moves the object back and forth around where it stood at Start, picking axis, speed and
 * direction from its tag and flags. PingPongg maps time that keeps growing onto a sweep between a
 * minimum and a maximum.
 */
using UnityEngine;

public class pingpong : MonoBehaviour {

	public bool HSpeed;
	public float HSpeedValue;
	public bool fromUp;
	public float vSpeed;
	public float xCenter;
	public bool fromRight;
	public bool upDown;
	public float hight = 1f;
	public float speed;
	private float yValue;
	private float xValue;

	// Use this for initialization
	void Start () {
	
		// The starting position is read once and is the center of every sweep.
		yValue = transform.position.y;
		xValue = transform.position.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.tag == "enemy") {
			if(upDown)
				transform.position = new Vector3 (transform.position.x, PingPongg (Time.time * speed, yValue - hight, yValue + hight), transform.position.z);
			else if(HSpeed)
				transform.position = new Vector3 (PingPongg (Time.time * HSpeedValue, xValue - hight, xValue + hight), transform.position.y, transform.position.z);
			else
				transform.position = new Vector3 (PingPongg (Time.time , xValue - hight, xValue + hight), transform.position.y, transform.position.z);
		}else if(gameObject.tag == "platformParent" || (transform.childCount > 0 && gameObject.transform.GetChild(0).tag == "bouncyPlatform"))
		{
			// Subtracting from 2*xValue mirrors the sweep about the center. With xValue 0 and
			// hight 1, time 0 gives -1, which mirrors to 1, so the object starts at the right end.
			if(fromRight)
				transform.position = new Vector3 (2 * xValue - PingPongg (Time.time * 5.0f, xValue - hight, xValue + hight), transform.position.y, transform.position.z);
			else
				transform.position = new Vector3 (PingPongg (Time.time * 5.0f, xValue - hight, xValue + hight), transform.position.y, transform.position.z);
		}else if(gameObject.tag == "hMoving"){
			if(fromRight)
				transform.position = new Vector3 (2 * xValue - PingPongg (Time.time * HSpeedValue, xValue - hight, xValue + hight), transform.position.y, transform.position.z);
			else
				transform.position = new Vector3 (PingPongg (Time.time * HSpeedValue, xValue - hight, xValue + hight), transform.position.y, transform.position.z);
		}
		else if(gameObject.tag == "vMoving"){
			if (fromUp)
				transform.position = new Vector3 (transform.position.x, PingPongg (Time.time * vSpeed, yValue - hight, yValue + hight), transform.position.z);
			else
				transform.position = new Vector3 (transform.position.x, 2 * yValue - PingPongg (Time.time * vSpeed, yValue - hight, yValue + hight), transform.position.z);
		}else
			transform.position = new Vector3 (transform.position.x, PingPongg (Time.time * 0.3f, yValue - hight, yValue + hight), transform.position.z);
	}

	float PingPongg(float aValue, float aMin, float aMax)
	{
		// With aMin -1 and aMax 1, the length is 2. A value of 0.5 gives 0.5-1 = -0.5, and a value
		// of 2.5 gives PingPong 1.5, so 0.5 on the way back.
		return Mathf.PingPong(aValue, aMax - aMin) + aMin;
	}
}
