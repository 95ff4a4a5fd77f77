/*
 * Drives the game through Session's helpers: ToMenu and ToGame bring up a scene, Run plays
 * commands such as clicks, keys, touches, contacts and waits, and its output holds the lines the
 * host prints. The checks read PlayerPrefs, scene names, texts, active objects, positions and the
 * ball's Rigidbody2D. With the stub engine each frame lasts 0.02 s, destroyed objects go at the
 * end of a frame and a scene change waits for the frame's end, so checks that follow a timer or a
 * removal come after a wait. Setting PlayerPrefs before a click is how a test picks the saved
 * state the scripts read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// One test for each thing that the game does.
public class JobTests : Session
{
    [Fact]
    public void FirstRunStoresTheDefaultsOnceAndALaterStartKeepsWhatWasSaved()
    {
        ToMenu();
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
        // The three stored power-ups start at 5 each, which the shop and stored power-up tests
        // count from.
        foreach (var power in new[] { "Shield", "Magnet", "Boost" }) Assert.Equal(5, PlayerPrefs.GetInt("remaining" + power + "PowerUp"));
        Assert.Equal(0, PlayerPrefs.GetInt("highestPoints"));
        Assert.Equal("On", PlayerPrefs.GetString("Sounds"));
        // The Music switch is turned off, and the second ToMenu shows that the saved Off setting
        // survives a fresh start instead of being overwritten by the defaults.
        Run("click musicMenu");
        ToMenu();
        Assert.Equal("Off", PlayerPrefs.GetString("Music"));
    }

    [Fact]
    public void SplashAsksForTheSignInAfterAWhileAndThenLoadsTheMenu()
    {
        Start();
        // The sign-in request falls between 0.36 s and 0.46 s; the menu then loads between 3.96 s
        // and 4.06 s after the start.
        Assert.DoesNotContain("play games: login", Run("wait 0.36"));
        Assert.Contains("play games: login", Run("wait 0.1"));
        Run("wait 3.5");
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        Run("wait 0.1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PlayLoadsTheGameAtTheSavedLevel()
    {
        ToGame(7);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal("Level 7", Text("level"));
        // The level prefab is instantiated under levelsSpawnPos, so the stub names the copy
        // level7(Clone).
        Assert.True(Active("levelsSpawnPos/level7(Clone)"));
    }

    [Fact]
    public void MusicAndSoundSwitchesFlipTheirSettingAndMarkAndSilenceTheGame()
    {
        ToMenu();
        Assert.False(Active("musicMenu/off"));
        Run("click musicMenu", "click soundMenu");
        Assert.Equal("Off", PlayerPrefs.GetString("Music"));
        Assert.True(Active("soundMenu/off"));
        ToMenu();
        Assert.True(Active("musicMenu/off") && Active("soundMenu/off"));
        // With sounds off, neither the star nor the shield pickup may print any sound line.
        var game = Run("click play", "contact ball p1/star", "contact ball shieldPowerUp");
        Assert.DoesNotContain("sound:", game);
        // Escape in the game returns to the menu, where the sound switch is turned back on.
        Run("key Escape", "click soundMenu");
        Assert.Equal("On", PlayerPrefs.GetString("Sounds"));
        Assert.False(Active("soundMenu/off"));
    }

    [Fact]
    public void InfoOpensTheCreditsAndBackClosesThem()
    {
        ToMenu();
        Run("click info");
        Assert.True(Active("creditsScene"));
        Run("click backCredits");
        Assert.False(Active("creditsScene"));
    }

    [Fact]
    public void LevelSelectPagesShowLocksAndStarsAndStartTheLevelPicked()
    {
        ToMenu();
        // Level 1 finished with two stars: level 2 should unlock without stars while level 3 stays
        // locked.
        PlayerPrefs.SetString("1-LevelCompleted", "true");
        PlayerPrefs.SetInt("Level-1-Stars", 2);
        Run("click levelsMenu");
        Assert.True(Active("levelsPage1") && Active("level1/stars/2stars"));
        Assert.False(Active("level1/stars/3stars") || Active("level2/lock") || Active("level2/stars/1stars"));
        Assert.True(Active("level3/lock"));
        // A locked level must not start a game, so the scene is still Menu after the frame ends.
        Run("click level3/bg1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // Walks right through pages 2 to 4 and back to 1; after each arrow only the expected page
        // is active.
        foreach (var (arrow, page) in new[] { ("rightArrowLevels", 2), ("rightArrowLevels2", 3), ("rightArrowLevels3", 4),
            ("leftArrowLevels3", 3), ("leftArrowLevels2", 2), ("leftArrowLevels", 1) })
        {
            Run("click " + arrow);
            for (int p = 1; p <= 4; p++) Assert.Equal(p == page, Active("levelsPage" + p));
        }
        Run("click backLevels");
        Assert.False(Active("levelsBg"));
        // Level 2 is open now, so picking it starts the game at that level.
        Run("click levelsMenu", "click level2/bg1");
        Assert.Equal("Level 2", Text("level"));
    }

    [Fact]
    public void ShopSwitchesPagesAndBuysAPackOrShowsTheNoticeForAWhile()
    {
        ToMenu();
        // 12000 points pay for the 10000 pack once, leaving 2000, and then fall short of the 5000
        // pack.
        PlayerPrefs.SetInt("totalPoints", 12000);
        Run("click inappMenu");
        Assert.Equal("12000", Text("shopScreen/points"));
        Run("click magnetBtnInapp");
        Assert.True(Active("magnetPage") && !Active("shieldPage"));
        // The highlight moves to the x of the tab that was clicked.
        Assert.Equal(Find("magnetBtnInapp").transform.position.x, Find("highlight").transform.position.x);
        Run("click magnetBg10000");
        Assert.Equal(2000, PlayerPrefs.GetInt("totalPoints"));
        // The 10000 pack adds ten magnets to the default 5, giving 15.
        Assert.Equal(15, PlayerPrefs.GetInt("remainingMagnetPowerUp"));
        Assert.Equal("2000", Text("shopScreen/points"));
        Assert.True(Active("magnetBg10000/clickfx"));
        // The notice is still up at 1.1 s and gone by 1.3 s, and the failed purchase leaves the
        // points at 2000.
        Run("click magnetBg5000", "wait 1.1");
        Assert.True(Active("notifBg"));
        Assert.Equal(2000, PlayerPrefs.GetInt("totalPoints"));
        Run("wait 0.2");
        Assert.False(Active("notifBg"));
        Run("click backInapp");
        Assert.False(Active("shopScreen"));
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        ToMenu();
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=", Run("click rateUs"));
    }

    [Fact]
    public void LeaderboardAndSignInReachPlayGamesAndOnAndroidTheSignInHidesWhenConnected()
    {
        ToMenu();
        Assert.Contains("play games: showLeaderboards", Run("click leaderboard"));
        Assert.Contains("play games: login", Run("click googlePlaySignIn"));
        ToMenu(RuntimePlatform.Android);
        Assert.False(Active("googlePlaySignIn"));
    }

    [Fact]
    public void ShareSavesAScreenshotAndOnAndroidSendsItWithTheLink()
    {
        ToMenu(RuntimePlatform.Android);
        var sent = Run("click shareMenu");
        var png = Directory.GetFiles(data, "*.png").Single();
        // A saved screenshot must start with the PNG signature bytes.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png)[..4]);
        Assert.Contains("android: startActivity", sent);
        Assert.Contains("EXTRA_TEXT, Check out this game", sent);
        // The shared message carries the path of the saved screenshot file.
        Assert.Contains(png, sent);
    }

    [Fact]
    public void BackKeyInTheMenuClosesLevelsThenCreditsThenShopThenOpensTheExitPopup()
    {
        ToMenu();
        // All three panels are opened, and each Escape must close them in the order levels,
        // credits, shop, before Escape opens the exit popup.
        Run("click levelsMenu", "click info", "click inappMenu");
        foreach (var popup in new[] { "levelsBg", "creditsScene", "shopScreen" })
        {
            Run("key Escape");
            Assert.False(Active(popup));
        }
        Assert.False(Active("exitPopup"));
        Run("key Escape");
        Assert.True(Active("exitPopup"));
        Run("click backExit");
        Assert.False(Active("exitPopup"));
        Run("key Escape");
        // With the exit popup open again, the exit click is expected to make Program.Run report
        // false.
        Assert.False(Program.Run("click exitGame"));
    }

    [Fact]
    public void LevelStartPlacesTheLayoutAndBallAndShowsTheLevelWithItsAdsAndMusic()
    {
        ToMenu();
        var start = Run("click play");
        var ball = Find("ball").transform.position;
        // The ball starts 2.5 to the left of one platform group and 4 above it.
        Assert.Contains(GameObject.FindGameObjectsWithTag("platformParent"), p => p.transform.position.x - 2.5f == ball.x && p.transform.position.y + 4 == ball.y);
        Assert.Equal(("Level 1", "2", "0"), (Text("level"), Text("lives"), Text("points")));
        Assert.Equal("bg1", Find("background1").GetComponent<tk2dSprite>().spriteName);
        Assert.True(Active("rightWall1") && !Active("rightWall2"));
        var slider = Find("slider").GetComponent<Animation>();
        Assert.True(slider.isPlaying);
        // The slider animation runs at 1/25 of its normal speed.
        Assert.Equal(1 / 25f, slider["slider"].speed);
        Assert.Contains("admob: loadInterstitial", start);
        Assert.Contains("sound: bgMusic", start);
        // The banner appears between 1.9 s and 2.0 s after the level starts.
        Assert.DoesNotContain("showBannerRelative", Run("wait 1.9"));
        Assert.Contains("admob: showBannerRelative Banner at BOTTOM_CENTER", Run("wait 0.1"));
        // Level 31 uses the second background and right wall instead of the first.
        PlayerPrefs.SetInt("currentLevel", 31);
        Run("click reload");
        Assert.Equal("bg2", Find("background2").GetComponent<tk2dSprite>().spriteName);
        Assert.True(Active("rightWall2") && !Active("rightWall1"));
    }

    [Fact]
    public void TimerCountsUpInWholeSeconds()
    {
        ToGame();
        Run("wait 1.5");
        // After 1.5 s the timer reads 2 and one second later 3, so it shows whole seconds.
        Assert.Equal("2", Text("timer"));
        Run("wait 1");
        Assert.Equal("3", Text("timer"));
    }

    [Fact]
    public void TouchButtonsAndEditorKeysMoveTheBallAndJumpOnlyWhenGrounded()
    {
        ToGame();
        Run("touch left 0.1");
        // Left and right give a horizontal speed of 8, and a grounded jump sets vertical speed 25.
        Assert.Equal(-8, Ball.velocity.x);
        Run("touch right 0.1");
        Assert.Equal(8, Ball.velocity.x);
        Run("touch up 0.1");
        Assert.Equal(25, Ball.velocity.y);
        // With the velocity cleared the ball counts as airborne, so neither the touch nor the W
        // key may jump until a platform contact grounds it again.
        Ball.velocity = Vector2.zero;
        Run("touch up 0.1", "key W");
        Assert.Equal(0, Ball.velocity.y);
        Run("contact ball p1/platform", "key W");
        Assert.Equal(25, Ball.velocity.y);
        // A held key in Input.keys stands for the editor's arrow control.
        Input.keys.Add(KeyCode.LeftArrow);
        Run("wait 0.1");
        Assert.Equal(-8, Ball.velocity.x);
    }

    [Fact]
    public void AStarScoresOnceAndTurnsItsPlatformGreen()
    {
        ToGame();
        // Both stars are touched, yet only one hundred points and one star are counted.
        var took = Run("contact ball p1/star", "contact ball p2/star");
        Assert.Equal(("100", "1"), (Text("points"), Text("stars")));
        Assert.Equal(100, PlayerPrefs.GetInt("totalPoints"));
        Assert.Equal(Color.green, Find("p1/platform").GetComponent<tk2dSprite>().color);
        Assert.True(Active("hitFx(Clone)") && Active("scoreFx(Clone)"));
        Assert.Contains("sound: pointsSound", took);
        // The collected star is gone only after a short wait, because destruction happens at a
        // frame's end.
        Run("wait 0.3");
        Assert.False(Active("p1/star"));
        Assert.True(Active("p2/star"));
        // With the multiplier set, the next star adds 200, taking the points from 100 to 300.
        Scoring._instance.pointsMultiplier = true;
        Run("contact ball p2/star");
        Assert.Equal("300", Text("points"));
    }

    [Fact]
    public void PowerUpPickupsLastSevenSeconds()
    {
        ToGame();
        // Touching the magnet field with a star collects it and pulls the star toward the ball.
        Run("contact ball magnetPowerUp", "contact magnetField p2/star");
        Assert.False(Active("magnetPowerUp"));
        Assert.Equal("1", Text("stars"));
        var distance = (Vector2)Find("p2/star").transform.position - (Vector2)Find("ball").transform.position;
        Run("wait 0.1");
        Assert.True(((Vector2)Find("p2/star").transform.position - (Vector2)Find("ball").transform.position).magnitude < distance.magnitude);
        Run("wait 7");
        Assert.False(Active("ball/magnetField"));

        // During a boost, the fall to the bottom costs no life and the ball keeps a speed of 10 on
        // both axes with gravity off.
        Run("contact ball boostPowerUp", "touch left 0.1", "contact ball bottom");
        Assert.Equal((10f, 10f, 0f), (Mathf.Abs(Ball.velocity.x), Mathf.Abs(Ball.velocity.y), Ball.gravityScale));
        Assert.Equal("2", Text("lives"));
        Run("wait 7");
        // After seven seconds the boost ends: velocity zero and gravity scale 5.
        Assert.Equal((Vector2.zero, 5f), (Ball.velocity, Ball.gravityScale));

        // Bounce raises the jump to 35 and the shield blocks the enemy, so lives stay at 2.
        Run("contact ball bouncePowerUp", "contact ball shieldPowerUp", "contact ball enemy");
        Assert.Equal(35, Player._instance.jump);
        Assert.Equal("2", Text("lives"));
        // After seven seconds both end: the jump is back to 25 and the enemy now takes a life, 2
        // to 1.
        Run("wait 7", "contact ball enemy");
        Assert.Equal(25, Player._instance.jump);
        Assert.False(Active("ball/shield"));
        Assert.Equal("1", Text("lives"));
        // A life pickup gives 1 to 2 and a bouncy platform launches the ball at 35.
        Run("contact ball lifePowerUp", "contact ball bouncyPlatform");
        Assert.Equal("2", Text("lives"));
        Assert.Equal(35, Ball.velocity.y);
    }

    [Fact]
    public void StoredPowerUpsUseOneFromTheSavedCountAndNoneLeftDoesNothing()
    {
        ToMenu();
        // With no boosts saved, the boost count is blank, its plus mark hidden and its button does
        // nothing.
        PlayerPrefs.SetInt("remainingBoostPowerUp", 0);
        Run("click play");
        Assert.Equal("", Text("boost_R/count"));
        Assert.False(Active("boost_R/plus"));
        var used = Run("click magnet_R");
        // Using a magnet takes one from the saved 5, both on screen and in PlayerPrefs.
        Assert.Equal("4", Text("magnet_R/count"));
        Assert.Equal(4, PlayerPrefs.GetInt("remainingMagnetPowerUp"));
        Assert.True(Active("ball/magnetField") && Active("magnet_R/clickfx"));
        Assert.Contains("analytics: logEvent PowerUpUsed magnet, Level1", used);
        Assert.DoesNotContain("PowerUpUsed", Run("click boost_R"));
        Assert.False(Player._instance.boostPower);
    }

    [Fact]
    public void TheBottomCostsALifeAndWithOneLeftTheGameIsOver()
    {
        ToGame();
        // Falling to the bottom costs a life (2 to 1) and leaves the ball at scale 1.4.
        Assert.Contains("vibrate", Run("contact ball bottom"));
        Assert.Equal("1", Text("lives"));
        Assert.Equal(1.4f, Find("ball").transform.localScale.x);
        var camera = Find("mainCamera").transform.position;
        // With one life left the enemy ends the game and stops time; the camera shakes away from
        // its place.
        Assert.Contains("vibrate", Run("contact ball enemy"));
        Assert.Equal(0, Time.timeScale);
        Assert.NotEqual(camera, Find("mainCamera").transform.position);
        var timer = Text("timer");
        // Scaled time stands still at time scale 0, yet the camera is back after 0.3 s, while the
        // timer text stays the same.
        Run("wait 0.3");
        Assert.Equal(camera, Find("mainCamera").transform.position);
        Assert.Equal(timer, Text("timer"));
    }

    [Fact]
    public void CompletingALevelRatesSavesLogsAndSubmitsTheScore()
    {
        ToMenu();
        PlayerPrefs.SetInt("totalPoints", 700);
        // Starting from 700 saved points, the final score of 1200 equals that plus five stars at
        // 100 each.
        Run("click play", "wait 3");
        Collect(4);
        var done = Run("contact ball p5/star");
        Assert.True(Active("levelCompletedPopup/threeStars") && Active("levelCompletedButtons1") && !Active("levelCompletedButtons2"));
        Assert.Equal(("Level 1", "Time: 5 sec", "Score: 1200"), (Text("levelText"), Text("timeText"), Text("scoreText")));
        Assert.Equal((3, 5, "true"), (PlayerPrefs.GetInt("Level-1-Stars"), PlayerPrefs.GetInt("Level-1-Time"), PlayerPrefs.GetString("1-LevelCompleted")));
        Assert.Equal(1200, PlayerPrefs.GetInt("highestPoints"));
        Assert.Contains("analytics: logEvent Level Complete 1, Time 5", done);
        Assert.Contains("play games: submitLeaderboardScore YOUR_LEADERBOARD_ID 1200", done);
        Assert.Contains("admob: showInterstitial", done);
        // At level 50 the completed popup shows the second row of buttons instead of the first.
        PlayerPrefs.SetInt("currentLevel", 50);
        Run("click reload");
        Collect(8);
        Assert.True(Active("levelCompletedButtons2") && !Active("levelCompletedButtons1"));
    }

    [Fact]
    public void GameButtonsPauseResumeReloadMoveOnAndLeave()
    {
        ToGame();
        Run("click pauseButton");
        Assert.True(Active("pausePopup") && Time.timeScale == 0);
        Run("click resumeButton");
        Assert.True(!Active("pausePopup") && Time.timeScale == 1);
        var manager = LevelsManager._instance;
        Run("click pauseButton", "click restartButton");
        // Restart loads the scene again, so a new LevelsManager instance replaces the old one and
        // time runs again.
        Assert.NotSame(manager, LevelsManager._instance);
        Assert.Equal(1, Time.timeScale);
        Collect(5);
        Run("click nextLevel");
        Assert.Equal("Level 2", Text("level"));
        Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
        Collect(5);
        Run("click levels");
        // Finishing level 2's predecessor unlocks level 2 in the level select.
        Assert.True(Active("levelsBg") && !Active("level2/lock"));
        Run("click play", "click pauseButton", "click homeButton");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.False(Active("levelsBg"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BackKeyInTheGameClosesThePauseElseGoesToTheMenu()
    {
        ToGame();
        Run("click pauseButton", "key Escape");
        Assert.False(Active("pausePopup"));
        Assert.Equal(1, Time.timeScale);
        Run("key Escape");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EnemiesAppearAbovePlatformsAndGetPushedAndThingsMoveAndTurn()
    {
        ToGame();
        var enemy = Find("enemy");
        // The enemy appears 4 above one of the platform groups.
        Assert.Contains(GameObject.FindGameObjectsWithTag("platformParent"), p => p.transform.position.y + 4 == enemy.transform.position.y);
        float x = enemy.transform.position.x, platform = Find("p17").transform.position.x;
        var rotation = Find("spinner").transform.rotation;
        // At 2.9 s the enemy has moved but is at rest; by 3.1 s it has been pushed at 6 on each
        // axis with gravity off.
        Run("wait 2.9");
        Assert.Equal(Vector2.zero, enemy.GetComponent<Rigidbody2D>().velocity);
        Assert.NotEqual(x, enemy.transform.position.x);
        Assert.NotEqual(platform, Find("p17").transform.position.x);
        Assert.NotEqual(rotation, Find("spinner").transform.rotation);
        Run("wait 0.2");
        var push = enemy.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal((6f, 6f), (Mathf.Abs(push.x), Mathf.Abs(push.y)));
        Assert.Equal(0, enemy.GetComponent<Rigidbody2D>().gravityScale);
        // Starting from the right sends the moving platform toward x 39 to 41 within a second.
        Find("p17").GetComponent<pingpong>().fromRight = true;
        // A pingpong added to a new bare object still moves it vertically.
        var floating = new GameObject("floating").AddComponent<pingpong>().transform;
        Run("wait 1");
        Assert.InRange(Find("p17").transform.position.x, 39, 41);
        Assert.NotEqual(0, floating.position.y);
    }

    [Fact]
    public void CamerasFollowTheBallWithinTheirLimits()
    {
        ToGame();
        Run("wait 1");
        // At level 1 the main camera stays at its start, (0, 0, -10).
        Assert.Equal(new Vector3(0, 0, -10), Find("mainCamera").transform.position);
        PlayerPrefs.SetInt("currentLevel", 31);
        Run("click reload", "wait 1");
        var ball = Find("ball").transform.position;
        var main = Find("mainCamera").transform.position;
        Assert.InRange(main.z, -20.1f, -20f);
        // At level 31 the main camera moves back to about -20 and follows the ball part of the
        // way, kept within x -30 to 30.
        Assert.True(Mathf.Abs(main.x - ball.x) < Mathf.Abs(ball.x) && main.x >= -30 && main.x <= 30);
        var follow = Find("followCamera").transform.position;
        // The follow camera takes the ball's position clamped to x -30 to 30 and y -10 to 10.
        Assert.Equal((Mathf.Clamp(ball.x, -30, 30), Mathf.Clamp(ball.y, -10, 10)), (follow.x, follow.y));
        var control = Find("controlCamera").transform.position;
        // The control camera's x stays at or above -50 plus 5 times 1280/720, about -41.1.
        Assert.True(Mathf.Abs(control.x - ball.x) < Mathf.Abs(ball.x) && control.x >= -50 + 5 * 1280f / 720);
    }

    [Fact]
    public void EffectsGoAfterTheirTimeAndClickEffectsShowAgain()
    {
        ToGame();
        Run("contact ball p1/star", "wait 0.5");
        // The hit effect is gone within 0.5 s and the score effect within 1 s.
        Assert.True(!Active("hitFx(Clone)") && Active("scoreFx(Clone)"));
        Run("wait 0.5");
        Assert.False(Active("scoreFx(Clone)"));
        Run("click shield_R", "wait 0.5");
        Assert.False(Active("shield_R/clickfx"));
        // A click effect hidden after its time shows again on the next click.
        Run("click shield_R");
        Assert.True(Active("shield_R/clickfx"));
    }

    [Fact]
    public void PublicCallsShowTheAchievementsAndTurnAPlatformGreen()
    {
        ToGame();
        // Messages sent by name reach public methods, as SendMessage calls each script's method.
        Assert.Contains("play games: showAchievements", Run("send googleServices showAchievement"));
        Run("send p3 changePlatformColor");
        Assert.Equal(Color.green, Find("p3/platform").GetComponent<tk2dSprite>().color);
    }
}
