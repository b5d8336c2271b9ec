/*
 * Runs the in-game overlay. Start finds the tagged game controller, fills the best-score counter
 * and attaches listeners to the pause menu, result screens and option sliders found among this
 * object's children. Each frame, Update grows the pause menu toward full scale while the
 * controller's pause flag is set and shrinks it to zero otherwise. It also grows the
 * level-complete screen, its stars and badge, and the tournament screen once they are active. The
 * public completeLevel methods fill in result texts, save swings and show the matching screen, and
 * setStars reveals the stars one at a time. Start must run before those methods, since they rely
 * on cs and on the screens it finds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIIngameMenuScript : MonoBehaviour
{
    /// <summary>
    /// Found in setCounter: it shows the stored best swings in exploration mode, or the total
    /// swings and current player number in tournament mode.
    /// </summary>
    private Text bestCounter;
    /// <summary>
    /// Set from the object tagged "GameController" in Start; almost every method reads or saves
    /// data through it, so it must be set before any of them run.
    /// </summary>
    private controllerScript cs;
    private GameObject mainMenuScreen;
    
    /// <summary>
    /// Assigned in setPauseMenuActions, which hides it at zero scale; Update then grows it once
    /// completeLevelExploration activates it.
    /// </summary>
    [HideInInspector]
    public GameObject levelcompletescreen;
    /// <summary>
    /// Assigned only in completeShoplevel, which looks it up again on each call; Update never
    /// animates it.
    /// </summary>
    [HideInInspector]
    public GameObject levelshopscreen;
    /// <summary>
    /// Assigned and hidden at zero scale in setPauseMenuActions, then shown by
    /// completeLevelTournament and grown by Update.
    /// </summary>
    [HideInInspector]
    public GameObject leveltournamentscreen;
    
    public bool mainMenuOpen { get { return cs.mainMenuOpen; } set { cs.mainMenuOpen = value; } } // the controller's pause state, which Escape toggles too

	// Use this for initialization
	void Start () {
        // Order matters: setCounter and setPauseMenuActions both read cs, and setPauseMenuActions
        // also needs mainMenuScreen, so both lookups come before those calls.
        cs = GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>();
        setCounter();
        mainMenuScreen = transform.Find("MainMenu").gameObject;
        setPauseMenuActions();
	}
	
	// Update is called once per frame
	void Update () {
	    if (mainMenuOpen)
        {
            // Grows 3 units per second, so from zero it reaches full size in about a third of a
            // second; only x is checked, so the last step can overshoot 1 slightly, e.g. by up to
            // 0.05 at 60 frames per second.
            if (mainMenuScreen.transform.localScale.x < 1)
            {
                mainMenuScreen.transform.localScale += new Vector3(Time.deltaTime * 3, Time.deltaTime * 3, Time.deltaTime * 3);
            }
        }
        else
        {
            // Zero still passes this check, so each closed frame subtracts and then snaps back to
            // zero, which keeps the scale from going negative.
            if (mainMenuScreen.transform.localScale.x >= 0)
            {
                mainMenuScreen.transform.localScale -= new Vector3(Time.deltaTime * 3, Time.deltaTime * 3, Time.deltaTime * 3);
                if (mainMenuScreen.transform.localScale.x < 0.1f)
                {
                    mainMenuScreen.transform.localScale = Vector3.zero;
                }
            }
        }

        // The screen and each child grow at 2 per second, about half a second from zero; each
        // child grows only after setStars has activated it and set it back to zero scale.
        if (levelcompletescreen)
        {
            if (levelcompletescreen.activeSelf)
            {
                if(levelcompletescreen.transform.localScale.x < 1)
                {
			        levelcompletescreen.transform.localScale += new Vector3(Time.deltaTime * 2, Time.deltaTime * 2, Time.deltaTime * 2);
                }
            }
            if (levelcompletescreen.transform.Find("UIStar1").transform.localScale.x < 1&&levelcompletescreen.transform.Find("UIStar1").gameObject.activeSelf)
            {
                levelcompletescreen.transform.Find("UIStar1").transform.localScale += new Vector3(Time.deltaTime * 2, Time.deltaTime * 2, Time.deltaTime * 2);
            }
            if (levelcompletescreen.transform.Find("UIStar2").transform.localScale.x < 1 && levelcompletescreen.transform.Find("UIStar2").gameObject.activeSelf)
            {
                levelcompletescreen.transform.Find("UIStar2").transform.localScale += new Vector3(Time.deltaTime * 2, Time.deltaTime * 2, Time.deltaTime * 2);
            }
            if (levelcompletescreen.transform.Find("UIStar3").transform.localScale.x < 1 && levelcompletescreen.transform.Find("UIStar3").gameObject.activeSelf)
            {
                levelcompletescreen.transform.Find("UIStar3").transform.localScale += new Vector3(Time.deltaTime * 2, Time.deltaTime * 2, Time.deltaTime * 2);
            }
            if (levelcompletescreen.transform.Find("Achievement").transform.localScale.x < 1 && levelcompletescreen.transform.Find("Achievement").gameObject.activeSelf)
            {
                levelcompletescreen.transform.Find("Achievement").transform.localScale += new Vector3(Time.deltaTime * 2, Time.deltaTime * 2, Time.deltaTime * 2);
            }
            
        }

        // Same half-second grow-in as the level-complete screen, but only while the screen is
        // active.
        if (leveltournamentscreen&&leveltournamentscreen.activeSelf)
        {
            if (leveltournamentscreen.transform.localScale.x < 1)
            {
                leveltournamentscreen.transform.localScale += new Vector3(Time.deltaTime * 2, Time.deltaTime * 2, Time.deltaTime * 2);
            }
        }
	}

    public void completeLevelExploration()
    {
        levelcompletescreen.transform.Find("star1Text").GetComponent<Text>().text = "max swings: " + cs.swingsOneStar;
        levelcompletescreen.transform.Find("star2Text").GetComponent<Text>().text = "max swings: " + cs.swingsTwoStars;
        levelcompletescreen.transform.Find("star3Text").GetComponent<Text>().text = "max swings: " + cs.swingsThreeStars;
        levelcompletescreen.transform.Find("SwingsText").GetComponent<Text>().text = cs.swings+"";
        levelcompletescreen.transform.Find("LevelNameText").GetComponent<Text>().text =
            "Level " + cs.data.currentLevel.course + "-" + cs.data.currentLevel.level;

        // Saves when there is no entry, when the stored count is higher, or when it is 0;
        // setCounter seeds missing entries with 0, so 0 means no best yet. For example, stored 5
        // and current 4 saves, while stored 3 and current 4 keeps 3.
        if (!cs.data.swings.ContainsKey(cs.LevelNumber)
            || cs.data.swings[cs.LevelNumber] > cs.swings || cs.data.swings[cs.LevelNumber]==0)
        {
            cs.saveSwings();
        }
        levelcompletescreen.SetActive(true);
        // The coroutine reveals the stars over about 1.2 seconds while the rest of this method
        // carries on at once.
        StartCoroutine(setStars());

        // Reaching the bonus saves the silver stars and shows the badge right away; setStars later
        // resets its scale to zero when achievementUnlocked is nonzero, which replays its grow-in.
        if (cs.swings <= cs.swingsBonus)
        {
            cs.data.saveSilverStars(cs.silverStars);
            levelcompletescreen.transform.Find("Achievement").gameObject.SetActive(true);
        }
        // Read after the save above, so the count includes stars earned on this run.
        levelcompletescreen.transform.Find("SilverStarsText").GetComponent<Text>().text = cs.data.getSilverStarsCountOfCurrentLevel() + "/" + cs.data.currentLevel.silverstars;

        int totalStars = cs.data.getTotalStars(); // this level's stars are already saved above

        if(totalStars >= cs.LevelNumber*2) // what the level select asks of the next level
        {
            // For example, level 3 needs at least 6 total stars; exactly one of the two buttons is
            // left active.
            levelcompletescreen.transform.Find("UINextLevelButton").gameObject.SetActive(true);
            levelcompletescreen.transform.Find("UIBackToLevelSelectButton").gameObject.SetActive(false);
        }else
        {
            levelcompletescreen.transform.Find("UIBackToLevelSelectButton").gameObject.SetActive(true);
            levelcompletescreen.transform.Find("UINextLevelButton").gameObject.SetActive(false);
        }
    }

    public void completeLevelTournament()
    {
        // Unlike exploration mode, the count is saved whether or not it beats the stored one.
        cs.saveSwings();
        
        leveltournamentscreen.SetActive(true);
        // With course 2, for example, i = 1 maps to level 19 and i = 18 to level 36.
        for(int i =1;i<=18;i++)
        {
            int n = (cs.data.currentLevel.course - 1) * 18 + i; // the course's level number
            if (cs.data.swings.ContainsKey(n))
            {
                leveltournamentscreen.transform.Find("levelswings").Find("swingslevel" + i).GetComponent<Text>().text = cs.data.swings[n] + "";
            }else
            {
                // Levels not yet played in this course get a blank cell.
                leveltournamentscreen.transform.Find("levelswings").Find("swingslevel" + i).GetComponent<Text>().text = string.Empty;
            }
        }
        leveltournamentscreen.transform.Find("totalswings").GetComponent<Text>().text = cs.getTotalSwings() + "";

        Button btn = leveltournamentscreen.transform.Find("UINextLevelButton").GetComponent<Button>();
        // Clearing first means that calling this again leaves only one runtime click handler.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => {
            // When the current player number equals the player count, the round moves to the next
            // level; otherwise the same level reloads for the next player. advanceToNextPlayer
            // runs after either call.
            if (cs.data.mpCurrentPlayer == cs.data.mpPlayers)
            {
                cs.changeLevel();
            }
            else
            {
			    cs.reloadLevel();
            }
            cs.data.advanceToNextPlayer();
		});
    }

    public void completeShoplevel()
    {
        // Looked up on each call, unlike the other screens, which are found in
        // setPauseMenuActions.
        levelshopscreen = transform.Find("ShopCompleteScreen").gameObject;
        levelshopscreen.SetActive(true);
        
        levelshopscreen.transform.Find("SilverStarsText").GetComponent<Text>().text = cs.data.getSilverStars()+"";
        
        Button btn = levelshopscreen.transform.Find("UIRedoShopButton").GetComponent<Button>();
        btn.onClick.RemoveAllListeners();
        // A redo needs more than 3 silver stars: with 4 the button reloads the level, and with 3
        // it is disabled.
        if (cs.data.getSilverStars() > 3) { 
            btn.onClick.AddListener(() => {
			    cs.reloadLevel();
		    }); 
        }else
        {
            btn.interactable = false;
        }
        btn = levelshopscreen.transform.Find("UIMenuButton").GetComponent<Button>();
        btn.onClick.AddListener(() => {
			    cs.backToMenu(false);
		    });
    }

    IEnumerator setStars()
    {
        // Star 1 always appears; stars 2 and 3 appear only when swings are at or under their
        // limits. Each active star is set to zero scale so Update grows it.
        yield return new WaitForSeconds(0.3f);
        levelcompletescreen.transform.Find("UIStar1").gameObject.SetActive(true);
        levelcompletescreen.transform.Find("UIStar1").transform.localScale = Vector3.zero;
        cs.soundScript.play("star", 0.3f);
        yield return new WaitForSeconds(0.3f);
        // A star that is not earned is deactivated, and Update skips inactive stars.
        levelcompletescreen.transform.Find("UIStar2").gameObject.SetActive(cs.swings <= cs.swingsTwoStars);
        levelcompletescreen.transform.Find("UIStar2").transform.localScale = Vector3.zero;
        if (cs.swings <= cs.swingsTwoStars) { cs.soundScript.play("star", 0.3f); }
        yield return new WaitForSeconds(0.3f);
        levelcompletescreen.transform.Find("UIStar3").gameObject.SetActive(cs.swings <= cs.swingsThreeStars); 
        levelcompletescreen.transform.Find("UIStar3").transform.localScale = Vector3.zero;
        if (cs.swings <= cs.swingsThreeStars) { cs.soundScript.play("star", 0.3f); }
        yield return new WaitForSeconds(0.3f);
        // The badge is handled only when achievementUnlocked is nonzero; it is shown and played
        // only when swings are within the bonus limit.
        if (cs.achievementUnlocked != 0)
        {
            if (cs.swings <= cs.swingsBonus)
            {
                cs.soundScript.play("achievement", 0.3f);
            }
            levelcompletescreen.transform.Find("Achievement").gameObject.SetActive(cs.swings <= cs.swingsBonus);
            levelcompletescreen.transform.Find("Achievement").transform.localScale = Vector3.zero;
        }
    }

    private void setCounter()
    {
        bestCounter = transform.Find("BestCounter").GetComponent<Text>();
        // In exploration mode a missing entry is seeded with 0 so the read below works;
        // completeLevelExploration treats that 0 as no record.
        if (cs.currentMode == GameMode.gamemode.EXPLORATION)
        {
            if (!cs.data.swings.ContainsKey(cs.LevelNumber))
            {
                cs.data.swings[cs.LevelNumber] = 0;
            }
            bestCounter.text = cs.data.swings[cs.LevelNumber] + "";
        }else if(cs.currentMode == GameMode.gamemode.TOURNAMENT)
        {
            // In tournament mode the labels are swapped, and a level already in the dictionary
            // starts from its stored swing count.
            transform.Find("Swings").GetComponent<Text>().text = "Total:" + "\n" + "Player:";
            bestCounter.text = cs.getTotalSwings()+"\n"+cs.data.mpCurrentPlayer;
            
            if (cs.data.swings.ContainsKey(cs.LevelNumber))
            {
                cs.swings = cs.data.swings[cs.LevelNumber];
            }
        }
    }

    /// <summary>
    /// Attaches the button and slider listeners, finds both result screens and hides them at zero
    /// scale, and starts the pause menu at zero scale.
    /// </summary>
    private void setPauseMenuActions()
    {
        Button btn;
        //Pause Menu
        btn = transform.Find("BackToMenuButton").GetComponent<Button>();
        btn.onClick.AddListener(() => {
            // Opening the pause menu is immediate; closing goes through playerControl's 0.1-second
            // delay.
            playerControl(!mainMenuOpen);
        });
        btn = transform.Find("ZoomToggleButton").GetComponent<Button>();
        btn.onClick.AddListener(() => {
            buttonActionToggleZoom();
        });
        btn = transform.Find("SwitchBallButton").GetComponent<Button>();
        btn.onClick.AddListener(() => {
            buttonActionSwitchBall();
        });
        btn = mainMenuScreen.transform.Find("PanelMain").Find("UIButtonBackToMenu").GetComponent<Button>();
        // With useIngameUI off the button is hidden, though its listener below is still attached.
        if (!cs.useIngameUI)
        {
            mainMenuScreen.transform.Find("PanelMain").Find("UIButtonBackToMenu").gameObject.SetActive(false);
        }
        btn.onClick.AddListener(() => {
            
            // In tournament mode the swing count is saved before leaving, so the progress is kept.
            if (cs.currentMode == GameMode.gamemode.TOURNAMENT)
            {
                cs.saveSwings();
            }

            cs.backToMenu(false);
		}); 
        btn = mainMenuScreen.transform.Find("PanelMain").Find("UIButtonRestartLevel").GetComponent<Button>();
        btn.onClick.AddListener(() => {
			cs.reloadLevel();
		});

        //level complete screen
        levelcompletescreen = transform.Find("LevelCompleteScreen").gameObject;
        levelcompletescreen.transform.localScale = Vector3.zero;
        levelcompletescreen.SetActive(false);
        
        btn = levelcompletescreen.transform.Find("UINextLevelButton").GetComponent<Button>();
        btn.onClick.AddListener(() => {
			cs.changeLevel();
		}); 
        btn = levelcompletescreen.transform.Find("UIBackToLevelSelectButton").GetComponent<Button>();
        btn.onClick.AddListener(() => {
			cs.backToMenu(true);
		});
        btn = levelcompletescreen.transform.Find("UIMenuButton").GetComponent<Button>();
        btn.onClick.AddListener(() => {
			cs.backToMenu(false);
		});
        btn = levelcompletescreen.transform.Find("UIRetryButton").GetComponent<Button>();
        btn.onClick.AddListener(() => {
			cs.reloadLevel();
		});

        //leveltournamentscreen
        leveltournamentscreen = transform.Find("LevelTournamentScreen").gameObject;
        leveltournamentscreen.transform.localScale = new Vector3(0,0,0);
        leveltournamentscreen.SetActive(false);
        
        btn = leveltournamentscreen.transform.Find("UIMenuButton").GetComponent<Button>();
        btn.onClick.AddListener(() => {
			cs.backToMenu(false);
		});

        mainMenuScreen.transform.localScale = new Vector3(0, 0, 0);

        btn = mainMenuScreen.transform.Find("PanelMain").Find("UIButtonNewGame").GetComponent<Button>();
        // The new-game button closes the menu only when useIngameUI is on; otherwise it gets no
        // listener here.
        if (cs.useIngameUI)
        {
            btn.onClick.AddListener(() =>
            {
                playerControl(false);
            });
        }
        btn = mainMenuScreen.transform.Find("PanelMain").Find("UIButtonOptions").GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            toggleOptionsMenu(true);
        });
        btn = mainMenuScreen.transform.Find("PanelOptions").Find("UIButtonReturn").GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            toggleOptionsMenu(false);
        });
        // In Unity, setting Slider.value from code fires onValueChanged when the value changes, so
        // toggleOptionsMenu's loading of the stored volumes also runs these handlers.
        Slider v = mainMenuScreen.transform.Find("PanelOptions").Find("Slider").GetComponent<Slider>();
        v.onValueChanged.AddListener((float a) => {
            setVolumeSlider();
        });
        Slider m = mainMenuScreen.transform.Find("PanelOptions").Find("SliderMusic").GetComponent<Slider>();
        m.onValueChanged.AddListener((float a) => {
            setVolumeSliderMusic();
        });
        mainMenuScreen.transform.Find("VersionNumber").GetComponent<Text>().text = controllerScript.versionNumber;
    }

    void buttonActionToggleZoom()
    {
        Camera.main.GetComponent<HollywoodCameraScript>().toggleZoom();
    }

    void buttonActionSwitchBall()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<ballScript>().SwitchBall();
    }

    void playerControl(bool toggle)
    {
        // True sets the pause flag at once; false clears it 0.1 seconds later through
        // playerControlIEnum.
        if (toggle)
        {
            mainMenuOpen = true;
        }
        else
        {
            StartCoroutine(playerControlIEnum(toggle));
        }
    }

	IEnumerator playerControlIEnum(bool toggle)
	{
		yield return new WaitForSeconds(0.1f);
		mainMenuOpen = toggle;
	}

    void toggleOptionsMenu(bool show)
    {
        // Swaps the main panel and the options panel, then loads the stored volumes into both
        // sliders; the labels show percent, e.g. 0.75 shows as 75.
        mainMenuScreen.transform.Find("PanelMain").gameObject.SetActive(!show);
        mainMenuScreen.transform.Find("PanelOptions").gameObject.SetActive(show);

        Slider slider = mainMenuScreen.transform.Find("PanelOptions").Find("Slider").GetComponent<Slider>();
        slider.value = cs.data.getVolume("sound");
        mainMenuScreen.transform.Find("PanelOptions").Find("Slider").Find("Text").GetComponent<Text>().text = "Sound Volume: " + Mathf.Round(cs.data.getVolume("sound") * 100);
        Slider mslider = mainMenuScreen.transform.Find("PanelOptions").Find("SliderMusic").GetComponent<Slider>();
        mslider.value = cs.data.getVolume("music");
        mainMenuScreen.transform.Find("PanelOptions").Find("SliderMusic").Find("Text").GetComponent<Text>().text = "Music Volume: " + Mathf.Round(cs.data.getVolume("music") * 100);
    }

    void setVolumeSlider()
    {
        Slider slider = mainMenuScreen.transform.Find("PanelOptions").Find("Slider").GetComponent<Slider>();
        cs.data.setVolume("sound", slider.value);
        mainMenuScreen.transform.Find("PanelOptions").Find("Slider").Find("Text").GetComponent<Text>().text = "Sound Volume: " + Mathf.Round(slider.value * 100);
        // Sound volume is stored and also applied to each script in cs.soundsInLevel.
        foreach(soundsScript ss in cs.soundsInLevel)
        {
            ss.setVolume(slider.value);
        }
    }

    void setVolumeSliderMusic()
    {
        Slider slider = mainMenuScreen.transform.Find("PanelOptions").Find("SliderMusic").GetComponent<Slider>();
        // Music volume is only stored and shown here; no object's volume is changed.
        cs.data.setVolume("music", slider.value);
        mainMenuScreen.transform.Find("PanelOptions").Find("SliderMusic").Find("Text").GetComponent<Text>().text = "Music Volume: " + Mathf.Round(slider.value * 100);
    }
}
