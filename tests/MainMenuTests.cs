/*
 * Drives the main menu scene end to end. Each test seeds PlayerPrefs and loads scene 0 through
 * StartGame. It then presses buttons found by their path under the Canvas and checks texts,
 * sprites, active flags, the loaded scene and saved values. Press invokes a button's onClick and
 * then advances the simulation by a given number of seconds, so scene loads and menu changes
 * settle before the next assertion. Cs and Menu are properties that look their objects up again on
 * every use, so they still resolve after a scene change.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>
    /// Resolves a slash-separated path below the Canvas. Transform.Find gives null for a wrong
    /// path, so Text, Active and Press then throw instead of passing quietly.
    /// </summary>
    static Transform T(string path) => GameObject.Find("Canvas").transform.Find(path);
    static string Text(string path) => T(path).GetComponent<Text>().text;
    /// <summary>
    /// activeSelf reads the object's own flag, not whether its parents are active too.
    /// </summary>
    static bool Active(string path) => T(path).gameObject.activeSelf;
    static UIMainMenuScript Menu => GameObject.Find("Canvas").GetComponent<UIMainMenuScript>();
    static controllerScript Cs => GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>();
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// The listeners are invoked directly, not through a pointer event, so a button's interactable
    /// flag does not stop them. Scene changes in these tests pass 2 seconds instead of the default
    /// half second.
    /// </summary>
    static void Press(Transform button, float seconds = 0.5f) { button.GetComponent<Button>().onClick.Invoke(); Run(seconds); }
    static void Click(string path, float seconds = 0.5f) => Press(T(path), seconds);

    // Starts the game at the main menu, with these saved exploration swings of levels 1, 2, ...
    static void StartGame(params int[] swings)
    {
        // Example: StartGame(3, 3, 0) stores 1countExploration = 3 and 1Exploration-1 = 3,
        // 1Exploration-2 = 3, 1Exploration-3 = 0. The leading 1 in each key matches the profile
        // the menu shows as 'Active Profile: 1'.
        PlayerPrefs.SetInt("1countExploration", swings.Length);
        for (int i = 0; i < swings.Length; i++) PlayerPrefs.SetInt("1Exploration-" + (i + 1), swings[i]);
        // Prefs are written before the load so the scene at index 0 starts with them.
        LoadScene(0);
        Run(0.1f);
    }

    /// <summary>
    /// The shop entry sits inside the appearance window, and its LevelNumberText shows the swings
    /// left.
    /// </summary>
    const string Shop = "MenuPlayerAppearance/LevelSelectButtonShop/UIButtonLevel";
    static void Options(string button) { Click("MenuMain/UIButtonOptions"); Click("MenuOptions/" + button); }
    /// <summary>
    /// The in-level UI hangs under the controller rather than the Canvas, so its back button is
    /// found through Cs.ui. Two seconds cover the return to the menu scene.
    /// </summary>
    static void BackToMenu() => Press(Cs.ui.transform.Find("MainMenu/PanelMain/UIButtonBackToMenu"), 2);

    [Fact]
    public void NavigationSwapsWindowsAndContinueAndLevelSelectReturnWork()
    {
        // Levels 1 to 4 are saved at 3 swings and level 5 at 0, and the continue button is
        // expected to name 1-5.
        StartGame(3, 3, 3, 3, 0);
        Assert.Equal("EXPLORATION 1-5", Text("MenuMain/UIButtonContinue/LevelDescriptionText"));
        Assert.Equal("Active Profile: 1", Text("MenuMain/UIButtonOptions/ActiveProfileText"));
        Click("MenuMain/UIButtonStart");
        Assert.False(Active("MenuMain"));
        Assert.InRange(T("MenuCourse").localScale.x, 1, 1.1f);
        Click("MenuCourse/UIButtonBack");
        Click("MenuMain/UIButtonContinue", 2);
        Assert.Equal("OfficeLevel5", Scene);
        // Leaving from the level complete screen must reopen the course's level list, not the main
        // window.
        Press(Cs.ui.transform.Find("LevelCompleteScreen/UIBackToLevelSelectButton"), 2);
        Assert.True(Active("MenuLevel1") && !Active("MenuMain"));
        Assert.Empty(Errors());
    }

    [Fact]
    public void ContinueButtonNamesCourseLevelOfTheLastLevelOfACourse()
    {
        // Seventeen levels at 3 swings, then level 18 at 0. Continue must still read 1-18 rather
        // than moving on to the next course.
        StartGame(Enumerable.Repeat(3, 17).Append(0).ToArray());
        Assert.Equal("EXPLORATION 1-18", Text("MenuMain/UIButtonContinue/LevelDescriptionText"));
    }

    [Fact]
    public void CourseAndLevelButtonsFollowTheStarsAndOpenLevelsStart()
    {
        const string L7 = "MenuLevel1/LevelSelectButton7/UIButtonLevel/";
        PlayerPrefs.SetInt("1gamemode", (int)GameMode.gamemode.TOURNAMENT);
        PlayerPrefs.SetInt("1Tournament-1", 2);
        // Swings 2, 2, 2, 4 are expected to give 3 + 3 + 3 + 1 = 10 stars: that is the total
        // checked below, and level 4 lights only its first star.
        StartGame(2, 2, 2, 4);
        Click("MenuMain/UIButtonStart");
        // The other three courses keep the menu's locked sprite, compared by reference.
        foreach (string c in new[] { "Sewer", "Site", "Mall" })
            Assert.Same(Menu.lockedCourse, T("MenuCourse/CourseButton" + c + "/UIButtonCourse" + c).GetComponent<Image>().sprite);
        Click("MenuCourse/CourseButtonOffice/UIButtonCourseOffice");
        Assert.Equal("10", Text("MenuLevel1/UIStarsTotal/StarsTotalText"));
        Transform four = T("MenuLevel1/LevelSelectButton4"), seven = T("MenuLevel1/LevelSelectButton7");
        Assert.Equal(new[] { true, false, false }, new[] { "star1", "star2", "star3" }.Select(s => four.Find(s).gameObject.activeSelf));
        // Level 7 is expected locked: it uses its script's locked background and shows 12 stars
        // needed, more than the 10 held.
        Assert.Same(seven.GetComponent<UILevelButtonScript>().lockedBackground, seven.Find("UIButtonLevel").GetComponent<Image>().sprite);
        Assert.True(Active(L7 + "starsNeededText"));
        Assert.Equal(("12", "1-7"), (Text(L7 + "starsNeededText"), Text(L7 + "LevelNumberText")));
        Click("MenuLevel1/UIButtonNext");
        const string B = "MenuLevel2/LevelSelectButtonBonus/UIButtonLevel/";
        Assert.True(Text(B + "LevelNumberText") == "Bonus" && Active(B + "starsNeededText"));
        Click("MenuLevel2/UIButtonPrevious");
        // Level 6 counts as open, so its press loads OfficeLevel6.
        Click("MenuLevel1/LevelSelectButton6/UIButtonLevel", 2);
        Assert.Equal("OfficeLevel6", Scene);
        Assert.Empty(Errors());
    }

    [Fact]
    public void GameOptionSlidersShowAndSaveTheVolumes()
    {
        // A saved music volume of 0.3 must appear as 'Music Volume: 30' on load.
        PlayerPrefs.SetFloat("volumemusic", 0.3f);
        const string S = "MenuOptionsGame/soundVolumeSlider";
        StartGame();
        Options("UIButtonGameOptions");
        Assert.Equal("Music Volume: 30", Text(S + "Music/soundVolumeText"));
        Assert.Equal(0.3f, T(S + "Music").GetComponent<Slider>().value);
        // Setting Slider.value fires onValueChanged, so these lines run the same handlers as
        // dragging. Sound at 0.5 is saved under volumesound, and music at 0.25 reaches the Music
        // source.
        T(S).GetComponent<Slider>().value = 0.5f;
        T(S + "Music").GetComponent<Slider>().value = 0.25f;
        Assert.Equal("Sound Volume: 50", Text(S + "/soundVolumeText"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("volumesound"));
        Assert.Equal(0.25f, Cs.data.transform.Find("Music").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void ProfilesWindowEditsChangesAndDeletesProfiles()
    {
        const string P = "MenuOptionsProfiles/UIButtonProfileButton";
        StartGame();
        Options("UIButtonProfiles");
        Assert.Same(Menu.buttonProfileActiveSprite, T(P + "1").GetComponent<Image>().sprite);
        // The active profile 1 can be edited but not deleted; profile 2 is the reverse.
        Assert.True(!Active(P + "1Delete") && Active(P + "1Edit"));
        Assert.True(Active(P + "2Delete") && !Active(P + "2Edit"));
        Click(P + "1Edit");
        InputField input = T("MenuOptionsProfiles/UIProfile1Input").GetComponent<InputField>();
        Assert.True(input.gameObject.activeSelf);
        Assert.Equal("Profile1", input.text);
        input.text = "Ann";
        Click(P + "1Save");
        Assert.False(input.gameObject.activeSelf);
        Assert.Equal("Ann", Text(P + "1/Text"));
        Click(P + "2");
        Assert.Equal("Active Profile: 2", Text("MenuMain/UIButtonOptions/ActiveProfileText"));
        // Deleting profile 1 after switching to profile 2 drops its new name back to Profile1.
        Click(P + "1Delete");
        Assert.Equal("Profile1", Text(P + "1/Text"));
        Assert.Empty(Errors());
    }

    [Fact]
    public void ActiveProfileKeepsItsNewNameAndDeletingAProfileDropsItsSilverStars()
    {
        // Profile 2 is given a saved silver star first, so deleting it has something to drop.
        PlayerPrefs.SetString("2silverStarDic", playerData.ObjectToStr(new Dictionary<string, bool> { ["OfficeLevel1star1"] = true }));
        StartGame();
        Cs.data.setPlayerProfileName(1, "Ann");
        Cs.data.saveAllData();
        Assert.Equal("Ann", Cs.data.getPlayerProfileName(1));
        Cs.data.deleteProfile(2);
        // After profile 2 is deleted, switching to it reads 0 silver stars.
        Cs.data.changeProfile(2);
        Assert.Equal(0, Cs.data.getSilverStars());
    }

    [Fact]
    public void BonusLevelRecordsUnderItsSceneIndexAndContinueSkipsIt()
    {
        // Level 1 has a record; then the bonus scene is played and left. Its result is expected
        // under the scene's build index next to key 1, while continue still names 1-1.
        StartGame(2);
        LoadScene("OfficeBonus");
        Run(1);
        BackToMenu();
        Assert.Equal(new[] { 1, Engine.scenes.IndexOf("OfficeBonus") }, Cs.data.swings.Keys);
        Assert.Equal("EXPLORATION 1-1", Text("MenuMain/UIButtonContinue/LevelDescriptionText"));
    }

    [Fact]
    public void CheatsUnlockAllLevelsOrDeleteTheDataThenStartTheNextLevel()
    {
        StartGame(2);
        Options("UIButtonCheats");
        Click("MenuOptionsCheats/UIButtonUnlockAllLevels", 2);
        Assert.Equal("OfficeLevel1", Scene);
        // After the unlock, level 1 of the office course starts and the total star count reads
        // 216.
        Assert.Equal(216, Cs.data.getTotalStars());
        BackToMenu();
        Options("UIButtonCheats");
        // Zero seconds, so the swings are checked right after the press, before the two-second run
        // lets the next level load.
        Click("MenuOptionsCheats/UIButtonDeleteProfile", 0);
        Assert.Empty(Cs.data.swings);
        Run(2);
        Assert.Equal("OfficeLevel1", Scene);
    }

    [Fact]
    public void TournamentStartsTheChosenCourseWithTheChosenPlayers()
    {
        // Fifty-four levels at 3 swings open the mall course, whose first level button reads 4-1.
        StartGame(Enumerable.Repeat(3, 54).ToArray());
        Click("MenuMain/UIButtonStart");
        Click("MenuCourse/CourseButtonMall/UIButtonCourseMall");
        Assert.Equal("4-1", Text("MenuLevel1/LevelSelectButton1/UIButtonLevel/LevelNumberText"));
        Click("MenuLevel1/UIButtonTournament", 2);
        Assert.Equal("MallLevel1", Scene);
        Assert.Equal(GameMode.gamemode.TOURNAMENT, Cs.currentMode);
        BackToMenu();
        Click("MenuMain/UIButtonTournament");
        UIMainMenuTournamentScript tour = T("MenuTournament").GetComponent<UIMainMenuTournamentScript>();
        // Pressing player 2, then player 3 twice, ends with two players. Button 2 shows the active
        // sprite, button 3 the inactive one, and mpPlayers is 2 once started.
        foreach (int p in new[] { 2, 3, 3 }) Click("MenuTournament/UIButtonPlayer" + p);
        Assert.Same(tour.playerButtonActive, T("MenuTournament/UIButtonPlayer2").GetComponent<Image>().sprite);
        Assert.Same(tour.playerButtonNotActive, T("MenuTournament/UIButtonPlayer3").GetComponent<Image>().sprite);
        Assert.True(Active("MenuTournament/AvatarPlayer2") && !Active("MenuTournament/AvatarPlayer3"));
        Click("MenuTournament/UIButtonCourseSite");
        Click("MenuTournament/UIButtonStart", 2);
        Assert.Equal("SiteLevel1", Scene);
        Assert.Equal((GameMode.gamemode.TOURNAMENT, 2), (Cs.currentMode, Cs.data.mpPlayers));
        BackToMenu();
        Click("MenuMain/UIButtonTournament");
        // Reopening the window and starting at once loads OfficeLevel1, not the Site course chosen
        // the time before.
        Click("MenuTournament/UIButtonStart", 2);
        Assert.Equal("OfficeLevel1", Scene);
        Assert.Empty(Errors());
    }

    [Fact]
    public void AppearanceWindowShowsUnlockedPartsPutsThemOnAndSaves()
    {
        // Achievements 0 and 2 are marked unlocked. Bat button 6 is expected locked, not
        // interactable and without its part image.
        PlayerPrefs.SetString("1Achievements0", "true");
        PlayerPrefs.SetString("1Achievements2", "true");
        StartGame();
        Click("MenuMain/UIButtonAppearance");
        Transform m = T("MenuPlayerAppearance"), model = m.Find("PlayerModel");
        Transform head = m.Find("UIPlayerAppearanceButton1"), body = m.Find("UIPlayerAppearanceButton3"), bat = m.Find("UIPlayerAppearanceButton6");
        Assert.Same(m.GetComponent<UIPlayerAppearanceScript>().locked, bat.GetComponent<Image>().sprite);
        Assert.False(bat.GetComponent<Button>().interactable || bat.Find("PartImage").GetComponent<Image>().enabled);
        // Each part button is made the EventSystem's selection before its press, as after a real
        // click.
        foreach (Transform b in new[] { head, body }) { EventSystem.current.SetSelectedGameObject(b.gameObject); Press(b); }
        string[] worn = { "PlayerActivePart/PlayerHead", "PlayerBody", "PlayerActivePart/PlayerBodyUpper" };
        // Choosing head 2 and body 2 also changes the upper body piece, so three sprites are
        // checked by name.
        Assert.Equal(new[] { "playerHead2", "playerBody2", "playerBodyUpper2" }, worn.Select(p => model.Find(p).GetComponent<SpriteRenderer>().sprite.name));
        Click("MenuPlayerAppearance/UIButtonSave");
        Assert.Equal(("playerHead2", "playerBody2"), (PlayerPrefs.GetString("1playerHead"), PlayerPrefs.GetString("1playerBody")));
        // Here two unlocked achievements show one swing left; the next test, with three, shows
        // zero.
        Assert.Equal("Swings Left: 1", Text(Shop + "/LevelNumberText"));
        Click(Shop, 2);
        Assert.Equal("ShopLevel", Scene);
        Assert.Empty(Errors());
    }

    [Fact]
    public void ShopButtonIsClosedWithNoSwingsLeft()
    {
        foreach (int id in new[] { 0, 1, 2 }) PlayerPrefs.SetString("1Achievements" + id, "true");
        StartGame();
        Click("MenuMain/UIButtonAppearance");
        Assert.Equal("Swings Left: 0", Text(Shop + "/LevelNumberText"));
        // With zero swings the button is not interactable. Invoke still reaches the handler, so
        // the scene staying MainMenu shows the handler itself refuses.
        Assert.False(T(Shop).GetComponent<Button>().interactable);
        Click(Shop, 2);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void TrailerPlaysUntilEscapeAndExitKickstarterAndDemoButtonsWork()
    {
        StartGame();
        AudioSource music = Cs.data.transform.Find("Music").GetComponent<AudioSource>();
        GameObject screen = GameObject.Find("videoscreen"), canvas = screen.transform.Find("VideoScreenCanvas").gameObject;
        VideoPlayer video = GameObject.Find("Video Player").GetComponent<VideoPlayer>();
        Click("MenuMain/UIButtonTrailer");
        // The trailer pauses the menu music and shows the video screen with its canvas.
        Assert.True(video.isPlaying && !music.isPlaying);
        Assert.True(screen.GetComponent<MeshRenderer>().enabled && canvas.activeSelf);
        // The screen's z scale is expected at 3.464 and its x-to-z ratio at 16:9, both to three
        // decimal places.
        Assert.Equal(3.464f, screen.transform.localScale.z, 3);
        Assert.Equal(16f / 9, screen.transform.localScale.x / screen.transform.localScale.z, 3);
        // Escape must stop the video, hide the screen and canvas, and resume the music.
        Input.PressKey(KeyCode.Escape);
        Run(0.1f);
        Assert.False(video.isPlaying || screen.GetComponent<MeshRenderer>().enabled || canvas.activeSelf);
        Assert.True(music.isPlaying);
        Click("MenuMain/UIButtonExit");
        // Exit and the link button are checked through the recorded quit request and opened
        // address.
        Assert.True(Application.quitRequested);
        Click("MenuMain/UIButtonKickstarter");
        Assert.Equal("http://game.example/", Application.openedURL);
        Click("MenuMain/UIButtonDemo", 2);
        Assert.Equal("OfficeLevel1", Scene);
    }

    [Fact]
    public void MenuBackgroundScrollsLeftAndWrapsAround()
    {
        StartGame();
        Transform bg = GameObject.Find("Background").transform, back = bg.Find("background1"), tower = bg.Find("Tower1");
        Run(1);
        // After one second, background1 is near x = -1.1, compared to one decimal place.
        Assert.Equal(-1.1f, back.position.x, 1);
        // Each layer is put just past its wrap point. One frame later background1 jumps from
        // -66.99 to 67 and Tower1 from -19.99 to 20.
        back.position = new Vector3(-66.99f, 0, 0);
        tower.position = new Vector3(-19.99f, 0, 0);
        Engine.Frame();
        Assert.Equal((67f, 20f), (back.position.x, tower.position.x));
    }
}
