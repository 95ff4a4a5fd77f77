using UnityEngine;
using tk2dRuntime.TileMap;

public class platform : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void changePlatformColor()
	{
		transform.GetChild(0).GetComponent<tk2dSprite>().color = Color.green;
	}
}
