/*
 * Play-mode tests for a golf-style level session. Each test loads a level, advances time with Run
 * or Engine.Frame, drives play with kicks, keys and button clicks, and checks controllerScript
 * state, the text under cs.ui, the active scene and the shared playerData. After each scene change
 * the test takes the controllerScript returned by Lv.Next, so later assertions look at the new
 * scene. Most tests end by asserting that Errors() is empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSessionTests : GameTest
{
    /// <summary>
    /// Name of the scene SceneManager reports as active, used to check where a level change ended
    /// up.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Names of the clips in the component's AudioSource played list, in play order, so tests can
    /// check which sounds fired and how many times.
    /// </summary>
    static string[] Played(Component c) => c.GetComponent<AudioSource>().played.Select(a => a.name).ToArray();

    [Fact]
    public void LevelStartSetsUpDataUiLimitsAndBalls()
    {
        controllerScript cs = Lv.Load();
        Run(1);
        // Level one's limits are 5 swings for one star, 3 for two, 2 for three and 2 for the
        // bonus. The complete-screen test reads the same numbers back.
        Assert.Equal(new[] { 5, 3, 2, 2 }, new[] { cs.swingsOneStar, cs.swingsTwoStars, cs.swingsThreeStars, cs.swingsBonus });
        Assert.Same(GameObject.FindGameObjectWithTag("Player"), cs.activeBall);
        // The meter counts the swing about to be taken. With none taken it reads 1/5, and after
        // one kick it reads 2/5 (next test).
        Assert.Equal("1/5", Lv.Txt(cs, "SwingMeter/swings"));
        Assert.Equal("0", Lv.Txt(cs, "BestCounter"));
        playerData data = cs.data;
        // A best score and a silver star are written into the live playerData before the restart,
        // so the checks below can tell this instance was kept rather than rebuilt.
        data.swings[1] = 3;
        data.silverStarDictionary["OfficeLevel1star2"] = true;
        Lv.Key(KeyCode.R);
        cs = Lv.Next();
        Run(0.5f);
        Assert.Same(data, cs.data);
        // Exactly one playerData exists after the restart, so the data holder is not duplicated.
        Assert.Single(Object.FindObjectsOfType<playerData>());
        // Only the second entry is set, which matches the star2 key written above.
        Assert.Equal(new[] { false, true, false }, cs.silverStars.Take(3));
        // data.swings is indexed by level number, so index 1 holds level one's best of 3.
        Assert.Equal("3", Lv.Txt(cs, "BestCounter"));
        Assert.Empty(Errors());
    }

    [Fact]
    public void EachSwingMovesTheSwingMeter()
    {
        controllerScript cs = Lv.Load();
        Run(1);
        Lv.Kick(cs);
        Run(3);
        Assert.Equal(1, cs.swings);
        Assert.Equal("2/5", Lv.Txt(cs, "SwingMeter/swings"));
        // After one swing the meter shows a black dot for the swing taken, a green dot for the
        // next one, three empty slots, then the star markers. Skip(1) drops the first Image in the
        // list.
        Assert.Equal("dotBlack,dotGreen,,,,oneStarYellow,twoStarsYellow,threeStarsBlack",
            string.Join(",", cs.ui.transform.Find("SwingMeter/dots").GetComponentsInChildren<Image>().Skip(1).Select(i => i.sprite?.name)));
        Assert.Empty(Errors());
    }

    [Fact]
    public void PassingTheOneStarLimitReloadsInExplorationAndEndsInTournament()
    {
        controllerScript cs = Lv.Load();
        Run(1);
        // With 4 swings preset, the kick makes the count reach the one-star limit of 5, and the
        // levelfailed sound is expected.
        cs.swings = 4;
        Lv.Kick(cs);
        Run(3);
        Assert.Contains("levelfailed", Played(cs.soundScript));
        cs = Lv.Next();
        // In exploration mode the level comes back with the counter at zero.
        Assert.Equal(0, cs.swings);
        cs.data.setupTournament(1, 0);
        Lv.Key(KeyCode.R);
        cs = Lv.Next();
        Run(1);
        // In tournament mode the same overrun does not restart the level. From a preset of 5, one
        // kick leaves the counter at 7, the meter reads 7/5 and the tournament screen opens.
        cs.swings = 5;
        Lv.Kick(cs);
        Run(3);
        Assert.Equal(7, cs.swings);
        Assert.Equal("7/5", Lv.Txt(cs, "SwingMeter/swings"));
        Assert.True(Lv.On(cs, "LevelTournamentScreen"));
        Assert.Empty(Errors());
    }

    [Fact]
    public void CompletingInExplorationShowsScoreStarsAndNextStep()
    {
        controllerScript cs = Lv.Load();
        Run(1);
        // Marking silver star 0 before holing out makes the screen report 1/2.
        cs.silverStars[0] = true;
        Lv.Hole(cs, 2);
        Run(0.4f);
        // At 0.4 s only the first star shows. The second appears later, so the stars are revealed
        // one after another.
        Assert.Equal((true, false), (Lv.On(cs, "LevelCompleteScreen/UIStar1"), Lv.On(cs, "LevelCompleteScreen/UIStar2")));
        Run(0.8f);
        // The texts come from the limits 5, 3 and 2, the 2 swings taken, the level name and the
        // collected/total silver stars.
        Assert.Equal(new[] { "max swings: 5", "max swings: 3", "max swings: 2", "2", "Level 1-1", "1/2" },
            new[] { "star1Text", "star2Text", "star3Text", "SwingsText", "LevelNameText", "SilverStarsText" }.Select(n => Lv.Txt(cs, "LevelCompleteScreen/" + n)));
        Assert.All(new[] { "UIStar1", "UIStar2", "UIStar3", "Achievement", "UINextLevelButton" }, n => Assert.True(Lv.On(cs, "LevelCompleteScreen/" + n)));
        Assert.Contains("star", Played(cs.soundScript));
        Assert.Equal(2, cs.data.swings[1]);
        Lv.Click(cs, "LevelCompleteScreen/UINextLevelButton");
        Lv.Next();
        Assert.Equal("OfficeLevel2", Scene);
        Assert.Empty(Errors());
    }

    [Fact]
    public void CompleteScreenKeepsTheBestScoreAndOffersTheNextLevelAsTheLevelSelectWould()
    {
        // Level one starts with a stored best of 5 and level two with 4.
        controllerScript cs = Lv.Load(name: "OfficeLevel2");
        cs.data.swings[1] = 5;
        cs.data.swings[2] = 4;
        Run(1);
        Lv.Hole(cs, 5);
        // Holing out in 5 keeps the better stored 4.
        Assert.Equal(4, cs.data.swings[2]);
        Assert.True(Lv.On(cs, "LevelCompleteScreen/UIBackToLevelSelectButton"));
        Assert.False(Lv.On(cs, "LevelCompleteScreen/UINextLevelButton"));
        // Once level one's score drops from 5 to 2 and completeLevel runs again, the next-level
        // button replaces the level-select button. The choice follows the stored scores at the
        // moment completeLevel runs.
        cs.data.swings[1] = 2;
        cs.completeLevel();
        Assert.True(Lv.On(cs, "LevelCompleteScreen/UINextLevelButton"));
        Assert.False(Lv.On(cs, "LevelCompleteScreen/UIBackToLevelSelectButton"));
    }

    [Fact]
    public void CompletingInTournamentShowsSwingsThenNextPlayerThenNextLevel()
    {
        controllerScript cs = Lv.Load();
        // Two players. The second argument is 0 here and 1 in the Sewer test.
        cs.data.setupTournament(2, 0);
        Lv.Key(KeyCode.R);
        cs = Lv.Next();
        Run(1);
        Lv.Hole(cs, 4);
        // After player one holes out in 4, the level-one column and the total read 4 and the
        // level-two column is empty.
        Assert.Equal(new[] { "4", "", "4" }, new[] { "levelswings/swingslevel1", "levelswings/swingslevel2", "totalswings" }.Select(n => Lv.Txt(cs, "LevelTournamentScreen/" + n)));
        Lv.Click(cs, "LevelTournamentScreen/UINextLevelButton");
        cs = Lv.Next();
        Run(1);
        // The next button replays OfficeLevel1 for player 2 instead of advancing.
        Assert.Equal(("OfficeLevel1", 2), (Scene, cs.data.mpCurrentPlayer));
        Lv.Hole(cs, 3);
        // Player 2's total counts only its own 3 swings.
        Assert.Equal("3", Lv.Txt(cs, "LevelTournamentScreen/totalswings"));
        Lv.Click(cs, "LevelTournamentScreen/UINextLevelButton");
        cs = Lv.Next();
        Run(0.1f);
        // Once both players have finished, the next level loads and BestCounter shows two lines.
        Assert.Equal(("OfficeLevel2", "4\n1"), (Scene, Lv.Txt(cs, "BestCounter")));
        Assert.Empty(Errors());
    }

    [Fact]
    public void TournamentScreenListsTheSwingsOfItsOwnCourse()
    {
        controllerScript cs = Lv.Load(name: "SewerLevel1");
        cs.data.setupTournament(1, 1);
        Lv.Key(KeyCode.R);
        cs = Lv.Next();
        Run(1);
        Lv.Hole(cs, 4);
        // On SewerLevel1 the swings land in the first column, so columns count within the course
        // being played.
        Assert.Equal("4", Lv.Txt(cs, "LevelTournamentScreen/levelswings/swingslevel1"));
    }

    [Fact]
    public void LevelChangeFadesThenRecordsLevelsAndMusicAndLoads()
    {
        controllerScript cs = Lv.Load();
        Run(2);
        cs.changeLevel();
        // 1.2 s after changeLevel the old scene is still active, and the load follows only
        // afterwards.
        Run(1.2f);
        Assert.Equal("OfficeLevel1", Scene);
        cs = Lv.Next();
        // lastLevel and currentLevel record the move from level one to level two.
        Assert.Equal(("OfficeLevel2", "OfficeLevel1", "OfficeLevel2"), (Scene, cs.data.lastLevel.scene, cs.data.currentLevel.scene));
        Assert.Equal("musicThemeOffice", Played(cs.data.transform.Find("Music")).Last());
        cs.changeGameMode(GameMode.gamemode.TOURNAMENT);
        cs.swings = 3;
        // Reloading in tournament mode stores the 3 swings under level two.
        cs.reloadLevel();
        Assert.Equal(3, cs.data.swings[2]);
        cs = Lv.Next();
        // From the last level in the list, changeLevel goes to MainMenu, which is active after a
        // single frame.
        cs.data.currentLevel = cs.data.levels.getLevelByNumber(cs.data.levels.count);
        cs.changeLevel();
        Engine.Frame();
        Assert.Equal("MainMenu", Scene);
        Assert.Empty(Errors());
    }

    [Fact]
    public void EscapeAndTheMenuButtonOpenTheOnePauseMenuThatStopsTheBall()
    {
        controllerScript cs = Lv.Load();
        Run(1);
        // The pause menu opens and closes by scale: x scale 1 when open, 0 when closed.
        Transform menu = cs.ui.transform.Find("MainMenu");
        Lv.Key(KeyCode.Escape);
        Run(0.5f);
        Assert.True(cs.ui.GetComponent<UIIngameMenuScript>().mainMenuOpen);
        Assert.Equal(1, menu.localScale.x, 0.1f);
        // A kick while paused is ignored, so swings stay at 0.
        Lv.Kick(cs);
        Assert.Equal(0, cs.swings);
        Lv.Key(KeyCode.Escape);
        Run(0.5f);
        Assert.Equal(0, menu.localScale.x);
        // The on-screen button opens the same menu, and the controller's mainMenuOpen flag follows
        // it.
        Lv.Click(cs, "BackToMenuButton");
        Run(0.5f);
        Assert.True(cs.mainMenuOpen);
        Assert.Equal(1, menu.localScale.x, 0.1f);
        // New game closes the menu, and the next kick counts.
        Lv.Click(cs, "MainMenu/PanelMain/UIButtonNewGame");
        Run(0.5f);
        Lv.Kick(cs);
        Assert.Equal(1, cs.swings);
        Assert.Empty(Errors());
    }

    [Fact]
    public void PauseMenuOptionsAndButtons()
    {
        controllerScript cs = Lv.Load();
        Run(1);
        Lv.Click(cs, "BackToMenuButton");
        Lv.Click(cs, "MainMenu/PanelMain/UIButtonOptions");
        Assert.Equal((false, true), (Lv.On(cs, "MainMenu/PanelMain"), Lv.On(cs, "MainMenu/PanelOptions")));
        Assert.Equal("Sound Volume: 100", Lv.Txt(cs, "MainMenu/PanelOptions/Slider/Text"));
        // Slider values from 0 to 1 are shown as percentages: 0.5 reads 50 and 0.4 reads 40.
        cs.ui.transform.Find("MainMenu/PanelOptions/Slider").GetComponent<Slider>().value = 0.5f;
        cs.ui.transform.Find("MainMenu/PanelOptions/SliderMusic").GetComponent<Slider>().value = 0.4f;
        Assert.Equal(("Sound Volume: 50", "Music Volume: 40"), (Lv.Txt(cs, "MainMenu/PanelOptions/Slider/Text"), Lv.Txt(cs, "MainMenu/PanelOptions/SliderMusic/Text")));
        // Music volume reaches the music source on the data object straight away.
        Assert.Equal(0.4f, cs.data.transform.Find("Music").GetComponent<AudioSource>().volume);
        // Sound volume is applied when a sound plays: 0.5 after click is played.
        cs.soundScript.play("click");
        Assert.Equal(0.5f, cs.soundScript.GetComponent<AudioSource>().volume);
        Lv.Click(cs, "MainMenu/PanelOptions/UIButtonReturn");
        Assert.True(Lv.On(cs, "MainMenu/PanelMain"));
        Assert.Equal(controllerScript.versionNumber, Lv.Txt(cs, "MainMenu/VersionNumber"));
        Lv.Click(cs, "SwitchBallButton");
        Assert.Equal(ballScript.ball_type.BOWLINGBALL, cs.bs.currentBall);
        Lv.Click(cs, "ZoomToggleButton");
        Run(1.5f);
        // After the zoom toggle, the orthographic size settles between 40 and 46 within 1.5 s.
        Assert.InRange(Camera.main.orthographicSize, 40, 46);
        Lv.Click(cs, "MainMenu/PanelMain/UIButtonRestartLevel");
        cs = Lv.Next();
        Run(0.1f);
        cs.changeGameMode(GameMode.gamemode.TOURNAMENT);
        // Going back to the menu in tournament mode saves the 2 swings under level one, the same
        // way reloadLevel stored level two's swings earlier.
        cs.swings = 2;
        Lv.Click(cs, "MainMenu/PanelMain/UIButtonBackToMenu");
        Assert.Equal(2, cs.data.swings[1]);
        Lv.Next();
        Assert.Equal("MainMenu", Scene);
        Assert.Empty(Errors());
    }

    [Fact]
    public void DebugKeysSwitchBallsFollowTheMouseUnlockCompleteAndSkip()
    {
        Lv.Scene();
        // A second ball is placed at x -40. The controller's activeBall starts as b1.
        GameObject b2 = GameScenes.Ball(new Vector3(-40, 1, 0));
        controllerScript cs = Lv.Go();
        GameObject b1 = cs.activeBall;
        Run(1);
        // S makes b2 the active ball, enables only its ballScript and centres the camera on x -40.
        Lv.Key(KeyCode.S);
        Run(1);
        Assert.Same(b2, cs.activeBall);
        Assert.Equal((true, false), (Lv.Active(b2.GetComponent<ballScript>()), Lv.Active(b1.GetComponent<ballScript>())));
        Assert.Equal(-40, Lv.Cam.x, 0);
        Lv.Key(KeyCode.Z);
        Run(1.5f);
        Assert.InRange(Camera.main.orthographicSize, 40, 46);
        Lv.Key(KeyCode.Z);
        Lv.Key(KeyCode.S);
        Run(1);
        Assert.Same(b1, cs.activeBall);
        // O with the mouse at (1500, 540) moves the camera to x 4 to 7 and disables the ball's
        // script.
        Input.mousePosition = new Vector3(1500, 540);
        Lv.Key(KeyCode.O);
        Run(3);
        Assert.InRange(Lv.Cam.x, 4, 7);
        Assert.False(Lv.Active(cs.bs));
        // Mouse2 brings the camera back to x -20 and re-enables the ball script.
        Lv.Key(KeyCode.Mouse2);
        Run(1);
        Assert.Equal(-20, Lv.Cam.x, 0);
        Assert.True(Lv.Active(cs.bs));
        Lv.Key(KeyCode.A);
        Assert.All(Achievements.achievements, a => Assert.True(a.unlocked));
        // M opens the complete screen with 2 swings, and N then moves on to OfficeLevel2.
        Lv.Key(KeyCode.M);
        Assert.Equal("2", Lv.Txt(cs, "LevelCompleteScreen/SwingsText"));
        Lv.Key(KeyCode.N);
        Lv.Next();
        Assert.Equal("OfficeLevel2", Scene);
        Assert.Empty(Errors());
    }

    [Fact]
    public void VideoModeCyclesThroughItsUiStatesWithH()
    {
        controllerScript cs = Lv.Load();
        Run(1);
        // First H press: the UI stays up until the kick, then the UI and the cursor hide for the
        // shot and return 3 s later.
        Lv.Key(KeyCode.H);
        Assert.True(cs.ui.activeSelf);
        Lv.Kick(cs);
        Engine.Frame();
        Assert.Equal((false, false), (cs.ui.activeSelf, Cursor.visible));
        Run(3);
        Assert.True(cs.ui.activeSelf);
        // Second press: the UI stays hidden after the shot and videomodetext is off too.
        Lv.Key(KeyCode.H);
        Lv.Kick(cs);
        Run(3);
        Assert.Equal((false, false), (cs.ui.activeSelf, Lv.On(cs, "videomodetext")));
        // Third press: the camera leads the ball 5 to 70 units towards the mouse, and the ball
        // script is disabled.
        Input.mousePosition = new Vector3(1500, 540);
        Lv.Key(KeyCode.H);
        Run(1);
        Assert.InRange(Lv.Cam.x - cs.activeBall.transform.position.x, 5, 70);
        Assert.False(Lv.Active(cs.bs));
        // Fourth press: back to normal, with UI and cursor visible and the camera on the ball.
        Lv.Key(KeyCode.H);
        Run(2);
        Assert.Equal((true, true), (cs.ui.activeSelf, Cursor.visible));
        Assert.Equal(cs.activeBall.transform.position.x, Lv.Cam.x, 0);
        Assert.True(Lv.Active(cs.bs));
        Assert.Empty(Errors());
    }

    [Fact]
    public void SoundsPlayAtTheSavedVolumeNotAgainWithinRepeatTimerAndRegisterWithTheController()
    {
        controllerScript cs = Lv.Load();
        // This saved sound volume of 0.5 scales every play below.
        cs.data.setVolume("sound", 0.5f);
        // Builds a soundsScript with "default" and "bing" clips that plays "default" after delay
        // seconds.
        soundsScript New(float delay)
        {
            soundsScript s = new GameObject("s", typeof(AudioSource), typeof(soundsScript)).GetComponent<soundsScript>();
            foreach (string n in new[] { "default", "bing" }) s.sounds.Add(new soundsScript.soundsEntry { name = n, clip = new AudioClip(n) });
            s.playDefaultSound = true;
            s.startDelay = delay;
            return s;
        }
        soundsScript atStart = New(0), later = New(0.5f);
        Run(0.4f);
        // At 0.4 s only the zero-delay source has played.
        Assert.Equal((1, 0), (Played(atStart).Length, Played(later).Length));
        Run(0.2f);
        // At 0.6 s the 0.5 s delay has passed, and the source has registered itself in
        // soundsInLevel.
        Assert.Equal(new[] { "default" }, Played(later));
        Assert.Contains(later, cs.soundsInLevel);
        Run(0.3f);
        // The requested 0.6 times the saved 0.5 gives 0.3. The second call comes at once and is
        // dropped, so only one bing plays.
        later.play("bing", 0.6f);
        later.play("bing");
        Assert.Equal(0.3f, later.GetComponent<AudioSource>().volume, 3);
        Run(0.32f);
        // 0.32 s later a play goes through again, which gives the list default, bing, bing.
        later.play("bing");
        Assert.Equal(new[] { "default", "bing", "bing" }, Played(later));
        Object.Destroy(later.gameObject);
        Engine.Frame();
        // A destroyed source is gone from soundsInLevel one frame later.
        Assert.DoesNotContain(later, cs.soundsInLevel);
        Assert.Empty(Errors());
    }

    [Fact]
    public void FpsDisplayShowsAndLogsTheSmoothedFrameRate()
    {
        FPSDisplay f = Lv.Load().gameObject.AddComponent<FPSDisplay>();
        Run(2);
        // 20.0 ms per frame matches 50 fps (1000 / 50 = 20). The label uses a decimal comma.
        Assert.Contains(GUI.labels, l => l.text == "20,0 ms (50 fps)");
        f.currentFPS();
        Run(0.5f);
        // After currentFPS, exactly ten log lines carry the same reading within 0.5 s.
        Assert.Equal(10, Debug.logs.Count(l => l.Contains("20,0 ms (50 fps)")));
    }
}
