using UnityEngine;

/// <summary>
/// Points persist in PlayerPrefs under totalPoints and are reloaded in Start, so they accumulate
/// across sessions.
/// </summary>
public class Scoring : MonoBehaviour
{

    public static Scoring _instance;
    public bool pointsMultiplier = false;
    public int points;

    public tk2dTextMesh pointsText;



    void Awake()
    {
        _instance = this;
    }

	void Start ()
    {
        points = PlayerPrefs.GetInt("totalPoints");
        pointsText.text = points.ToString();
    }
	
	void Update ()
    {
	
	}

    public void updatePoints()
    {
        if(pointsMultiplier)
        {
            points += 200;
        }
        else
        {
            points += 100;
        }

        // Saved on every star, so the total survives quitting in the middle of a level, and before
        // the level check, whose popup and leaderboard read it.
        PlayerPrefs.SetInt("totalPoints", points);

        LevelsManager._instance.currentStars++;

        LevelsManager._instance.checkStarsStatus();

        pointsText.text = points.ToString();
    }
}
