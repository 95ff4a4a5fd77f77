/*
 * A scene component that exposes ad, game-service and analytics calls through a static instance
 * set in Awake. Start subscribes to game events and, only in the scene at build index 2,
 * initialises ads and shows a bottom banner after a two-second delay. OnDestroy removes the
 * banners and unsubscribes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using admob;
using google.service.game;

public class GoogleServices : MonoBehaviour
{
	/// <summary>
	/// Each Awake overwrites this, so the most recently awoken component is the one reached.
	/// </summary>
	public static GoogleServices instance; 
	private GoogleGame game;

	// Use this for initialization
	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		game = GoogleGame.Instance ();
		game.gameEventHandler += onGameEvent;
		// In other scenes no banner is shown automatically.
		if (SceneManager.GetActiveScene ().buildIndex == 2) {
			Admob.Instance ().initAdmob ("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
			StartCoroutine (showBannerAds ());
		}
	}

	IEnumerator showBannerAds(){
		yield return new WaitForSeconds (2);
		loadBannerAds ();
	}

	private void onGameEvent (int result_code, string eventName, string data)
	{
		Debug.Log (eventName + "-----------" + data);
	}

	public void loadBannerAds ()
	{
		Admob.Instance ().showBannerRelative (AdSize.Banner, AdPosition.BOTTOM_CENTER, 10, "defaultBanner");
	}

	public void showFullscreenAds ()
	{
		// Nothing is shown until a prior requestFullscreenAds call has loaded an interstitial.
		if (Admob.Instance ().isInterstitialReady ()) {
			Admob.Instance ().showInterstitial ();
		}
	}

	public void requestFullscreenAds ()
	{
		Admob.Instance ().loadInterstitial ();
	}

	public void hideBannerAds ()
	{
		// This id matches the one given to showBannerRelative in loadBannerAds.
		Admob.Instance ().removeBanner ("defaultBanner");
		Admob.Instance ().removeNativeBanner ("defaultNativeBanner");
	}

	void OnDestroy ()
	{
		hideBannerAds ();
		// Unsubscribing keeps the game singleton from calling back into a destroyed component.
		game.gameEventHandler -= onGameEvent;
		Debug.Log ("hideAds");
	}

	public void loginToPlayGameService ()
	{
		game.login (true, false);
	}

	public void showLeaderboard ()
	{
		game.showLeaderboards ();
	}

	public void showAchievement ()
	{
		game.showAchievements ();
	}

	public void submitScoreToLeaderboard (int score)
	{
		game.submitLeaderboardScore ("YOUR_LEADERBOARD_ID", score);
	}

	public void logLevelCompletedEvent (string title, string detail)
	{
		FirebaseAnalytic.Instance ().logEvent ("Level Complete " + title, "Time " + detail);
	}

	public void logPowerUpUsedEvent (string title, string detail)
	{
		FirebaseAnalytic.Instance ().logEvent ("PowerUpUsed " + title, "Level" + detail);
	}
}
