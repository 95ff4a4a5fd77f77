using UnityEngine;

public class rotateContinuosly : MonoBehaviour {

	public int speed;
	public bool toLeft;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate()
	{
		if (toLeft)
			transform.Rotate (0, 0, speed * Time.deltaTime);
		else
			transform.Rotate (0, 0, -speed * Time.deltaTime);
	}
}
