// The host's part that Unity does: the game's scene files are not written here, so this builds, from
// src/'s classes, the objects of the main menu scene and of one level scene used for every level name
// (names, tags, children and components the scripts look up; buttons wired as the inspector wires them),
// and registers the build list.
using System;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Builds scenes on load from code: Register fills Engine.scenes and hooks Build on sceneLoaded,
/// which builds the main menu for MainMenu and the shared level scene for any other name.
/// </summary>
public static class GameScenes
{
    public const string MainMenu = "MainMenu";
    /// <summary>
    /// Set by Register; BuildLevel creates it when it is still null.
    /// </summary>
    public static LevelData levels;   // the level list, read as the game reads it
    /// <summary>
    /// Each soundsScript built by Sounds gets one clip per name here.
    /// </summary>
    static readonly string[] soundNames = { "click", "default", "footballhit", "bowlingballhit", "tennisballhit", "balloonhit",
        "bonkdefault", "bonkbowlingball", "bonktennisball", "bonkballoon", "falloutoflevel", "levelfinished", "star", "achievement",
        "achievementcollision", "levelfailed", "playerSwing", "playerSwing2", "close", "dash", "platsch", "squeak" };

    // Build list: 0 = main menu, then the levels by levelNumber, then bonus and shop levels; scenes are built on load.
    public static void Register()
    {
        // Clears and refills the list: index 0 is the main menu and index n the level whose
        // levelNumber() is n, for n from 1 to levels.count, which BuildLevel relies on through
        // IndexOf.
        levels = new LevelData();
        Engine.scenes.Clear();
        Engine.scenes.Add(MainMenu);
        for (int i = 1; i <= levels.count; i++) Engine.scenes.Add(levels.getLevelByNumber(i).levelName());
        // Bonus levels of courses 1 to 4 and the shop level (course 99) follow; a course without
        // one, or a name already listed, adds nothing.
        foreach (int course in new[] { 1, 2, 3, 4, 99 })
        {
            LevelDataEntry bonus = levels.getBonusLevel(course);
            if (bonus != null && !Engine.scenes.Contains(bonus.levelName())) Engine.scenes.Add(bonus.levelName());
        }
        // Removing first keeps a single handler when Register runs more than once, so a load never
        // builds its scene twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        // Any name other than MainMenu builds the same level scene.
        if (scene.name == MainMenu) BuildMainMenu(); else BuildLevel(scene.name);
    }

    // ---- the main menu scene; returns its UI root "Canvas" (UIMainMenuScript) ----
    public static UIMainMenuScript BuildMainMenu()
    {
        // The menu's controller gets no in-game UI.
        Controller(null);
        MainCamera(5);
        new GameObject("EventSystem", typeof(EventSystem));
        Transform bg = new GameObject("Background", typeof(UIMainMenuBackground)).transform;
        foreach (string n in new[] { "background1", "background2", "background1Front", "background2Front", "Tower1", "Tower2", "Tower3", "Tower4" }) Child(bg, n);
        new GameObject("Video Player", typeof(VideoPlayer));
        GameObject screen = new GameObject("videoscreen", typeof(MeshRenderer));
        // The video screen starts hidden: its renderer is off and its canvas inactive.
        screen.GetComponent<MeshRenderer>().enabled = false;
        Child(screen.transform, "VideoScreenCanvas").gameObject.SetActive(false);

        GameObject canvas = new GameObject("Canvas");
        // The RectTransform makes every child built by Child under the canvas a UI object too.
        canvas.AddComponent<RectTransform>();
        UIMainMenuScript menu = Assets(canvas.AddComponent<UIMainMenuScript>());
        Transform c = canvas.transform;
        Txt(c, "versionNumber");
        Sounds(c, "Sounds");
        // Listener that switches the menu to state s; the back buttons return to state 0 from
        // MenuOptions, MenuCourse, appearance and tournament, to 1 from the option submenus and to
        // 2 from the level pages.
        UnityAction State(int s) => () => menu.buttonChangeState(s);

        // Only MenuMain starts open; every other menu is built inactive.
        Transform m = Menu(c, "MenuMain", true);
        Btn(m, "UIButtonStart", State(2));
        // Btn returns the button's transform, so Txt puts the text object under the button.
        Txt(Btn(m, "UIButtonContinue", menu.buttonContinueGame), "LevelDescriptionText");
        Txt(Btn(m, "UIButtonOptions", State(1)), "ActiveProfileText");
        Btn(m, "UIButtonTournament", State(11));
        Btn(m, "UIButtonAppearance", State(8));
        Btn(m, "UIButtonTrailer", menu.buttonWatchTrailer);
        Btn(m, "UIButtonKickstarter", menu.buttonOpenKickstarter);
        Btn(m, "UIButtonExit", menu.buttonExitGame);
        Btn(m, "UIButtonDemo", menu.buttonStartDemo);

        m = Menu(c, "MenuOptions");
        Btn(m, "UIButtonGameOptions", State(9));
        Btn(m, "UIButtonProfiles", State(7));
        Btn(m, "UIButtonCheats", State(6));
        Btn(m, "UIButtonCredits", State(10));
        Btn(m, "UIButtonBack", State(0));

        m = Menu(c, "MenuOptionsCheats");
        Btn(m, "UIButtonUnlockAllLevels", menu.buttonUnlockAllLevels);
        Btn(m, "UIButtonDeleteProfile", () => menu.buttonDeleteProfile());
        Btn(m, "UIButtonBack", State(1));

        m = Menu(c, "MenuOptionsProfiles");
        // Each foreach iteration has its own i, so every lambda keeps its own profile number 1, 2
        // or 3.
        foreach (int i in new[] { 1, 2, 3 })
        {
            Txt(Btn(m, "UIButtonProfileButton" + i, () => menu.buttonChangeProfile(i)), "Text");
            Btn(m, "UIButtonProfileButton" + i + "Delete", () => menu.buttonDeleteProfile(i));
            Btn(m, "UIButtonProfileButton" + i + "Edit", () => menu.buttonEditProfileName(i));
            // The save button and the name input start inactive.
            Btn(m, "UIButtonProfileButton" + i + "Save", () => menu.buttonEditProfileSave(i)).gameObject.SetActive(false);
            Child(m, "UIProfile" + i + "Input", typeof(Image), typeof(InputField)).gameObject.SetActive(false);
        }
        Btn(m, "UIButtonBack", State(1));

        m = Menu(c, "MenuCourse");
        foreach (string course in new[] { "Office", "Sewer", "Site", "Mall" })
            Btn(Child(m, "CourseButton" + course), "UIButtonCourse" + course, () => menu.buttonChangeCourse(course.ToLower()));
        Btn(m, "UIButtonBack", State(0));

        // Two level pages of nine buttons; page 2 adds the bonus level button, page 1 a tournament
        // button instead.
        foreach (int half in new[] { 1, 2 })
        {
            m = Menu(c, "MenuLevel" + half);
            Txt(Child(m, "UIStarsTotal", typeof(Image)), "StarsTotalText");
            for (int i = 1; i <= 9; i++) LevelButton(m, "LevelSelectButton" + i);
            if (half == 2) LevelButton(m, "LevelSelectButtonBonus");
            else Btn(m, "UIButtonTournament", menu.buttonStartTournament);   // the chosen course as a tournament
            // Page 1's Next goes to state 5 and page 2's Previous to state 4.
            Btn(m, half == 1 ? "UIButtonNext" : "UIButtonPrevious", State(half == 1 ? 5 : 4));
            Btn(m, "UIButtonBack", State(2));
        }

        m = Menu(c, "MenuPlayerAppearance");
        UIPlayerAppearanceScript look = Assets(m.gameObject.AddComponent<UIPlayerAppearanceScript>());
        PlayerParts(Child(m, "PlayerModel"));
        // One appearance button per Achievement element, numbered from 1 in document order.
        XElement[] parts = XDocument.Parse(Resources.Load<TextAsset>("Data/achievements").text).Descendants("Achievement").ToArray();
        for (int i = 1; i <= parts.Length; i++)
        {
            XElement a = parts[i - 1];
            // Part key, e.g. a bodypart of Head with partnumber 2 gives head-2.
            string part = a.Element("bodypart").Value.ToLower() + "-" + a.Element("partnumber").Value;
            Transform b = Btn(m, "UIPlayerAppearanceButton" + i, () => look.buttonPlayerAppearance(part));
            // The id comes from the id attribute; int.Parse throws if it is missing or not a
            // number.
            b.gameObject.AddComponent<UIPlayerAppearanceButtonScript>().id = int.Parse(a.Attribute("id").Value);
            Child(b, "PartImage", typeof(Image));
            // Body parts get a second image.
            if (part.StartsWith("body")) Child(b, "PartImage2", typeof(Image));
        }
        Btn(m, "UIButtonSave", look.buttonSavePlayerAppearance);
        LevelButton(m, "LevelSelectButtonShop");
        Btn(m, "UIButtonBack", State(0));

        m = Menu(c, "MenuOptionsGame");
        // The listener gets the Slider itself, not the new value; both text children share a name
        // but sit under different sliders.
        Txt(Sld(m, "soundVolumeSlider", s => menu.setSoundVolume(s)), "soundVolumeText");
        Txt(Sld(m, "soundVolumeSliderMusic", s => menu.setMusicVolume(s)), "soundVolumeText");
        Btn(m, "UIButtonBack", State(1));

        Btn(Menu(c, "MenuOptionsCredits"), "UIButtonBack", State(1));

        m = Menu(c, "MenuTournament");
        UIMainMenuTournamentScript tour = Assets(m.gameObject.AddComponent<UIMainMenuTournamentScript>());
        foreach (int i in new[] { 1, 2, 3, 4 })
        {
            Btn(m, "UIButtonPlayer" + i, () => tour.buttonChangePlayer(i));
            // Only player 1's avatar is shown at first.
            Child(m, "AvatarPlayer" + i, typeof(Image)).gameObject.SetActive(i == 1);
        }
        foreach (string course in new[] { "office", "sewer", "site", "mall" })
            Btn(m, "UIButtonCourse" + char.ToUpper(course[0]) + course.Substring(1), () => tour.buttonChangeCource(course));
        Btn(m, "UIButtonStart", tour.buttonStartTournament);
        Btn(m, "UIButtonBack", State(0));
        return menu;
    }

    // ---- the level scene (the same for every level name); returns its controller ----
    public static controllerScript BuildLevel(string sceneName)
    {
        controllerScript cs = Controller(IngameUI());
        // levels can still be null when BuildLevel is called without Register.
        LevelDataEntry entry = (levels ??= new LevelData()).getLevelByName(sceneName);
        // For a numbered level the build index equals its levelNumber(); bonus and shop levels get
        // their index after the numbered ones. An unknown name leaves LevelNumber and LevelName as
        // they are.
        if (entry != null) { cs.LevelNumber = Engine.scenes.IndexOf(sceneName); cs.LevelName = entry.levelName(); }
        new GameObject("EventSystem", typeof(EventSystem));
        // Layout: the ground spans x -100 to 100 with its top at y 0, the ball starts at x -20 one
        // unit above it, the checkpoint stands at x 0 and the hole covers x 18 to 22.
        Ball(new Vector3(-20, 1, 0));
        MainCamera(25).gameObject.AddComponent<HollywoodCameraScript>();
        GameObject bounds = new GameObject("BoundsSprite", typeof(SpriteRenderer));
        bounds.transform.position = new Vector3(0, 20, 0);
        // A 2000 by 1000 pixel texture at 10 pixels per unit makes a 200 by 100 unit sprite;
        // centred at y 20 it covers x -100 to 100 and y -30 to 70.
        bounds.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(2000, 1000), new Rect(0, 0, 2000, 1000), new Vector2(0.5f, 0.5f), 10);
        Box("Ground", "Untagged", new Vector3(0, -1, 0), new Vector2(200, 2), false);
        Box("Hole", "hole", new Vector3(20, 0.5f, 0), new Vector2(4, 2), true);
        Transform cp = Box("Checkpoint", "checkpoint", new Vector3(0, 2, 0), new Vector2(1, 4), true);
        // The restart position lies one unit below the checkpoint's centre, at world (0, 1, 0).
        Child(cp, "restartPosition").localPosition = new Vector3(0, -1, 0);
        Child(cp, "particles", typeof(ParticleSystem));
        return cs;
    }

    public static GameObject Ball(Vector3 position)
    {
        // Tagged Player, the tag by which the ball and contact commands and cannonScript look the
        // ball up.
        GameObject ball = new GameObject("ball", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(LineRenderer)) { tag = "Player" };
        ball.transform.position = position;
        Child(ball.transform, "LineRenderer", typeof(LineRenderer));
        Sounds(ball.transform, "Sounds");
        Child(ball.transform, "deflateParticles", typeof(ParticleSystem)).gameObject.SetActive(false);
        Child(ball.transform, "particlesExplosion", typeof(ParticleSystem));
        ballScript bs = Assets(ball.AddComponent<ballScript>());
        Assets(ball.AddComponent<dropShadow>());
        GameObject model = Engine.Prefab("PlayerModel");
        model.AddComponent<playerModelScript>();
        PlayerParts(model.transform);
        // PlayerParts must run first, or Find returns null for PlayerActivePart.
        foreach (string n in new[] { "BatParticlesDrop", "BatParticlesMoney" }) Child(model.transform.Find("PlayerActivePart"), n, typeof(ParticleSystem));
        Sounds(model.transform, "Sounds");
        bs.playerModel = model;
        bs.ballPredictor = Engine.Prefab("BallPredictor");
        bs.ballPredictor.AddComponent<SpriteRenderer>();
        bs.ballPredictor.AddComponent<ballPredictorScript>();
        bs.GhostBallPhysicTest = Engine.Prefab("GhostBall");
        bs.GhostBallPhysicTest.tag = "ghost";
        // Added in list order, so the physics and rendering components exist when the test script
        // is added.
        foreach (Type t in new[] { typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(ghostBallPhysicsTestScript) })
            bs.GhostBallPhysicTest.AddComponent(t);
        Assets(bs.GhostBallPhysicTest.GetComponent<ghostBallPhysicsTestScript>());
        return ball;
    }

    // The in-game UI prefab that the controller instantiates.
    static GameObject IngameUI()
    {
        // Every button in this UI has no listener, since Btn adds none for null.
        GameObject ui = Engine.Prefab("IngameUI");
        ui.AddComponent<RectTransform>();
        ui.AddComponent<UIIngameMenuScript>();
        Transform u = ui.transform;
        Sounds(u, "Sounds");
        Sounds(u, "Sounds2");
        Transform sm = Child(u, "SwingMeter");
        UISwingMeterScript meter = Assets(sm.gameObject.AddComponent<UISwingMeterScript>());
        meter.dotPrefab = Engine.Prefab("SwingMeterDot");
        meter.dotPrefab.AddComponent<RectTransform>();
        meter.dotPrefab.AddComponent<Image>();
        Txt(sm, "swings");
        foreach (string n in new[] { "dots", "dotsEnd", "offsetLeft", "offsetRight", "bonusStar" }) Child(sm, n, typeof(Image));
        Child(Child(u, "AirPressureMeter", typeof(Image), typeof(UIAirPressureMeterScript)), "Image", typeof(Image));
        Txt(u, "videomodetext");
        Txt(u, "BestCounter");
        Txt(u, "Swings");
        Transform mm = Child(u, "MainMenu");
        Transform p = Child(mm, "PanelMain");
        foreach (string n in new[] { "UIButtonBackToMenu", "UIButtonRestartLevel", "UIButtonNewGame", "UIButtonOptions" }) Btn(p, n, null);
        p = Child(mm, "PanelOptions");
        Btn(p, "UIButtonReturn", null);
        Txt(Sld(p, "Slider", null), "Text");
        Txt(Sld(p, "SliderMusic", null), "Text");
        // The options panel and, further down, the shop screen start inactive; LevelCompleteScreen
        // and LevelTournamentScreen stay active.
        p.gameObject.SetActive(false);
        Txt(mm, "VersionNumber");
        Btn(u, "BackToMenuButton", null);
        Btn(u, "ZoomToggleButton", null);
        Child(Btn(u, "SwitchBallButton", null), "currentBallImage", typeof(Image));
        p = Child(u, "LevelCompleteScreen");
        foreach (string n in new[] { "star1Text", "star2Text", "star3Text", "SwingsText", "LevelNameText", "SilverStarsText" }) Txt(p, n);
        foreach (string n in new[] { "UIStar1", "UIStar2", "UIStar3", "Achievement" }) Child(p, n, typeof(Image)).gameObject.SetActive(false);
        foreach (string n in new[] { "UINextLevelButton", "UIBackToLevelSelectButton", "UIMenuButton", "UIRetryButton" }) Btn(p, n, null);
        p = Child(u, "LevelTournamentScreen");
        Transform swings = Child(p, "levelswings");
        // One text per level of a course, 18 in all.
        for (int i = 1; i <= 18; i++) Txt(swings, "swingslevel" + i);
        Txt(p, "totalswings");
        Btn(p, "UINextLevelButton", null);
        Btn(p, "UIMenuButton", null);
        p = Child(u, "ShopCompleteScreen");
        Txt(p, "SilverStarsText");
        Child(p, "Achievement", typeof(Image));
        Btn(p, "UIRedoShopButton", null);
        Btn(p, "UIMenuButton", null);
        p.gameObject.SetActive(false);
        return ui;
    }

    // The GameController of every scene, with the playerData prefab (tagged player_data, with its Music source).
    static controllerScript Controller(GameObject ingameUI)
    {
        GameObject g = new GameObject("GameController") { tag = "GameController" };
        Assets(g.AddComponent<Fading>());
        controllerScript cs = g.AddComponent<controllerScript>();
        cs.ingameUI = ingameUI;
        // Controller runs for every scene, so each scene gets its own playerData prefab tagged
        // player_data.
        cs.playerData = Engine.Prefab("playerData");
        cs.playerData.tag = "player_data";
        Assets(cs.playerData.AddComponent<playerData>());
        Child(cs.playerData.transform, "Music", typeof(AudioSource));
        return cs;
    }

    static Camera MainCamera(float size)
    {
        GameObject g = new GameObject("Main Camera") { tag = "MainCamera" };
        // At z -25 the camera faces the z 0 plane, where the mouse command places its points.
        g.transform.position = new Vector3(0, 0, -25);
        Camera cam = g.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }

    static Transform Box(string name, string tag, Vector3 position, Vector2 size, bool trigger)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.position = position;
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return g.transform;
    }

    /// <summary>
    /// Shared by the appearance menu and the ball's player model, so both have the same part names.
    /// </summary>
    static void PlayerParts(Transform model)
    {
        Transform active = Child(model, "PlayerActivePart");
        foreach (string n in new[] { "PlayerHead", "PlayerBodyUpper", "PlayerBat" }) Child(active, n, typeof(SpriteRenderer));
        Child(model, "PlayerBody", typeof(SpriteRenderer));
    }

    static void LevelButton(Transform parent, string name)
    {
        // The level script sits on the container, with the button and the three star images as its
        // children.
        Transform g = Child(parent, name);
        Assets(g.gameObject.AddComponent<UILevelButtonScript>());
        Transform b = Btn(g, "UIButtonLevel", null);
        Txt(b, "starsNeededText");
        Txt(b, "LevelNumberText");
        foreach (string n in new[] { "star1", "star2", "star3" }) Child(g, n, typeof(Image));
    }

    static Transform Menu(Transform canvas, string name, bool open = false)
    {
        Transform m = Child(canvas, name, typeof(Image));
        m.gameObject.SetActive(open);
        return m;
    }

    // A soundsScript with an AudioSource and a clip for each sound name the scripts play.
    static void Sounds(Transform parent, string name)
    {
        soundsScript s = Child(parent, name, typeof(AudioSource), typeof(soundsScript)).GetComponent<soundsScript>();
        // A new list and new clips on each call, so no two Sounds objects share entries.
        s.sounds = soundNames.Select(n => new soundsScript.soundsEntry { name = n, clip = new AudioClip(n) }).ToList();
    }

    static Transform Btn(Transform parent, string name, UnityAction onClick)
    {
        Transform b = Child(parent, name, typeof(Image), typeof(Button));
        if (onClick != null) b.GetComponent<Button>().onClick.AddListener(onClick);
        return b;
    }

    static Transform Sld(Transform parent, string name, Action<Slider> onChange)
    {
        Slider s = Child(parent, name, typeof(Slider)).GetComponent<Slider>();
        // The value v is dropped and the slider itself is passed on.
        if (onChange != null) s.onValueChanged.AddListener(v => onChange(s));
        return s.transform;
    }

    static Transform Txt(Transform parent, string name) => Child(parent, name, typeof(Text));

    // A child object; under a UI object it gets a RectTransform. Components are added after parenting, so
    // children of a prefab stay assets.
    public static Transform Child(Transform parent, string name, params Type[] components)
    {
        GameObject g = new GameObject(name);
        // worldPositionStays false keeps the child's local position at zero, i.e. at its parent's
        // position.
        g.transform.SetParent(parent, false);
        // RectTransform is added before the listed components, so Image, Text and the like go onto
        // an object that already has it.
        if (parent is RectTransform) g.AddComponent<RectTransform>();
        foreach (Type t in components) g.AddComponent(t);
        return g.transform;
    }

    // What the inspector gives a script: a placeholder asset, named after the field, for each empty Sprite, AudioClip, PhysicsMaterial2D or Texture2D field.
    static T Assets<T>(T script) where T : Component
    {
        // GetFields gives only public fields of T, inherited ones included, so non-public fields
        // are not touched; T is the static type, e.g. UIMainMenuScript for the canvas script.
        foreach (var f in typeof(T).GetFields())
        {
            if (f.GetValue(script) != null) continue;
            if (f.FieldType == typeof(Sprite))
            {
                // A 64 pixel texture at 64 pixels per unit makes a sprite one world unit wide.
                Sprite s = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 64);
                s.name = f.Name;
                f.SetValue(script, s);
            }
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name));
            else if (f.FieldType == typeof(PhysicsMaterial2D)) f.SetValue(script, new PhysicsMaterial2D(f.Name));
            else if (f.FieldType == typeof(Texture2D)) f.SetValue(script, new Texture2D(1, 1) { name = f.Name });
        }
        return script;
    }
}
