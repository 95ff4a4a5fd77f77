/*
 * Runs one level of play. Start reads the saved level number from PlayerPrefs, spawns that level's
 * prefab under levelsSpawnPos, picks the background and right wall, and starts a slider animation
 * whose pace comes from the level's best time. Update counts the elapsed seconds while the level
 * runs. checkStarsStatus is public and sets the level's target count before comparing; when
 * currentStars reaches that target it freezes the time and opens the completion popup. That popup
 * step then rates the run one to three stars, saves the results, and may submit the total points
 * to the leaderboard.
 */
using UnityEngine;

public class LevelsManager : MonoBehaviour {
	
	public GameObject levelCompletedPopup;
	public int currentLevel;
	int starsNeeded;
	public int currentStars;
	/// <summary>
	/// Set in Awake, which runs before any Start, so the manager is reachable through the class
	/// from then on.
	/// </summary>
	public static LevelsManager _instance;
	
	public tk2dTextMesh stars;
	public tk2dTextMesh currentLevelText;
	public GameObject[] levels;
	
	public Transform levelsSpawnPos;
	
	public Animation sliderAnimation;
	
	public tk2dTextMesh levelText;
	
	public tk2dTextMesh timeText;
	bool startTime;
	bool OneStar;
	bool TwoStar;
	bool ThreeStar;
	
	public GameObject OneStarObj;
	public GameObject TwoStarObj;
	public GameObject ThreeStarObj;
	
	int currentTime;
	int BestTime;
	
	float timer;
	public tk2dTextMesh timerText;
	
	/// <summary>
	/// Static, so its value outlives this instance; when set, Start spawns the next level instead
	/// of the saved one and clears it.
	/// </summary>
	public static bool loadNextLevel;
	
	public GameObject PlayerObj;
	
	public GameObject levelCompletedButtons1;
	public GameObject levelCompletedButtons2;
	
	public tk2dTextMesh scoreText;
	
	public bool testing;
	
	public tk2dSprite[] bg;
	
	public GameObject[] rightWall;
	
	void Awake(){
		_instance = this;
	}
	// Use this for initialization
	void Start () {
		// GetInt gives 0 when the key is absent, which the branch below treats as a first launch.
		currentLevel = PlayerPrefs.GetInt( "currentLevel" );
		
		PlayerObj.GetComponent<CircleCollider2D>().enabled = true;
		
		Time.timeScale = 1;
		currentStars = 0;
		startTime = true;
		
		// Saved level 5 with neither flag set spawns levels[4]; with loadNextLevel set nothing is
		// spawned here and instantiateNextLevel below moves to level 6; with testing set and no
		// flag nothing is spawned.
		if( PlayerPrefs.GetInt( "currentLevel" ) != 0 ){
			if( !loadNextLevel && !testing ){
				instantiateCurrentLevel();	
			}
		} else {
			Debug.Log( "bbbbb" );
			PlayerPrefs.SetInt( "currentLevel", 1 );
			currentLevel = PlayerPrefs.GetInt( "currentLevel" );
			// First launch saves level 1 and spawns levels[0].
			GameObject temp = (GameObject)Instantiate( levels[0], levelsSpawnPos.position, levelsSpawnPos.rotation );
			temp.transform.parent = levelsSpawnPos;
		}
		if( loadNextLevel ){
			instantiateNextLevel();
			loadNextLevel = false;
		}
		currentLevelText.text = "Level " + currentLevel.ToString();
		
		Player._instance.setupGame();
		
		checkBestTime( false );
		
		sliderAnimation.Play("slider");
		
		// checkBestTime(false) above must run first to fill BestTime. The speed stretches the clip
		// by BestTime times 1.25, the two-star limit: with BestTime 20 the speed is 0.04, so the
		// clip lasts 25 times its normal length.
		sliderAnimation["slider"].speed = 1.0f / (BestTime * 1.25f);
		
		// Levels 31 and up swap to the second background and the other right wall.
		if( currentLevel > 30 ){
			bg[0].SetSprite("bg2");
			bg[1].SetSprite("bg2");
			
			rightWall[0].SetActive( false );
			rightWall[1].SetActive( true );
		} else {
			bg[0].SetSprite("bg1");
			bg[1].SetSprite("bg1");
			
			rightWall[0].SetActive( true );
			rightWall[1].SetActive( false );
		}
		
		// Ad is requested here and shown on completion in showLevelsStars.
		GoogleServices.instance.requestFullscreenAds();
	}
	
	// Update is called once per frame
	void Update () {
		
		if( startTime ){
			timer += Time.deltaTime;
			// Rounded up, so 0.2 seconds shows 1.
			timerText.text = Mathf.CeilToInt(timer).ToString();
		}
	}
	
	//checks stars status during game
	public void checkStarsStatus(){
		//update when new levels are created
		switch( currentLevel ){
		// Target count per level; for a level outside 1 to 50 starsNeeded keeps its previous
		// value, 0 before any match.
		case 1: starsNeeded = 5;
			break;
		case 2: starsNeeded = 5;
			break;
		case 3: starsNeeded = 5;
			break;
		case 4: starsNeeded = 6;
			break;
		case 5: starsNeeded = 8;
			break;
		case 6: starsNeeded = 6;
			break;
		case 7: starsNeeded = 8;
			break;
		case 8: starsNeeded = 7;
			break;
		case 9: starsNeeded = 9;
			break;
		case 10: starsNeeded = 10;
			break;
		case 11: starsNeeded = 9;
			break;
		case 12: starsNeeded = 8;
			break;
		case 13: starsNeeded = 6;
			break;
		case 14: starsNeeded = 9;
			break;
		case 15: starsNeeded = 4;
			break;
		case 16: starsNeeded = 6;
			break;
		case 17: starsNeeded = 10;
			break;
		case 18: starsNeeded = 7;
			break;
		case 19: starsNeeded = 9;
			break;
		case 20: starsNeeded = 7;
			break;
		case 21: starsNeeded = 4;
			break;
		case 22: starsNeeded = 7;
			break;
		case 23: starsNeeded = 10;
			break;
		case 24: starsNeeded = 9;
			break;
		case 25: starsNeeded = 4;
			break;
		case 26: starsNeeded = 9;
			break;
		case 27: starsNeeded = 10;
			break;
		case 28: starsNeeded = 9;
			break;
		case 29: starsNeeded = 8;
			break;
		case 30: starsNeeded = 11;
			break;
		case 31: starsNeeded = 12;
			break;
		case 32: starsNeeded = 14;
			break;
		case 33: starsNeeded = 14;
			break;
		case 34: starsNeeded = 14;
			break;
		case 35: starsNeeded = 9;
			break;
		case 36: starsNeeded = 8;
			break;
		case 37: starsNeeded = 9;
			break;
		case 38: starsNeeded = 8;
			break;
		case 39: starsNeeded = 8;
			break;
		case 40: starsNeeded = 10;
			break;
		case 41: starsNeeded = 11;
			break;
		case 42: starsNeeded = 16;
			break;
		case 43: starsNeeded = 5;
			break;
		case 44: starsNeeded = 13;
			break;
		case 45: starsNeeded = 8;
			break;
		case 46: starsNeeded = 9;
			break;
		case 47: starsNeeded = 8;
			break;
		case 48: starsNeeded = 12;
			break;
		case 49: starsNeeded = 9;
			break;
		case 50: starsNeeded = 8;
			break;
		}
		
		this.stars.text = currentStars.ToString();
		
		// On reaching the target the player's collider is turned off and the clock stops, so
		// currentTime is fixed at the rounded-up seconds used for rating.
		if( currentStars == starsNeeded ){
			PlayerObj.GetComponent<CircleCollider2D>().enabled = false;
			
			currentTime = Mathf.CeilToInt( timer );
			
			startTime = false;
			showLevelCompletedPopup();
		}
	}
	
	void showLevelCompletedPopup(){
		if( sliderAnimation.isPlaying ){
			sliderAnimation.Stop();
		}
		
		levelCompletedPopup.SetActive( true );
		
		
		// Level 50 is the last entry in both tables and gets the second button set.
		if( currentLevel != 50 ){
			levelCompletedButtons1.SetActive( true );
			levelCompletedButtons2.SetActive( false );
		} else {
			levelCompletedButtons1.SetActive( false );
			levelCompletedButtons2.SetActive( true );
		}
		
		timeText.text = "Time: " + currentTime.ToString() + " sec";
		
		levelText.text = "Level " + currentLevel.ToString();
		
		// Refreshes BestTime and then rates and saves the run.
		checkBestTime( true );
	}
	
	public void instantiateNextLevel(){
		
		currentLevel = currentLevel + 1;
		
		// levels is zero-based, so level n is levels[n - 1]; saving the new number makes the next
		// launch resume there.
		GameObject temp = (GameObject)Instantiate( levels[currentLevel - 1 ], levelsSpawnPos.position, levelsSpawnPos.rotation );
		temp.transform.parent = levelsSpawnPos;
		
		PlayerPrefs.SetInt( "currentLevel", currentLevel );
		currentLevelText.text = "Level " + currentLevel.ToString();
	}
	
	public void instantiateCurrentLevel(){
		
		GameObject temp = (GameObject)Instantiate( levels[currentLevel - 1], levelsSpawnPos.position, levelsSpawnPos.rotation );
		temp.transform.parent = levelsSpawnPos;
		
		currentLevelText.text = "Level " + currentLevel.ToString();
	}
	
	/// <summary>
	/// Fills BestTime in seconds for currentLevel; passing true also rates and records the finished
	/// run.
	/// </summary>
	void checkBestTime( bool showStarsPopupp ){
		
		switch( currentLevel ){
		case 1: BestTime = 20;
			break;
		case 2: BestTime = 20;
			break;
		case 3: BestTime = 20;
			break;
		case 4: BestTime = 24;
			break;
		case 5: BestTime = 20;
			break;
		case 6: BestTime = 30;
			break;
		case 7: BestTime = 20;
			break;
		case 8: BestTime = 24;
			break;
		case 9: BestTime = 20;
			break;
		case 10: BestTime = 36;
			break;
		case 11: BestTime = 16;
			break;
		case 12: BestTime = 16;
			break;
		case 13: BestTime = 20;
			break;
		case 14: BestTime = 18;
			break;
		case 15: BestTime = 20;
			break;
		case 16: BestTime = 12;
			break;
		case 17: BestTime = 20;
			break;
		case 18: BestTime = 16;
			break;
		case 19: BestTime = 18;
			break;
		case 20: BestTime = 16;
			break;
		case 21: BestTime = 24;
			break;
		case 22: BestTime = 20;
			break;
		case 23: BestTime = 22;
			break;
		case 24: BestTime = 20;
			break;
		case 25: BestTime = 20;
			break;
		case 26: BestTime = 22;
			break;
		case 27: BestTime = 26;
			break;
		case 28: BestTime = 22;
			break;
		case 29: BestTime = 14;
			break;
		case 30: BestTime = 40;
			break;
		case 31: BestTime = 40;
			break;
		case 32: BestTime = 42;
			break;
		case 33: BestTime = 30;
			break;
		case 34: BestTime = 50;
			break;
		case 35: BestTime = 25;
			break;
		case 36: BestTime = 20;
			break;
		case 37: BestTime = 30;
			break;
		case 38: BestTime = 26;
			break;
		case 39: BestTime = 45;
			break;
		case 40: BestTime = 45;
			break;
		case 41: BestTime = 35;
			break;
		case 42: BestTime = 50;
			break;
		case 43: BestTime = 20;
			break;
		case 44: BestTime = 36;
			break;
		case 45: BestTime = 20;
			break;
		case 46: BestTime = 25;
			break;
		case 47: BestTime = 23;
			break;
		case 48: BestTime = 35;
			break;
		case 49: BestTime = 30;
			break;
		case 50: BestTime = 16;
			break;
		}
		
		if( showStarsPopupp ){
			showLevelsStars();
		}
	}
	
	void showLevelsStars(){
		// With BestTime 20: 20 seconds gives three stars, 25 gives two since 25 ≤ 25.0, and 26
		// gives one.
		if( currentTime <= BestTime ){
			ThreeStar = true;
		} else if( currentTime > BestTime && currentTime <= (BestTime * 1.25f)){
			TwoStar = true;
		} else {
			OneStar = true;
		}
		
		Debug.Log( "crntTime" + currentTime + "best" + BestTime );
		
		OneStarObj.SetActive( false );
		TwoStarObj.SetActive( false );
		ThreeStarObj.SetActive( false );
		
		// OneStar is checked first, so it wins if more than one flag is set on this instance.
		if( OneStar ){
			OneStarObj.SetActive( true );
			// Stored per level, for example "Level-5-Stars".
			PlayerPrefs.SetInt( "Level-" + currentLevel.ToString() + "-Stars", 1 );
		} else if( TwoStar ){
			TwoStarObj.SetActive( true );
			PlayerPrefs.SetInt( "Level-" + currentLevel.ToString() + "-Stars", 2 );
		} else if( ThreeStar ){
			ThreeStarObj.SetActive( true );
			PlayerPrefs.SetInt( "Level-" + currentLevel.ToString() + "-Stars", 3 );
		}
		
		scoreText.text = "Score: " + PlayerPrefs.GetInt( "totalPoints").ToString();
			
			
		// Also stores the time and a "5-LevelCompleted" style flag holding the string "true".
		PlayerPrefs.SetInt( "Level-" + currentLevel.ToString() + "-Time", currentTime );
		
		PlayerPrefs.SetString( currentLevel.ToString() + "-LevelCompleted", "true" );
		
		GoogleServices.instance.logLevelCompletedEvent( currentLevel.ToString(), currentTime.ToString() );
		
		addHighScoreToLeaderboard();
		
		GoogleServices.instance.showFullscreenAds();
	}
	
	void addHighScoreToLeaderboard(){
		int tempPoints = PlayerPrefs.GetInt( "totalPoints" );
		int tempHighscore = PlayerPrefs.GetInt( "highestPoints" );
		
		// Missing keys read as 0; 1200 points against a best of 900 saves and submits, while 800
		// points does nothing.
		if( tempPoints > 1000 && tempPoints > tempHighscore ){
			PlayerPrefs.SetInt( "highestPoints", tempPoints );
			GoogleServices.instance.submitScoreToLeaderboard( tempPoints );
		}
	}
}
