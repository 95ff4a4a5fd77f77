/*
 * Moves the camera toward Player only once it leaves the Margin dead zone, lerping by Smoothing
 * times deltaTime. It then clamps the camera so the orthographic view stays inside Bounds.
 */
using UnityEngine;

public class cameraControl : MonoBehaviour {
	
	public Transform Player;
	public Vector2 Margin, Smoothing;
	public BoxCollider2D Bounds; 
	
	private Vector3 _min, _max;
	
	public bool isFollowing { get; set; }
	
	public void Start()
	{
		// Bounds are read once; moving the collider later has no effect.
		_min = Bounds.bounds.min;
		_max = Bounds.bounds.max;
		isFollowing = true;
	}
 
public void Update()
	{
		var x = transform.position.x;
		var y = transform.position.y;
 
		if (isFollowing)
		{
			if (Mathf.Abs(x - Player.position.x) > Margin.x)
				x = Mathf.Lerp(x, Player.position.x, Smoothing.x * Time.deltaTime);
 
			if (Mathf.Abs(y - Player.position.y) > Margin.y)
				y = Mathf.Lerp(y, Player.position.y, Smoothing.y * Time.deltaTime);
		}
 
		// For example, orthographicSize 5 on a 1920 by 1080 screen gives a half width of about
		// 8.89.
		var cameraHalfWidth = GetComponent<Camera>().orthographicSize * ((float)Screen.width / Screen.height);
 
		x = Mathf.Clamp(x, _min.x + cameraHalfWidth, _max.x - cameraHalfWidth);
		y = Mathf.Clamp(y, _min.y + GetComponent<Camera>().orthographicSize, _max.y - GetComponent<Camera>().orthographicSize);
 
		transform.position = new Vector3(x, y, transform.position.z);
	}
}
