/*
 * Checks game rules by driving the menu and Game scenes with commands and reading back the player
 * prefs, which objects are active and time scale: star ratings by play time, when the leaderboard
 * is sent a score, shop tier prices and what a lost life does.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// The rules that the game rests on, beyond the paths that the job tests take.
public class RuleTests : Session
{
    [Fact]
    public void StarsByTimeAndTheLeaderboardOnlyForANewBestOverAThousand()
    {
        ToMenu();
        // The best score is set above anything this run can reach, so no score is submitted and it
        // stays 5000.
        PlayerPrefs.SetInt("highestPoints", 5000);
        PlayerPrefs.SetInt("totalPoints", 4000);
        Run("click play", "wait 22");
        Collect(4);
        Assert.DoesNotContain("submitLeaderboardScore", Run("contact ball p5/star"));
        Assert.True(Active("twoStars") && !Active("threeStars") && !Active("oneStar"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level-1-Stars"));
        // The slower replay lowers the saved rating from 2 to 1.
        Run("click reload", "wait 26");
        Collect(5);
        Assert.True(Active("oneStar") && !Active("twoStars"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level-1-Stars"));
        Assert.Equal(5000, PlayerPrefs.GetInt("highestPoints"));
    }

    [Fact]
    public void ShopTiersCostFiveThousandPerStepForFiveUsesPerStep()
    {
        ToMenu();
        PlayerPrefs.SetInt("totalPoints", 50000);
        // 50000 less 5000, 10000 and 15000 leaves 20000.
        Run("click inappMenu", "click shieldBg5000", "click shieldBg10000", "click shieldBg15000");
        Assert.Equal((20000, 35), (PlayerPrefs.GetInt("totalPoints"), PlayerPrefs.GetInt("remainingShieldPowerUp")));
        // The 20000 tier spends the rest exactly and adds 20 uses, 35 to 55.
        Run("click shieldBg20000");
        Assert.Equal((0, 55), (PlayerPrefs.GetInt("totalPoints"), PlayerPrefs.GetInt("remainingShieldPowerUp")));
        Assert.False(Active("notifBg"));
        PlayerPrefs.SetInt("totalPoints", 5000);
        Run("click boostBtnInapp", "click boostBg5000");
        Assert.Equal((0, 10), (PlayerPrefs.GetInt("totalPoints"), PlayerPrefs.GetInt("remainingBoostPowerUp")));
    }

    [Fact]
    public void AnEnemyFromTwoLivesRespawnsTheBallAndTheBottomWithOneEndsTheGame()
    {
        ToGame();
        // Moving the ball away lets the check below see that the respawn moved it.
        Find("ball").transform.position = new Vector3(100, 100, 0);
        Run("contact ball enemy");
        Assert.Equal("1", Text("lives"));
        Assert.NotEqual(100, Find("ball").transform.position.x);
        Assert.Equal(1, Time.timeScale);
        Run("contact ball bottom");
        // A time scale of 0 means the game ended without leaving the Game scene.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }
}
