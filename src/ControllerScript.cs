/*
 * Runs one level's session. On Start it finds or creates the player data object, builds the
 * in-game UI, loads the current level's star thresholds and silver stars, and collects every
 * Player-tagged ball. Swings are counted here and saved to the player data, and exploration mode
 * keeps only equal or better scores. Level changes run through coroutines that fade out, record
 * the previous and next level and its music in the player data, then load the scene. Update maps
 * keys to debug actions such as skipping, reloading or completing the level, unlocking
 * achievements, switching balls and toggling the mouse-follow camera.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

// Game controller, that holds main mechanics for in-level gameplay.
public class controllerScript : MonoBehaviour {

	public bool useIngameUI = true;
    public bool allowFootball = true;
    public bool allowBowlingball = true;
    public bool allowTennisball = true;
    public bool allowBalloon = true;

    /// <summary>
    /// Used as the key into data.swings when scores are saved.
    /// </summary>
    public int LevelNumber = 1; //Should match scene index (and be in build settings)
    public string LevelName = string.Empty;

    /// <summary>
    /// Raised by addSwing, zeroed by tryResetSwings in exploration mode, and written out by
    /// saveSwings.
    /// </summary>
    public int swings = 0;

    /// <summary>
    /// These are defaults only; Start overwrites all four thresholds from data.currentLevel when a
    /// level entry is found.
    /// </summary>
    public int swingsThreeStars = 1;
    public int swingsTwoStars = 2;
    public int swingsOneStar = 4;
    public int swingsBonus = 2;
    /// <summary>
    /// Set by both levelChange coroutines. Only the changeLevel overloads check it; reloadLevel and
    /// backToMenu start a change regardless.
    /// </summary>
    private bool levelChangeInProgress = false;

    [HideInInspector]
    public static string versionNumber = "Demo 1.1 13-03-2018";

    [HideInInspector]
	public GameObject levelcompletescreen;
    [HideInInspector]
    public GameObject leveltournamentscreen;
    
    public GameMode.gamemode currentMode;

    public GameObject ingameUI;
    public GameObject ui;
	private UIIngameMenuScript uiscript;
	private UnityEngine.UI.Text swingCounter;
	private UnityEngine.UI.Text parCounter;
	private UnityEngine.UI.Text bestCounter;
	private GameObject swingmeter;
	public List<soundsScript> soundsInLevel = new List<soundsScript>();

    public ballScript bs; // Attached ball script

	public playerData data; // Player profile

    public GameObject playerData; // Player profile data, this will be inherited by all levels

    private GameObject mainMenuScreen; // In-game menu
    public bool mainMenuOpen = false;

    private int latestLevel = 1; // Latest known level that player has completed before entering current level.
    
    public bool[] silverStars;
    
    public Achievements achievements; // Holds levels Achievement-related stuff
    public int achievementUnlocked = 0;

    public soundsScript soundScript;

    private soundsScript soundScript2; // When sounds can clash, create two sound objects -> fluid sfx

    public GameObject activeBall; // The ball which currently has our focus

    public GameObject[] ballsArray; // All ball types that are active at once
    /// <summary>
    /// Index into ballsArray; switchActiveBalls advances it and wraps it back to 0.
    /// </summary>
    private int ballsArrayCounter = 0; // Type of ball we're using

    private bool mouseFollowCamera; // Camera will target mouse movement

    // Use this for initialization
    void Start()
	{

        // If can't find playerData, instantiate one
        if (GameObject.Find("playerData(Clone)") == null)
            Object.Instantiate(this.playerData);

        // Get our player data object
        data = GameObject.Find("playerData(Clone)").GetComponent<playerData>();
        // The lookup above finds the data object by the name Unity gives an instantiated prefab
        // copy, with the (Clone) suffix. Mode and achievements are then copied from it, so this
        // level starts in whatever mode the data holds.
        currentMode = data.currentMode;
        achievements = data.achievements;

		// Instantiate UI and get scripts and assets
		if (ingameUI)
		{
			if (useIngameUI) {
				// The UI is built only when a prefab is assigned and useIngameUI is set; uiscript,
				// both sound scripts and swingmeter are assigned nowhere else in this class.
				ui = Instantiate (ingameUI, new Vector3 (0f, 0f, 0f), Quaternion.identity);
				uiscript = ui.GetComponent<UIIngameMenuScript> ();
				ui.transform.SetParent (this.transform);
                soundScript = ui.transform.Find ("Sounds").GetComponent<soundsScript>();
                soundScript2 = ui.transform.Find("Sounds2").GetComponent<soundsScript>();
                swingmeter = ui.transform.Find("SwingMeter").gameObject;

                this.gameObject.AddComponent<VideoModeScript>(); // video mode script replacing in-game VS screen / pause menu
            }
		}

        // For debug.
        if (data.currentLevel == null)
        {
            // Finds the level by the active scene's name when no level entry was set before this
            // scene loaded.
            data.currentLevel = data.levels.getLevelByName(SceneManager.GetActiveScene().name);
        }

        // Update default swing limits.
        if (data.currentLevel != null)
        {
            this.swingsOneStar = data.currentLevel.onestar;
            this.swingsTwoStars = data.currentLevel.twostars;
            this.swingsThreeStars = data.currentLevel.threestars;
            this.swingsBonus = data.currentLevel.achievementstars;

            // There are a fixed 20 slots, and slot i is filled only when i is below the level's
            // silverstars count. For example, silverstars 3 looks up stars 1 to 3 into slots 0 to
            // 2 and leaves the rest false.
            this.silverStars = new bool[20];
            for (int i = 0; i < this.silverStars.Length; i++)
            {
                if (data.currentLevel.silverstars > i)
                {
                    this.silverStars[i] = data.hasSilverStar(data.currentLevel, i + 1);
                }
            }
        }

        // Get ball objects
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            // The first ball found becomes the active one; bs is taken from a Player-tagged ball
            // by a separate lookup.
            ballsArray = GameObject.FindGameObjectsWithTag("Player");
            activeBall = ballsArray[0];
            bs = GameObject.FindGameObjectWithTag("Player").GetComponent<ballScript>();
        }

    }

    /// <summary>
    /// Lets other code change the focused ball while keeping activeBall and bs in step.
    /// </summary>
    public void SetNetworkPlayerBall(GameObject b)
    {
        activeBall = b;
        bs = b.GetComponent<ballScript>();
    }
    
	// Update is called once per frame
	void Update()
	{
        if(data)
        {
            if (Input.GetKeyDown(KeyCode.N)) // DEBUG - Skip level
            {
                // Goes through changeLevel, so the key is ignored while a change is already
                // running.
                changeLevel(data.levels.getNextLevel(data.currentLevel));
            }
            else if (Input.GetKeyDown(KeyCode.R)) // Reload level. Bypasses the main menu level, if tournament: saves swings
            {
                reloadLevel();
            }
            else if (Input.GetKeyDown("escape")) // Toggle main menu open & close
            {
                // playerControl opens the menu at once but closes it after a short delay.
                playerControl(!mainMenuOpen);
            }
            else if (Input.GetKeyDown(KeyCode.M)) // Complete the level with "Masters" score
            {
                // Forces the swing count to 2 before completing, so the completion screens see
                // that count.
                swings = 2;
                completeLevel();
            }
            else if (Input.GetKeyDown(KeyCode.A)) // Unlock achievements
            {
                unlockAllAchievements();
            }
            else if (Input.GetKeyDown(KeyCode.S)) // Switch active ball
            {
                switchActiveBalls();
            }
            else if (Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.O)) // Switch camera-mouse follow
            {
                switchMouseFollow();
            }

            // While mouse-follow is on, the ball is deactivated every frame, so it stays inactive
            // until follow is switched off.
            if(mouseFollowCamera) // Mouse-follow is on
            {
                bs.deactivateBall(false);
            }

        }
	}
	

    // Level is completed, do everything necessary to do it correctly
	public void completeLevel()
	{
        // The game mode decides which UI completion routine runs; any other mode only logs an
        // error.
        soundScript2.play("levelfinished", 0.3f);

        if (currentMode == GameMode.gamemode.EXPLORATION)
        {
            uiscript.completeLevelExploration();
        }
        else if (currentMode == GameMode.gamemode.TOURNAMENT)
        {
            uiscript.completeLevelTournament();
        }
        else
        {
            Debug.LogError("Current game mode is not supported! Mode: " + currentMode);
        }

    }

    /// <summary>
    /// Adds up every stored per-level swing count in the player data; returns 0 when none are
    /// stored.
    /// </summary>
    public int getTotalSwings()
    {
        int totalSwings = 0;
        foreach (KeyValuePair<int, int> entry in data.swings)
        {
            totalSwings += entry.Value;
        }
        return totalSwings;
    }

    /// <summary>
    /// Updates both the player data and this controller's copy so the two agree.
    /// </summary>
    public void changeGameMode(GameMode.gamemode mode)
    {
        data.setGameMode(mode);
        this.currentMode = mode;
    }

    // Move player to next level on the list
    public void changeLevel()
    {
        // The next level comes from the level list relative to data.currentLevel; a null result
        // makes the coroutine load scene 0 at once.
        if (!levelChangeInProgress)
        {
            StartCoroutine(levelChange(data.levels.getNextLevel(data.currentLevel)));
        }
    }

    public void changeLevel(LevelDataEntry ld)
    {
        if (!levelChangeInProgress)
        {
            StartCoroutine(levelChange(ld));
        }
    }

    public void reloadLevel()
    {
        // Tournament mode saves the swings so far before restarting; exploration mode does not.
        if(currentMode == GameMode.gamemode.TOURNAMENT)
        {
            saveSwings();
        }

        StartCoroutine(levelChange(data.currentLevel));
    }

    // Reset swings if we're in exploration mode
    public void tryResetSwings()
    {
        // Also refreshes the swing meter so the display matches the zeroed count.
        if (this.currentMode == GameMode.gamemode.EXPLORATION)
        {
            this.swings = 0;
            swingmeter.GetComponent<UISwingMeterScript>().updateSwingMeter();
        }
    }

    /// <summary>
    /// Scene 0 is the main menu; the flag in the player data tells that scene to open level
    /// selection.
    /// </summary>
    public void backToMenu(bool openLevelSelect)
    {
        if (openLevelSelect)
        {
            data.openLevelSelectionMenu = true;
        }

        StartCoroutine(levelChange(0));
    }

    private IEnumerator levelChange(int LevelNum)
    {
        this.levelChangeInProgress = true;

        // Waits for the duration BeginFade returns before switching levels, so the fade finishes
        // before the scene is replaced.
        float fadeTime = this.GetComponent<Fading>().BeginFade(1);

        yield return new WaitForSeconds(fadeTime);

        if (SceneManager.sceneCountInBuildSettings < LevelNum) // level doesn't exist
        {
            LevelNum = 0; // go to main menu
        }

        // Saves the scene transition index here
        data.lastLevel = data.currentLevel;
        data.currentLevel = data.levels.getLevelByNumber(LevelNum);
        data.playMusic(data.currentLevel); // before we transition, assign the level's music

        SceneManager.LoadScene(LevelNum);
        
    }

    private IEnumerator levelChange(LevelDataEntry ld)
    {

        // A null entry loads scene 0 at once, with no fade and without setting
        // levelChangeInProgress.
        if (ld == null)
        {
            SceneManager.LoadScene(0);
            yield break;
        }

        this.levelChangeInProgress = true;

        float fadeTime = this.GetComponent<Fading>().BeginFade(1);

        yield return new WaitForSeconds(fadeTime);
        
        // Saves the scene transition index here
        data.lastLevel = data.currentLevel;
        data.currentLevel = ld;
        data.playMusic(ld); // before we transition, assign the level's music

        // Loads the scene by the entry's name rather than by build index.
        SceneManager.LoadScene(ld.levelName());
    }

    // Add swing
    public void addSwing()
	{
        this.swings += 1;

        swingmeter.GetComponent<UISwingMeterScript>().prepareUpdate("controller"); // Activate animation
    }


    // Saves swings to player data
    public void saveSwings()
	{
        //if we are in exploration mode, do not save the high score
        if (this.currentMode == GameMode.gamemode.EXPLORATION)
        {
            // In exploration mode the save is skipped only when a stored score exists, is nonzero
            // and is lower than the new count. For example, stored 3 and new 5 returns early,
            // while stored 0 and new 5 saves. Ties and better scores are always saved.
            if (data.swings.ContainsKey(LevelNumber) && data.swings[LevelNumber] < swings)
            {
                if (data.swings[LevelNumber] != 0) // Hotfix for accidentialy locking levels in exploration -mode.
                {
                    // score is worse than the high score, so do not save the score
                    return;
                }

            }
        }
				
        // tournament mode case OR better score than high score in exploration mode
        data.saveSwings(LevelNumber, swings);

    }

    /// <summary>
    /// Writes 100 swings for level numbers 0 to 99 so every one has a stored score, then returns to
    /// the menu.
    /// </summary>
    public void unlockLevels()
    {
        for (int i = 0; i < 100; i++)
        {
            data.swings[i] = 100;
        }
        backToMenu(false);
    }

    private void unlockAllAchievements()
    {
        for(int i = 0; i < Achievements.achievements.Count; i++)
        {
            Achievements.achievements[i].unlockAchievement();
        }
    }

    /// <summary>
    /// Opening applies immediately; closing goes through a coroutine, so mainMenuOpen stays true
    /// for another 0.1 seconds.
    /// </summary>
    private void playerControl(bool toggle) // handles in-game pause menu's toggle state
    {
        if (toggle)
        {
            mainMenuOpen = toggle;
        }
        else
        {
            StartCoroutine(playerControlIEnum(toggle));
        }
    }

    IEnumerator playerControlIEnum(bool toggle)
    {
        yield return new WaitForSeconds(0.1f); // bugfix if we toggle pause menu faster than Time.TimeScale DoFixedUpdate?
        mainMenuOpen = toggle;
    }

    private void switchActiveBalls() // DEBUG
    {
        // Wraps after the last ball; with 3 balls, for example, the index goes 1, 2, 0.
        ballsArrayCounter += 1;

        if (ballsArray.Length <= ballsArrayCounter)
            ballsArrayCounter = 0;


        for (int i = 0; i < ballsArray.Length; i++)
        {
            GameObject b = ballsArray[i];
            // Every ball is hard-reset and made non-kinematic, and every ball except the newly
            // active one has its player model hidden.
            b.GetComponent<ballScript>().deactivateBall(true); // hard reset
            b.GetComponent<Rigidbody2D>().isKinematic = false;

            if(i != ballsArrayCounter)
            {
                b.GetComponent<ballScript>().currentPlayerModel.GetComponent<playerModelScript>().hide(); // hide player models of PA non-active balls
            }
        }

        activeBall = ballsArray[ballsArrayCounter];
        bs = activeBall.GetComponent<ballScript>(); // the ball that mouse-follow and the camera switch off and on
        Camera.main.GetComponent<HollywoodCameraScript>().bs = bs;
        activeBall.GetComponent<ballScript>().activateBall();

        // Queues a follow action for the new ball on the main camera; all parameters are passed as
        // strings.
        CameraAction a = new CameraAction("follow","0", Camera.main.gameObject); // priority
        a.addParameter("defaultBall", "true");
        a.addParameter("ballActive", "true");
        a.addParameter("zoomAllowed", "true");

        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<HollywoodCameraScript>().addCameraAction(a);

    }

    private void switchMouseFollow()
    {
        if (!mouseFollowCamera)
        {
            // Switching on queues a mousefollow2 action with damp 1 and zoom disabled; switching
            // off asks the camera script for its default action.
            CameraAction a = new CameraAction("mousefollow2", "999999", Camera.main.gameObject); // priority
            a.addParameter("damp", "1");
            a.addParameter("zoomAllowed", "false");

            Camera.main.GetComponent<HollywoodCameraScript>().addCameraAction(a);

            this.mouseFollowCamera = true;
        }
        else
        {
            this.mouseFollowCamera = false;
            Camera.main.GetComponent<HollywoodCameraScript>().addDefaultAction();
        }
    }
}
