/*
 * Smoothly moves the camera so the target sits at the viewport centre, clamped to the limits with
 * z held at -20.1. This happens only when the saved currentLevel is above 30.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour {

	public Transform target;
    public float leftLimit, rightLimit, upperLimit, lowerLimit;
	public float dampTime = 0.15f;
	private Vector3 velocity = Vector3.zero;
    int currentLevel;
	
	void Start()
    {
        // Read once, so level changes during the scene are not seen.
        currentLevel = PlayerPrefs.GetInt("currentLevel");
    }

	// Update is called once per frame
	void Update ()
    {
        if(currentLevel > 30)
        {
            if (target)
            {
                Vector3 point = Camera.main.WorldToViewportPoint(target.position);
                // Offset from the world point at the viewport centre, at the target's depth, to
                // the target itself.
                Vector3 delta = target.position - Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
                Vector3 destination = transform.position + delta;
                transform.position = Vector3.SmoothDamp(transform.position, new Vector3(
    Mathf.Clamp(destination.x, leftLimit, rightLimit), Mathf.Clamp(destination.y, lowerLimit, upperLimit), -20.1f),
    ref velocity, dampTime);
            }
        }
    }
}
