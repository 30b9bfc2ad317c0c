/*
 * Checks each job of the game against the engine host, then the rules those jobs rest on. Each
 * test builds objects with the Scene helpers or the Program builders, advances time with Frames,
 * and then reads active states, label texts, PlayerPrefs keys, time scale and printed output. All
 * of this is static engine state, which the GameTest constructor resets before every test. The
 * buttons field is the only per-instance state, and each scene callback set up by LoadButtons
 * overwrites it. Scripts are read only after Frames has run, and purchases are approved through
 * StandInStore just before the buy call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Scene;

// One test for each job of the game, then the rules those jobs rest on.
public class JobTests : GameTest
{
    /// <summary>
    /// Holds the SceneSwitching of the scene loaded most recently. After a Press it points at the
    /// new scene's buttons, so a test that needs the pressed instance must copy it to a local
    /// first.
    /// </summary>
    SceneSwitching buttons;

    // Every scene holds the buttons, with its own level number, as the game's scenes do.
    void LoadButtons(int scene)
    {
        // Scenes 0 to 14 all get the same builder. That covers the menu (0), levels 1 to 10, the
        // three screens at 11 to 13 and endless at 14, which are the numbers
        // ButtonsLoadTheirScenes expects.
        for (int i = 0; i <= 14; i++)
        {
            Host.Scenes[i] = () =>
            {
                buttons = Scene.Build<SceneSwitching>();
                // levelNumber is read at build time from the scene being loaded. For example,
                // LoadButtons(3) gives levelNumber 3, which NextLevel turns into scene 4.
                buttons.levelNumber = Application.loadedLevel;
            };
        }
        Application.LoadLevel(scene);
        // Two frames is the wait every test here uses after a load before reading the new scene's
        // objects.
        Frames(2);
    }

    // Presses a button; returns what was printed until the next scene has started.
    string Press(string button) => Output(() =>
    {
        // The button is found by its method name, so the string must match a public SceneSwitching
        // method exactly. On a mismatch GetMethod returns null and Invoke throws
        // NullReferenceException.
        typeof(SceneSwitching).GetMethod(button).Invoke(buttons, null);
        // Output wraps both the call and the two frames, so text printed while the next scene
        // starts is returned along with text printed by the press itself.
        Frames(2);
    });

    [Fact]
    public void MainMenuShowsSavedProgress()
    {
        // On a fresh save only level 1 is open. Levels 2 to 10 are hidden, no level shows its
        // complete mark, the premium offer shows and endless is locked.
        MenuButtons menu = Scene.Build<MenuButtons>();
        Frames(1);
        for (int n = 2; n <= 10; n++) Assert.False(Field(menu, "level" + n + "Button").activeSelf);
        for (int n = 1; n <= 10; n++) Assert.False(Field(menu, "level" + n + "Complete").activeSelf);
        Assert.True(menu.premiumButton.activeSelf);
        Assert.True(menu.endlessButtonLocked.activeSelf);
        Assert.False(menu.endlessButtonPremium.activeSelf);
        // With nothing saved, the menu itself writes "New Game"; GameQuality later reacts to that
        // key.
        Assert.True(PlayerPrefs.HasKey("New Game"));

        // Saving "Level n" while the menu is already running opens that button within one frame,
        // so the menu rereads PlayerPrefs after start. For example, after "Level 4" is saved,
        // level4Button shows, level4Locked hides and level5Button stays hidden, so a save opens
        // only its own level.
        for (int n = 2; n <= 10; n++)
        {
            PlayerPrefs.SetInt("Level " + n, n);
            Frames(1);
            Assert.True(Field(menu, "level" + n + "Button").activeSelf);
            Assert.False(Field(menu, "level" + n + "Locked").activeSelf);
            if (n < 10) Assert.False(Field(menu, "level" + (n + 1) + "Button").activeSelf);
        }

        // Ad Free swaps the endless button from locked to premium and hides the premium offer.
        BuyAdFree();
        Frames(1);
        Assert.True(menu.endlessButtonPremium.activeSelf);
        Assert.False(menu.endlessButtonLocked.activeSelf);
        Assert.False(menu.premiumButton.activeSelf);

        // With "Game Complete" saved, the master text shows and every level's button is replaced
        // by its complete mark.
        PlayerPrefs.SetInt("Game Complete", 11);
        Frames(1);
        Assert.True(menu.masterText.activeSelf);
        for (int n = 1; n <= 10; n++)
        {
            Assert.True(Field(menu, "level" + n + "Complete").activeSelf);
            Assert.False(Field(menu, "level" + n + "Button").activeSelf);
        }
    }

    [Fact]
    public void MenuOfAStartedGameSavesNoNewGame()
    {
        // Any saved level means play has begun, so the menu must not write "New Game". If it did,
        // GameQuality would force high quality on every launch.
        PlayerPrefs.SetInt("Level 2", 2);
        Scene.Build<MenuButtons>();
        Frames(1);
        Assert.False(PlayerPrefs.HasKey("New Game"));
    }

    [Fact]
    public void ButtonsLoadTheirScenes()
    {
        // Scene 0 shows noAdsButton because nothing has been bought in this run.
        LoadButtons(0);
        Assert.True(buttons.noAdsButton.activeSelf);
        Press("HowToPlay");
        Assert.Equal(11, Application.loadedLevel);
        Press("Credits");
        Assert.Equal(12, Application.loadedLevel);
        Press("Options");
        Assert.Equal(13, Application.loadedLevel);
        Press("Menu");
        Assert.Equal(0, Application.loadedLevel);
        for (int n = 1; n <= 10; n++)
        {
            // The pressed instance is kept because Press replaces buttons. Its loading text and
            // start audio are then read from the scene that was left. Levels 4 and 6 leave the
            // text empty; every other level shows "Loading...".
            SceneSwitching pressed = buttons;
            Press("Level" + n);
            Assert.Equal(n, Application.loadedLevel);
            Assert.Equal(n == 4 || n == 6 ? "" : "Loading...", pressed.loadingText.text);
            Assert.True(pressed.levelStartAudio.isPlaying);
        }
        Press("Endless");
        Assert.Equal(14, Application.loadedLevel);

        // Starting from scene 3, NextLevel loads 4. Retry then reloads 4, and the instance that
        // was pressed compares equal to null, which is the engine's overloaded == for a destroyed
        // object.
        LoadButtons(3);
        Press("NextLevel");
        Assert.Equal(4, Application.loadedLevel);
        SceneSwitching before = buttons;
        Press("Retry");
        Assert.Equal(4, Application.loadedLevel);
        Assert.True(before == null);

        // The window toggles are checked on the buttons built by the Retry reload.
        buttons.NoAdsWindow();
        Assert.True(buttons.noAdsWindow.activeSelf);
        Assert.False(buttons.mainWindow.activeSelf);
        buttons.MainWindow();
        Assert.False(buttons.noAdsWindow.activeSelf);
        Assert.True(buttons.mainWindow.activeSelf);
        buttons.LockedButton();
        Assert.True(buttons.lockedButtonAudio.isPlaying);
        buttons.AdsGone();
        Assert.False(PlayerPrefs.HasKey("New Game") || PlayerPrefs.HasKey("Level 2"));

        // Both Exit and ApplicationManager.Quit end play, seen as isPlaying turning false. The
        // flag is set back between the two calls so the second check proves Quit on its own.
        buttons.Exit();
        Assert.False(Application.isPlaying);
        Application.isPlaying = true;
        new GameObject("App").AddComponent<ApplicationManager>().Quit();
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void AdsShowFromLevelThreeUnlessAdFree()
    {
        LoadButtons(0);
        for (int n = 1; n <= 10; n++)
        {
            // Each press is matched by substring on its printed output. Levels 1 and 2 never print
            // an ad, levels 3 to 10 each do, and Endless never does.
            Assert.Equal(n >= 3, Press("Level" + n).Contains("an ad was shown"));
        }
        Assert.DoesNotContain("an ad was shown", Press("Endless"));

        BuyAdFree();
        Frames(1);
        // After the purchase the no-ads button hides within one frame, and no level press shows an
        // ad.
        Assert.False(buttons.noAdsButton.activeSelf);
        for (int n = 3; n <= 10; n++) Assert.DoesNotContain("an ad was shown", Press("Level" + n));
    }

    [Fact]
    public void GameOverShowsAnAdWhenTheDrawsMatch()
    {
        // Each of the 40 rounds builds a new level 3 with one key and touches an enemy, then
        // counts the rounds whose output reports an ad.
        int GameOversWithAds() => Enumerable.Range(0, 40)
            .Count(i => Output(() => Touch(Level(3, 1), "Enemy")).Contains("an ad was shown"));

        // With a fixed seed the draws repeat on every run. The range 1 to 39 asserts only that the
        // ad is sometimes shown and sometimes not.
        UnityEngine.Random.InitState(7);
        Assert.InRange(GameOversWithAds(), 1, 39);
        BuyAdFree();
        // Once Ad Free is saved, no round shows an ad, whatever the draws.
        Assert.Equal(0, GameOversWithAds());
    }

    [Fact]
    public void PauseAndTheInGameMenu()
    {
        // TimeScales sets time back to 1 on its first frame even when it was left at 0.
        TimeScales pause = Scene.Build<TimeScales>();
        Time.timeScale = 0;
        Frames(1);
        Assert.Equal(1, Time.timeScale);
        pause.Pause();
        Assert.Equal(0, Time.timeScale);
        Assert.False(pause.pauseButton.activeSelf);
        Assert.True(pause.resumeButton.activeSelf);
        // The panel is opened by hand so the check shows that Resume also closes it, not only that
        // it swaps the buttons back.
        pause.confirmationPanel.SetActive(true);
        pause.Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.True(pause.pauseButton.activeSelf);
        Assert.False(pause.resumeButton.activeSelf);
        Assert.False(pause.confirmationPanel.activeSelf);

        // SceneSwitching also restores time scale on start. During play, MenuFromGame opens the
        // confirmation panel and freezes time, and Continue undoes both.
        SceneSwitching menu = Scene.Build<SceneSwitching>();
        Time.timeScale = 0;
        Frames(1);
        Assert.Equal(1, Time.timeScale);
        menu.MenuFromGame();
        Assert.True(menu.confirmationPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        menu.Continue();
        Assert.False(menu.confirmationPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // Once either ending text is set, MenuFromGame skips the confirmation and leaves time
        // running. The text is cleared after each pass so the other ending is checked on its own.
        foreach (Text ending in new[] { menu.levelCompleteText, menu.gameOverText })
        {
            ending.text = ending == menu.gameOverText ? "Game Over!" : "Level Complete!";
            menu.MenuFromGame();
            Assert.False(menu.confirmationPanel.activeSelf);
            Assert.Equal(1, Time.timeScale);
            ending.text = "";
        }
    }

    [Fact]
    public void SteeringTheBall()
    {
        Program.BuildLevel1();
        Frames(1);
        Vector3 start = Program.ball.transform.position;
        // A touch at (200, 150) reads as 0.5 horizontal with the knob at x 25. So full deflection
        // is a knob offset of 50, which the clamp test confirms.
        Program.stick.OnPointerDown(new PointerEventData { position = new Vector2(200, 150) });
        Assert.Equal(0.5f, Program.stick.Horizontal(), 4);
        Assert.Equal(25f, Program.stick.transform.GetChild(0).GetComponent<Image>().rectTransform.anchoredPosition.x, 3);
        // After ten frames of this input the body moves at 1 on x and 0 on z. The camera tracks
        // the ball's x, while its y and z stay at 10 and -20.
        Frames(10);
        Rigidbody body = Program.ball.GetComponent<Rigidbody>();
        Assert.Equal(1f, body.velocity.x, 3);
        Assert.Equal(0f, body.velocity.z);
        Vector3 moved = Program.ball.transform.position;
        Assert.True(moved.x > start.x);
        Vector3 camera = Program.follow.transform.position;
        Assert.Equal(moved.x, camera.x, 3);
        Assert.Equal(10f, camera.y, 3);
        Assert.Equal(-20f, camera.z, 3);

        // TiltMovement is given a body and speed 100, then the acceleration changes between the
        // two frames. The y reading of 0.2 leaves z velocity at 0, and x ends at 0.008.
        TiltMovement tilt = new GameObject("Tilted").AddComponent<TiltMovement>();
        tilt.gameObject.AddComponent<Rigidbody>();
        tilt.speed = 100;
        Input.acceleration = new Vector3(0.1f, 0.2f, 0);
        Frames(1);
        Input.acceleration = new Vector3(0.3f, 0.2f, 0);
        Frames(1);
        Assert.Equal(0.008f, tilt.GetComponent<Rigidbody>().velocity.x, 4);
        Assert.Equal(0f, tilt.GetComponent<Rigidbody>().velocity.z);
    }

    [Fact]
    public void StickIsClampedAndReleasedToTheAxes()
    {
        Program.BuildLevel1();
        Frames(1);
        Joystick stick = Program.stick;
        RectTransform knob = stick.transform.GetChild(0).GetComponent<Image>().rectTransform;
        // A drag to 300 is past the range and clamps to 1, with the knob at 50.
        stick.OnDrag(new PointerEventData { position = new Vector2(300, 150) });
        Assert.Equal(1f, stick.Horizontal(), 4);
        Assert.Equal(50f, knob.anchoredPosition.x, 3);
        // The diagonal drag is scaled down to length 1, so each axis reads √0.5 ≈ 0.7071 rather
        // than 1. The direction is kept instead of each axis being clamped on its own.
        stick.OnDrag(new PointerEventData { position = new Vector2(350, 350) });
        Assert.Equal(Math.Sqrt(0.5), stick.Horizontal(), 4);
        Assert.Equal(Math.Sqrt(0.5), stick.Vertical(), 4);

        // Release recentres the knob and zeroes the stick. After that, Horizontal and Vertical
        // pass Input.axes through unchanged.
        stick.OnPointerUp(new PointerEventData());
        Assert.Equal(0f, knob.anchoredPosition.x);
        Assert.Equal(0f, stick.Horizontal());
        Input.axes["Horizontal"] = -0.3f;
        Input.axes["Vertical"] = 0.2f;
        Assert.Equal(-0.3f, stick.Horizontal());
        Assert.Equal(0.2f, stick.Vertical());
    }

    [Fact]
    public void PlayingALevel()
    {
        Program.BuildLevel1();
        Frames(1);
        Collisions level = Program.level;
        GameObject[] keys = GameObject.FindGameObjectsWithTag("CubeKey");
        // A w below 1 shows the keys have already turned during the first frame.
        Assert.True(keys[0].transform.rotation.w < 1);
        Assert.Equal("Pick Ups: 0/3", level.pickupsCountText.text);
        for (int i = 0; i < keys.Length; i++)
        {
            // Each pickup updates the "Pick Ups: i/3" label and destroys that key, seen as the key
            // comparing equal to null.
            Program.ball.SendMessage("OnTriggerEnter", keys[i].GetComponent<Collider>());
            Assert.Equal("Pick Ups: " + (i + 1) + "/3", level.pickupsCountText.text);
            Assert.True(keys[i] == null);
        }
        Assert.True(level.pickUpAudio.isPlaying);
        // After the last key, platform 1 is still there at 45 frames and gone by 55. So removal is
        // delayed into that window, and platform 2 stays.
        Frames(45);
        Assert.True(level.removablePlatform1.activeSelf);
        Frames(10);
        Assert.False(level.removablePlatform1.activeSelf);
        Assert.True(level.removablePlatform2.activeSelf);
        Assert.True(level.platformRemovalAudio.isPlaying);

        // An enemy deactivates the ball rather than destroying it. It also shows Game Over, the
        // menu and retry buttons, and plays the death sound.
        Program.ball.SendMessage("OnTriggerEnter", GameObject.FindGameObjectWithTag("Enemy").GetComponent<Collider>());
        Assert.False(Program.ball.activeSelf);
        Assert.Equal("Game Over!", level.gameOverText.text);
        Assert.True(level.menuButton.activeSelf);
        Assert.True(level.retryButton.activeSelf);
        Assert.True(level.deathAudio.isPlaying);

        // A platform deactivates its own object when a key's collider exits its trigger.
        HidePlatforms platform = new GameObject("Platform").AddComponent<HidePlatforms>();
        Frames(1);
        platform.gameObject.SendMessage("OnTriggerExit", keys[0].GetComponent<Collider>());
        Assert.False(platform.gameObject.activeSelf);
    }

    [Fact]
    public void FallingOffEndsTheLevel()
    {
        Collisions level = Level(2, 3);
        // A SafetyCollider ends the level the same way an enemy does.
        Touch(level, "SafetyCollider");
        Assert.False(level.Player.activeSelf);
        Assert.Equal("Game Over!", level.gameOverText.text);
        Assert.True(level.retryButton.activeSelf);
    }

    [Fact]
    public void PlatformsGoOnTheirOwnKeysFromLevelsSixAndNine()
    {
        // Level 6 has 4 keys, with halfKeys 2 and quarterKeys 1. After 1 key, both platforms 1 and
        // 3 remain. After 2 keys, platform 1 goes. After all 4, platform 2 goes and platform 3 is
        // still active.
        Collisions six = Level(6, 4);
        six.halfKeys = 2;
        six.quarterKeys = 1;
        Touch(six, "CubeKey");
        Frames(55);
        Assert.True(six.removablePlatform1.activeSelf);
        Assert.True(six.removablePlatform3.activeSelf);
        Touch(six, "CubeKey");
        Frames(55);
        Assert.False(six.removablePlatform1.activeSelf);
        Touch(six, "CubeKey");
        Touch(six, "CubeKey");
        Frames(55);
        Assert.False(six.removablePlatform2.activeSelf);
        Assert.True(six.removablePlatform3.activeSelf);

        // On level 9, goesAt maps each key count to the platform it removes: 2 to platform 3, 4 to
        // 1, 6 to 4, 7 to 5 and 8 to 2.
        Collisions nine = Level(9, 8);
        nine.quarterKeys = 2;
        nine.halfKeys = 4;
        nine.keys1 = 6;
        nine.keys2 = 7;
        GameObject[] platforms = { nine.removablePlatform1, nine.removablePlatform2, nine.removablePlatform3, nine.removablePlatform4, nine.removablePlatform5 };
        Dictionary<int, GameObject> goesAt = new Dictionary<int, GameObject>
        {
            [2] = nine.removablePlatform3, [4] = nine.removablePlatform1, [6] = nine.removablePlatform4, [7] = nine.removablePlatform5, [8] = nine.removablePlatform2,
        };
        for (int key = 1; key <= 8; key++)
        {
            Touch(nine, "CubeKey");
            Frames(55);
            if (goesAt.TryGetValue(key, out GameObject gone)) Assert.False(gone.activeSelf);
            // Each step checks that exactly the platforms for counts up to this key are gone. For
            // example, after key 5 the counts 2 and 4 have passed, so 5 − 2 = 3 platforms stay
            // active.
            Assert.Equal(5 - goesAt.Keys.Count(k => k <= key), platforms.Count(p => p.activeSelf));
        }
    }

    [Fact]
    public void FinishingALevel()
    {
        Program.BuildLevel1();
        Frames(1);
        LevelCompletion goal = Program.goal;
        Assert.False(goal.nextLevelButton.activeSelf);
        Assert.Equal("Level 1", Program.info.levelText.text);
        // The ball leaving the goal trigger completes level 1. It saves "Level 2", destroys the
        // ball and offers the next level.
        goal.gameObject.SendMessage("OnTriggerExit", Program.ball.GetComponent<Collider>());
        Assert.Equal("Level Complete!", goal.levelCompleteText.text);
        Assert.True(goal.menuButton.activeSelf);
        Assert.True(goal.nextLevelButton.activeSelf);
        Assert.True(PlayerPrefs.HasKey("Level 2"));
        Assert.True(Program.ball == null);
    }

    [Fact]
    public void EachLevelSavesTheNextAndTheLastCompletesTheGame()
    {
        LevelCompletion goal = Scene.Build<LevelCompletion>();
        Frames(1);
        // A non-player object leaving the goal changes nothing, so the text stays empty.
        goal.gameObject.SendMessage("OnTriggerExit", Scene.Thing("Enemy", "Enemy").GetComponent<Collider>());
        Assert.Equal("", goal.levelCompleteText.text);

        for (int n = 1; n <= 10; n++)
        {
            // Clearing saves each round makes HasKey prove that this level wrote the key. Level 10
            // writes "Game Complete". The next-level button stays hidden after levels 8 and 10.
            PlayerPrefs.DeleteAll();
            goal = Scene.Build<LevelCompletion>();
            goal.levelNumber = n;
            Frames(1);
            goal.gameObject.SendMessage("OnTriggerExit", Scene.Thing("Ball", "Player").GetComponent<Collider>());
            Assert.Equal(n == 10 ? "Game Complete!!!!!!" : "Level Complete!", goal.levelCompleteText.text);
            Assert.True(PlayerPrefs.HasKey(n == 10 ? "Game Complete" : "Level " + (n + 1)));
            Assert.Equal(n != 8 && n != 10, goal.nextLevelButton.activeSelf);
            Assert.True(goal.menuButton.activeSelf);
        }
    }

    /// <summary>
    /// Program.platform is left out, so the counting and indexing below cover only the other tagged
    /// platforms, taken in the order the search returns them.
    /// </summary>
    GameObject[] Platforms() => GameObject.FindGameObjectsWithTag("Platform").Where(p => p != Program.platform).ToArray();

    [Fact]
    public void EndlessMode()
    {
        Program.BuildEndless();
        Frames(1);
        GameObject[] platforms = Platforms();
        Assert.Equal(3, platforms.Length);
        for (int i = 0; i < 3; i++)
        {
            // Platform i sits at y −20(i+1) and z 67(i+1), with i+2 enemies and i+2 keys, each at
            // local y −2.2. For example, the third platform is at y −60 and z 201 with 4 of each.
            Assert.Equal(-20f * (i + 1), platforms[i].transform.position.y, 3);
            Assert.Equal(67f * (i + 1), platforms[i].transform.position.z, 3);
            Assert.Equal(i + 2, Program.Children(platforms[i], "Enemy").Length);
            Assert.Equal(i + 2, Program.Children(platforms[i], "CubeKey").Length);
            foreach (GameObject spawned in Program.Children(platforms[i], "Enemy").Concat(Program.Children(platforms[i], "CubeKey")))
            {
                Assert.Equal(-2.2f, spawned.transform.localPosition.y, 3);
            }
        }
        // The objects in platformManager.enemies and pickUps stay at the origin, while the
        // platforms' children are placed.
        Assert.Equal(Vector3.zero, Program.endless.platformManager.enemies[0].transform.position);
        Assert.Equal(Vector3.zero, Program.endless.platformManager.pickUps.transform.position);

        for (int i = 0; i < 2; i++)
        {
            foreach (GameObject key in Program.Children(platforms[i], "CubeKey"))
            {
                // All keys on the platform are collected before the ball leaves it.
                Program.ball.SendMessage("OnTriggerEnter", key.GetComponent<Collider>());
            }
            // Leaving the platform destroys it and appends a new one at z 67(i+4) with i+5 keys.
            // It also raises the score by one, and the high score follows and is saved. For
            // example, on the first pass the new platform is at z 268 with 5 keys, and the labels
            // read "Score: 1" and "HS: 1".
            Program.ball.SendMessage("OnTriggerExit", platforms[i].GetComponent<Collider>());
            Assert.True(platforms[i] == null);
            GameObject added = Platforms().Last();
            Assert.Equal(67f * (i + 4), added.transform.position.z, 3);
            Assert.Equal(i + 5, Program.Children(added, "CubeKey").Length);
            Assert.Equal("Score: " + (i + 1), Program.endless.score.scoreText.text);
            Assert.Equal("HS: " + (i + 1), Program.endless.score.highScoreText.text);
            Assert.Equal(i + 1, PlayerPrefs.GetInt("High Score"));
        }

        // Leaving the third platform with its keys still on it ends the run and destroys the ball.
        Program.ball.SendMessage("OnTriggerExit", platforms[2].GetComponent<Collider>());
        Assert.Equal("Game Over!", Program.endless.gameOverText.text);
        Assert.True(Program.endless.menuButton.activeSelf);
        Assert.True(Program.endless.retryButton.activeSelf);
        Assert.True(Program.ball == null);
    }

    [Fact]
    public void EndlessEndsOnEnemiesAndFallsAndKeepsAHigherScore()
    {
        foreach (string tag in new[] { "Enemy", "SafetyCollider" })
        {
            // Endless is rebuilt for each tag, so each way of losing is checked on a new run.
            Program.BuildEndless();
            Frames(1);
            Touch(Program.endless, tag);
            Assert.Equal("Game Over!", Program.endless.gameOverText.text);
            Assert.True(Program.ball == null);
        }

        // With 5 saved, one UpdateScore gives score 1. The label and the saved value both keep 5,
        // so a lower score never overwrites the high score.
        PlayerPrefs.SetInt("High Score", 5);
        PointManager points = Scene.Build<PointManager>();
        Frames(1);
        points.UpdateScore();
        Assert.Equal("Score: 1", points.scoreText.text);
        Assert.Equal("HS: 5", points.highScoreText.text);
        Assert.Equal(5, PlayerPrefs.GetInt("High Score"));
    }

    /// <summary>
    /// Sets the public field "speed" through reflection; without that field, GetField returns null
    /// and SetValue throws. At speed 10 the patrol runs at −0.2 along the given axis. Wall Right
    /// turns it to +0.2 and Wall Left back to −0.2. At time scale 0.05 it stays −0.2, so the patrol
    /// velocity does not follow time scale. Time scale is set back to 1 so the next call starts at
    /// normal speed.
    /// </summary>
    void Patrols<T>(Func<Vector3, float> axis) where T : Component, new()
    {
        T mover = new GameObject("Enemy").AddComponent<T>();
        Rigidbody body = mover.gameObject.AddComponent<Rigidbody>();
        typeof(T).GetField("speed").SetValue(mover, 10);
        Frames(1);
        Assert.Equal(-0.2f, axis(body.velocity), 3);
        Touch(mover, "Wall Right");
        Frames(2);
        Assert.Equal(0.2f, axis(body.velocity), 3);
        Touch(mover, "Wall Left");
        Frames(2);
        Assert.Equal(-0.2f, axis(body.velocity), 3);
        Time.timeScale = 0.05f;
        Frames(3);
        Assert.Equal(-0.2f, axis(body.velocity), 3);
        Time.timeScale = 1;
    }

    [Fact]
    public void Enemies()
    {
        Patrols<EnemyMover>(v => v.x);
        Patrols<EnemyMover2>(v => v.z);

        EnemyRotation spinner = new GameObject("Spinner").AddComponent<EnemyRotation>();
        spinner.speed = 2;
        Frames(1);
        // At speed 2, one frame turns the spinner 89 × 2 × 0.02 = 3.56 degrees about y.
        AssertRotation(Quaternion.Euler(0, 89 * 2 * 0.02f, 0), spinner.transform.rotation);

        EnemySpawner spawner = new GameObject("Spawner").AddComponent<EnemySpawner>();
        spawner.enemy1 = Scene.Thing("Enemy", "Enemy");
        // Placing enemy1 far from the spawner ensures it could never pass the 0.5 box check. The
        // spawner adds two enemies within 0.5 of (10, 0, 5) on each axis.
        spawner.enemy1.transform.position = new Vector3(-50, 0, 0);
        spawner.transform.position = new Vector3(10, 0, 5);
        Frames(1);
        spawner.EnemyGenerator();
        GameObject[] spawned = GameObject.FindGameObjectsWithTag("Enemy").Where(e => e != spawner.enemy1).ToArray();
        Assert.Equal(2, spawned.Length);
        foreach (GameObject enemy in spawned)
        {
            Vector3 offset = enemy.transform.position - spawner.transform.position;
            Assert.True(Math.Abs(offset.x) <= 0.5f && Math.Abs(offset.y) <= 0.5f && Math.Abs(offset.z) <= 0.5f);
        }
    }

    [Fact]
    public void Options()
    {
        GameQuality quality = Scene.Build<GameQuality>();
        Frames(1);
        // Calling HighQuality first lets LowQuality prove it removes the "Quality High" key. Low
        // sets level 2 and High sets level 6, and each removes the other's key.
        quality.HighQuality();
        quality.LowQuality();
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.True(PlayerPrefs.HasKey("Quality Low"));
        Assert.False(PlayerPrefs.HasKey("Quality High"));
        quality.HighQuality();
        Assert.Equal(6, QualitySettings.GetQualityLevel());
        Assert.False(PlayerPrefs.HasKey("Quality Low"));

        ChangeColor painted = new GameObject("Ball").AddComponent<ChangeColor>();
        Material material = painted.gameObject.AddComponent<Renderer>().material;
        // Each setter writes one channel of the material, and alpha stays 1. On a light, setting
        // blue alone leaves red and green at 1.
        painted.SetRed(0.5f);
        painted.SetGreen(0.25f);
        painted.SetBlue(0.75f);
        Assert.Equal((0.5f, 0.25f, 0.75f, 1f), (material.color.r, material.color.g, material.color.b, material.color.a));
        ChangeColor lit = new GameObject("Lamp").AddComponent<ChangeColor>();
        Light lamp = lit.gameObject.AddComponent<Light>();
        lit.SetBlue(0.25f);
        Assert.Equal((1f, 1f, 0.25f), (lamp.color.r, lamp.color.g, lamp.color.b));
        // A click changes the colour to some other value, and alpha stays at 1.
        painted.OnPointerClick(new PointerEventData());
        Assert.NotEqual((0.5f, 0.25f, 0.75f), (material.color.r, material.color.g, material.color.b));
        Assert.Equal(1f, material.color.a);

        ShowSliderValue label = new GameObject("Label").AddComponent<ShowSliderValue>();
        // The label shows 0.456 as a whole percent, 46%.
        label.UpdateLabel(0.456f);
        Assert.Equal("46%", label.GetComponent<Text>().text);
    }

    [Fact]
    public void SavedQualityIsRestoredAndANewGameForcesHigh()
    {
        // A saved "Quality Low" is applied at start and gives level 2.
        PlayerPrefs.SetInt("Quality Low", 1);
        Scene.Build<GameQuality>();
        Frames(1);
        Assert.Equal(2, QualitySettings.GetQualityLevel());

        // "New Game" overrides the saved choice: it forces level 6, saves "Quality High" and
        // removes "Quality Low".
        PlayerPrefs.SetInt("New Game", 0);
        Scene.Build<GameQuality>();
        Frames(1);
        Assert.Equal(6, QualitySettings.GetQualityLevel());
        Assert.True(PlayerPrefs.HasKey("Quality High"));
        Assert.False(PlayerPrefs.HasKey("Quality Low"));
    }

    [Fact]
    public void RemoveAdsPurchase()
    {
        // A new launch of the app: the store is not yet set up.
        foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            // These private statics survive across tests because the GameTest constructor does not
            // reset them. Clearing them makes this Purchaser start uninitialised, as on a new
            // launch.
            typeof(Purchaser).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        RuntimePlatform platform = Application.platform;
        // On LinuxPlayer, restore is not supported; on IPhonePlayer it continues. The original
        // platform is put back at the end because it is static state.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Purchaser purchaser = new GameObject("Store").AddComponent<Purchaser>();
        // Before the first frame, both buy and restore report "Not initialized". Initialization
        // completes during that frame.
        Assert.Contains("Not initialized", Output(purchaser.BuyNonConsumable));
        Assert.Contains("Not initialized", Output(purchaser.RestorePurchases));
        Assert.Contains("OnInitialized: PASS", Output(() => Frames(1)));

        // A purchase without ApproveNextPurchase is declined. Consumable and subscription
        // purchases pass but never save Ad Free; only the non-consumable does.
        Assert.Contains("PaymentDeclined", Output(purchaser.BuyNonConsumable));
        Assert.False(PlayerPrefs.HasKey("Ad Free"));
        foreach (Action buy in new Action[] { purchaser.BuyConsumable, purchaser.BuySubscription })
        {
            StandInStore.ApproveNextPurchase();
            Assert.Contains("ProcessPurchase: PASS", Output(buy));
            Assert.False(PlayerPrefs.HasKey("Ad Free"));
        }
        StandInStore.ApproveNextPurchase();
        purchaser.BuyNonConsumable();
        Assert.True(PlayerPrefs.HasKey("Ad Free"));

        Assert.Contains("Not supported", Output(purchaser.RestorePurchases));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("RestorePurchases continuing: True", Output(purchaser.RestorePurchases));
        Application.platform = platform;
    }

    [Fact]
    public void BackgroundMusicIsKeptAcrossLevels()
    {
        GameObject music = null;
        // Every load of scene 1 builds a new music object with the "Game Music" tag.
        Host.Scenes[1] = () => (music = new GameObject("Music") { tag = "Game Music" }).AddComponent<BackgroundMusic>();
        Application.LoadLevel(1);
        Frames(2);
        GameObject first = music;
        // On the second load the first object survives and the new one is destroyed, so only one
        // music object remains.
        Application.LoadLevel(1);
        Frames(2);
        Assert.True(first != null);
        Assert.True(music == null);

        // Scene 0 deactivates the kept object. It is then destroyed because it outlived the scene
        // loads.
        Application.LoadLevel(0);
        Frames(2);
        Assert.False(first.activeSelf);
        UnityEngine.Object.Destroy(first);
    }

    [Fact]
    public void MenuDecoration()
    {
        TiltWindow window = new GameObject("Window").AddComponent<TiltWindow>();
        Screen.width = 1280;
        Screen.height = 720;
        // The mouse is at twice the screen size, beyond the corner. After one frame the window is
        // at (−0.3, 0.5), a tenth of the (−3, 5) it reaches after 300 frames.
        Input.mousePosition = new Vector3(2560, 1440, 0);
        Frames(1);
        AssertRotation(Quaternion.Euler(-0.3f, 0.5f, 0), window.transform.localRotation);
        Frames(300);
        AssertRotation(Quaternion.Euler(-3, 5, 0), window.transform.localRotation);

        BigCube cube = new GameObject("Cube").AddComponent<BigCube>();
        Frames(1);
        // The cube turns 0.5 degrees on each axis in one frame.
        AssertRotation(Quaternion.Euler(0.5f, 0.5f, 0.5f), cube.transform.rotation);

        ActiveStateToggler toggler = new GameObject("Panel").AddComponent<ActiveStateToggler>();
        // Each call flips the object's own active state.
        toggler.ToggleActive();
        Assert.False(toggler.gameObject.activeSelf);
        toggler.ToggleActive();
        Assert.True(toggler.gameObject.activeSelf);
    }
}
