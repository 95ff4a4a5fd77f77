using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the Game scene's main camera. Shake runs on unscaled time, because gameOver has just
/// stopped scaled time, and puts the camera back where it was.
/// </summary>
public class cameraShake : MonoBehaviour {

	static cameraShake _instance;

	void Awake(){
		_instance = this;
	}

	public static void Shake( float duration, float amount ){
		_instance.StartCoroutine( _instance.shake( duration, amount ) );
	}

	IEnumerator shake( float duration, float amount ){
		Vector3 startPos = transform.position;
		float elapsed = 0;

		while( elapsed < duration ){
			transform.position = startPos + new Vector3( Random.Range( -1f, 1f ), Random.Range( -1f, 1f ), 0 ) * amount;
			elapsed += Time.unscaledDeltaTime;
			yield return null;
		}

		transform.position = startPos;
	}
}
