// The three scenes, as the engine's scene files would make them: the objects, components, names, tags,
// children and field wiring that the scripts read, and no art. Clickable objects stand apart; a lock
// stands in front of the level it covers.
using UnityEngine;

static class Scenes
{
    /// <summary>
    /// Every Button call in all three scenes shares this field, and it is never reset. Each call
    /// moves the new button 2 units right of the last one, so the first sits at x 2 and the next at
    /// 4. With BoxCollider's default size of 1, neighbouring boxes leave a gap of 1, and a pick at
    /// a button's position finds only that button unless something lower in z covers it.
    /// </summary>
    static float nextX;

    /// <summary>
    /// The local position is zeroed after parenting, so a child starts at its parent's place. A
    /// null tag leaves the default tag, and the active state is set last.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.SetActive(active);
        return go;
    }

    // Picked by the pointer or a finger: a 3D box collider at a place of its own.
    static GameObject Button(string name, GameObject parent = null)
    {
        var go = New(name, parent);
        // This sets the world position, so a button under a popup or page still gets its own x
        // rather than its parent's.
        go.transform.position = new Vector3(nextX += 2, 0, 0);
        go.AddComponent<BoxCollider>();
        return go;
    }

    static tk2dTextMesh Text(string name, GameObject parent = null) => New(name, parent).AddComponent<tk2dTextMesh>();

    static AudioSource Sound(string name, GameObject parent = null) => New(name, parent).AddComponent<AudioSource>();

    /// <summary>
    /// A camera tagged MainCamera is what Camera.main returns. The untagged cameras are reached
    /// only through the fields they are wired to.
    /// </summary>
    static Camera Camera(string name, string tag = null)
    {
        var camera = New(name, null, tag).AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    // A click effect, hidden until its button shows it.
    static void ClickFx(GameObject button) => New("clickfx", button, "clickfx", false).AddComponent<destroyAfterSeconds>();

    public static void Splash()
    {
        // One object carries all four scripts, and the camera is tagged so that Camera.main finds
        // it.
        Camera("mainCamera", "MainCamera");
        var splash = New("splash");
        splash.AddComponent<navigations>();
        splash.AddComponent<SplashScreen>();
        splash.AddComponent<GoogleServices>();
        splash.AddComponent<oneTimeSave>();
    }

    public static void Menu()
    {
        var nav = New("navigations").AddComponent<navigations>();
        nav.cameraObj = Camera("mainCamera", "MainCamera");
        nav.clickSound = Sound("clickSound");
        New("googleServices").AddComponent<GoogleServices>();
        var share = New("share");
        share.AddComponent<Share>();
        // The share object's GUITexture starts disabled.
        share.AddComponent<GUITexture>().enabled = false;
        foreach (var name in new[] { "play", "rateUs", "info", "levelsMenu", "inappMenu", "leaderboard", "shareMenu" }) Button(name);
        // Each off marker is a child of its toggle button, so it sits at the button's position but
        // has no collider; the button is what gets clicked.
        nav.musicOffObj = New("off", Button("musicMenu"));
        nav.soundOffObj = New("off", Button("soundMenu"));
        nav.googlePlayButton = Button("googlePlaySignIn");

        // The popups start inactive. Picking skips inactive objects, so their back and exit
        // buttons cannot be picked until the popup is shown.
        nav.creditsScene = New("creditsScene", null, null, false);
        Button("backCredits", nav.creditsScene);
        nav.exitPopup = New("exitPopup", null, null, false);
        Button("backExit", nav.exitPopup);
        Button("exitGame", nav.exitPopup);

        nav.levelsBg = New("levelsBg", null, null, false);
        Button("backLevels", nav.levelsBg);
        nav.levelScreens = new GameObject[4];
        // Of the four pages, only the first starts active.
        for (int p = 0; p < 4; p++) nav.levelScreens[p] = New("levelsPage" + (p + 1), nav.levelsBg, null, p == 0);
        // Page 1 has only a right arrow, pages 2 and 3 have both, and page 4 has only a left one.
        Button("rightArrowLevels", nav.levelScreens[0]);
        Button("leftArrowLevels", nav.levelScreens[1]);
        Button("rightArrowLevels2", nav.levelScreens[1]);
        Button("leftArrowLevels2", nav.levelScreens[2]);
        Button("rightArrowLevels3", nav.levelScreens[2]);
        Button("leftArrowLevels3", nav.levelScreens[3]);
        // Every level has stars, but level 1 has no lock, so lock n-2 belongs to level n: locks[0]
        // is level 2's.
        nav.starsParent = new GameObject[50];
        nav.locks = new GameObject[49];
        for (int n = 1; n <= 50; n++)
        {
            // Levels go thirteen to a page by integer division. Levels 1 to 13 go on page 1, level
            // 14 gives 13/13 = 1 and starts page 2, and page 4 holds levels 40 to 50.
            var level = New("level" + n, nav.levelScreens[(n - 1) / 13]);
            var bg = Button("bg1", level);
            nav.starsParent[n - 1] = New("stars", level);
            // The stars holder gets the children 1stars, 2stars and 3stars, all hidden.
            for (int s = 1; s <= 3; s++) New(s + "stars", nav.starsParent[n - 1], null, false);
            if (n == 1) continue;
            var padlock = nav.locks[n - 2] = New("lock", level);
            // The lock moves onto its level's bg button, one unit lower in z. Picking takes the
            // lowest z first, so while the lock is active a click there picks the lock and not the
            // level.
            padlock.transform.position = bg.transform.position + new Vector3(0, 0, -1);
            padlock.AddComponent<BoxCollider>();
        }

        nav.shopScreen = New("shopScreen", null, null, false);
        var store = nav.shopScreen.AddComponent<shop>();
        Button("backInapp", nav.shopScreen);
        store.highlight = New("highlight", nav.shopScreen);
        store.starsPointsText = Text("points", nav.shopScreen);
        store.notifBg = New("notifBg", nav.shopScreen, null, false);
        var powers = new[] { "shield", "magnet", "boost" };
        store.inappScreens = new GameObject[3];
        // Each power has a tab button on the shop screen and a page of four packs, and only the
        // shield page starts active.
        for (int i = 0; i < 3; i++)
        {
            Button(powers[i] + "BtnInapp", nav.shopScreen);
            store.inappScreens[i] = New(powers[i] + "Page", nav.shopScreen, null, i == 0);
            for (int tier = 1; tier <= 4; tier++)
            {
                // Pack buttons are named by power and by tier times 5000, from shieldBg5000 to
                // shieldBg20000. Each has a label and a hidden click effect under it.
                var pack = Button(powers[i] + "Bg" + tier * 5000, store.inappScreens[i]);
                New("label", pack);
                ClickFx(pack);
            }
        }

        // The back-button handler gets the menu's four popups.
        var back = New("backButton").AddComponent<backButtonFunctionality>();
        back.exitPopup = nav.exitPopup;
        back.levelsPopup = nav.levelsBg;
        back.creditsPopup = nav.creditsScene;
        back.inappPopup = nav.shopScreen;
    }

    public static void Game()
    {
        // Before LevelsManager, whose Start asks for an interstitial.
        New("googleServices").AddComponent<GoogleServices>();
        var ui = Camera("uiCamera");
        // The sound sources hang under this object, which is tagged soundsParent.
        var sounds = New("sounds", null, "soundsParent");
        var hitFx = New("hitFx");
        hitFx.AddComponent<destroyAfterSeconds>();
        Host.Prefab(hitFx);
        var scoreFx = New("scoreFx", null, "scoreFxText");
        scoreFx.AddComponent<destroyAfterSeconds>();
        Host.Prefab(scoreFx);

        var ball = New("ball", null, "player");
        var player = ball.AddComponent<Player>();
        ball.AddComponent<Rigidbody2D>().gravityScale = 5;
        ball.AddComponent<CircleCollider2D>();
        // The magnet field and the shield are hidden children of the ball, and the field is a
        // trigger circle.
        New("magnetField", ball, "magnetPowerField", false).AddComponent<CircleCollider2D>().isTrigger = true;
        New("shield", ball, null, false);
        player.Force = 500;
        player.speed = 8;
        player.jump = 25;
        // Material 0 is named ball and material 1 is named boost.
        player.ballMat = new[] { new PhysicsMaterial2D("ball"), new PhysicsMaterial2D("boost") };
        player.hitFxObj = hitFx;
        player.scoreFxObj = scoreFx;
        player.uiCamera = ui;
        player.pointsSound = Sound("pointsSound", sounds);
        player.powerUpSound = Sound("powerUpSound", sounds);
        player.lifeText = Text("lives");
        player._score = New("scoring").AddComponent<Scoring>();
        player._score.pointsText = Text("points");

        var levels = New("levelsManager").AddComponent<LevelsManager>();
        levels.PlayerObj = ball;
        levels.levelsSpawnPos = New("levelsSpawnPos").transform;
        levels.currentLevelText = Text("level");
        levels.stars = Text("stars");
        levels.timerText = Text("timer");
        levels.sliderAnimation = New("slider").AddComponent<Animation>();
        // The slider has one clip, also called slider, one second long.
        levels.sliderAnimation.AddClip("slider", 1);
        levels.bg = new[] { New("background1").AddComponent<tk2dSprite>(), New("background2").AddComponent<tk2dSprite>() };
        levels.rightWall = new[] { New("rightWall1"), New("rightWall2") };
        // The completion popup starts hidden, as do its one, two and three star objects. Its two
        // button rows are active children, so they become pickable along with it.
        var popup = levels.levelCompletedPopup = New("levelCompletedPopup", null, null, false);
        levels.levelText = Text("levelText", popup);
        levels.timeText = Text("timeText", popup);
        levels.scoreText = Text("scoreText", popup);
        levels.OneStarObj = New("oneStar", popup, null, false);
        levels.TwoStarObj = New("twoStars", popup, null, false);
        levels.ThreeStarObj = New("threeStars", popup, null, false);
        levels.levelCompletedButtons1 = New("levelCompletedButtons1", popup);
        foreach (var name in new[] { "nextLevel", "levels", "reload" }) Button(name, levels.levelCompletedButtons1);
        levels.levelCompletedButtons2 = New("levelCompletedButtons2", popup);
        foreach (var name in new[] { "levelsButton", "homeButton" }) Button(name, levels.levelCompletedButtons2);
        levels.levels = new GameObject[50];
        // Layout builds each of the 50 levels, and the hit effect is handed to their stars.
        for (int n = 1; n <= 50; n++) levels.levels[n - 1] = Layout(n, hitFx);

        var nav = New("navigations").AddComponent<navigations>();
        nav.cameraObj = ui;
        nav.clickSound = Sound("clickSound");
        nav.bgMusic = Sound("bgMusic");
        nav.levelCompletedPopup = popup;
        nav.pausePopup = New("pausePopup", null, null, false);
        foreach (var name in new[] { "resumeButton", "homeButton", "restartButton" }) Button(name, nav.pausePopup);
        // These play buttons sit at the root, outside any popup, so they can be picked from the
        // start.
        foreach (var name in new[] { "pauseButton", "reload", "left", "right", "up" }) Button(name);
        var back = New("backButton").AddComponent<backButtonFunctionality>();
        // This back-button handler gets the pause and completion popups.
        back.pauseScreen = nav.pausePopup;
        back.levelCompletedScreen = popup;

        var stored = New("powers").AddComponent<powers>();
        stored.cameraObj = ui;
        stored.remainingPowers = new tk2dTextMesh[3];
        var names = new[] { "shield_R", "magnet_R", "boost_R" };
        // Each stored power gets a button with a count text, a plus child and a hidden click
        // effect.
        for (int i = 0; i < 3; i++)
        {
            var button = Button(names[i]);
            stored.remainingPowers[i] = Text("count", button);
            New("plus", button);
            ClickFx(button);
        }
        // The object tagged bottom has a 2D box collider.
        New("bottom", null, "bottom").AddComponent<BoxCollider2D>();

        // The cameras come after LevelsManager, whose Start may move on to the next level.
        var main = Camera("mainCamera", "MainCamera").gameObject;
        // The main camera follows the ball within x -30 to 30 and y -10 to 10, and the follow
        // camera below uses the same limits.
        var smooth = main.AddComponent<SmoothCamera2D>();
        smooth.target = ball.transform;
        (smooth.leftLimit, smooth.rightLimit, smooth.lowerLimit, smooth.upperLimit) = (-30, 30, -10, 10);
        main.AddComponent<cameraShake>();
        var follow = Camera("followCamera").gameObject.AddComponent<cameraFollow>();
        follow.player = ball.transform;
        (follow.xMin, follow.xMax, follow.yMin, follow.yMax) = (-30, 30, -10, 10);
        var control = Camera("controlCamera").gameObject.AddComponent<cameraControl>();
        control.Player = ball.transform;
        control.Margin = new Vector2(1, 1);
        control.Smoothing = new Vector2(2, 2);
        control.Bounds = New("cameraBounds").AddComponent<BoxCollider2D>();
        // The bounds object is at the origin, so Bounds.min is (-50, -20) and Bounds.max is (50,
        // 20).
        control.Bounds.size = new Vector2(100, 40);
    }

    // One plain layout for every level: platforms each with its star (more than any level needs), one of
    // them moving, a second and a bouncy platform, one of each power-up, an enemy and a turning thing.
    static GameObject Layout(int n, GameObject hitFx)
    {
        // Every level root is placed at the world origin, so all 50 layouts occupy the same space.
        var level = New("level" + n);
        for (int i = 1; i <= 17; i++)
        {
            var parent = New("p" + i, level, "platformParent");
            // Platforms step 5 apart in x, from -40 for p1 to 40 for p17. Their height cycles by i
            // % 4: p1 is at y -3, p2 at 0, p3 at 3 and p4 at -6.
            parent.transform.position = new Vector3(i * 5 - 45, i % 4 * 3 - 6, 0);
            parent.AddComponent<platform>();
            // The parent holds the platform script, and this tagged child holds the sprite and the
            // solid collider. The star trigger sits one unit above the parent.
            var top = New("platform", parent, "platform");
            top.AddComponent<tk2dSprite>();
            top.AddComponent<BoxCollider2D>();
            var star = New("star", parent, "star");
            star.transform.position = parent.transform.position + new Vector3(0, 1, 0);
            star.AddComponent<CircleCollider2D>().isTrigger = true;
            star.AddComponent<stars>().hitFxObj = hitFx;
            // Each star has a hidden point child.
            New("point", star, null, false);
            // Only p17 gets pingpong.
            if (i == 17) parent.AddComponent<pingpong>();
        }
        // The second platform and the bouncy platform are named after their tags and sit at the
        // level's origin, as do the five power-up triggers below.
        foreach (var tag in new[] { "Platform2", "bouncyPlatform" }) New(tag, level, tag).AddComponent<BoxCollider2D>();
        foreach (var tag in new[] { "magnetPowerUp", "boostPowerUp", "bouncePowerUp", "shieldPowerUp", "lifePowerUp" })
            New(tag, level, tag).AddComponent<CircleCollider2D>().isTrigger = true;
        var enemy = New("enemy", level, "enemy");
        // The enemy carries a force of 300, pingpong, a body and a solid circle collider.
        enemy.AddComponent<Enemy>().Force = 300;
        enemy.AddComponent<pingpong>();
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<CircleCollider2D>();
        New("spinner", level).AddComponent<rotateContinuosly>().speed = 90;
        Host.Prefab(level);
        return level;
    }
}
