using UnityEngine;

public class cameraFollow : MonoBehaviour
{
    
	
	public float xMax;

	public float yMax;

	public float xMin;

	public float yMin;

	public Transform player;

	void Start ()
	{

	}

	void Update ()
	{

	}

	/// <summary>
	/// Snaps to the player's position clamped to the box and keeps z; LateUpdate runs after the
	/// frame's Update calls.
	/// </summary>
	void LateUpdate ()
	{
		transform.position = new Vector3(Mathf.Clamp(player.position.x, xMin, xMax),Mathf.Clamp(player.position.y, yMin, yMax), transform.position.z);
	}
}
