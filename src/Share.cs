/*
 * Saves a screenshot as a PNG when the object named "shareMenu" is clicked, and on a device opens
 * Android's share sheet for it. Update casts a ray from the main camera through the pointer each
 * frame and starts the ShareScreenshot coroutine. The coroutine waits for the frame to finish
 * rendering, copies the screen into a texture, writes it under persistent data, then builds a send
 * intent through Unity's Java bridge.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GooglePlayGames;

public class Share : MonoBehaviour
{
	RaycastHit hit;
	bool isProcessing = false;

	void Update()
	{
		Ray ray =  Camera.main.ScreenPointToRay(Input.mousePosition);
		
		if( Physics.Raycast( ray , out hit )){
			// A share starts only when the primary button is released while the ray is over the
			// named object.
			if(Input.GetMouseButtonUp(0)){
				if(hit.transform.name == "shareMenu")
				{
					StartCoroutine(ShareScreenshot());
				}
			}
		}
	}

	public IEnumerator ShareScreenshot()
	{
		isProcessing = true;
		// wait for graphics to render
		yield return new WaitForEndOfFrame();

		// create the texture
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		// ReadPixels copies from the active render target, so it must come after the end-of-frame
		// wait.
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);
		// The name holds the date and 24-hour time to the second, so two shares in the same second
		// write to the same file.
		string destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		System.IO.File.WriteAllBytes(destination, dataToSave);

		// In the editor the PNG is only written to disk, and none of the Java calls run.
		if(!Application.isEditor)
		{
		// block to open the file and share it ------------START
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
	     // share text with a link to the game
         intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Check out this game #BouncyWorld.... https://play.google.com/store/apps/details?id=com.ObdaTia.BouncyWorld");
		intentObject.Call<AndroidJavaObject>("setType", "image/png");

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		// block to open the file and share it ------------END
		
			AndroidJavaObject shareIntent = intentClass.CallStatic<AndroidJavaObject>("createChooser", new object[2] {intentObject, "Share via"}); 
			// The chooser wraps the intent so the system shows an app picker with the given title,
			// launched from Unity's current activity.
			currentActivity.Call("startActivity", shareIntent);

		}

		isProcessing = false;
		this.GetComponent<GUITexture>().enabled = true;
	}
}
