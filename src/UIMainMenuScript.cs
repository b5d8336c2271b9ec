/*
 * Drives a main menu made of child windows. Each state change swaps which window is shown, and
 * moveWindow shrinks the outgoing window while growing the incoming one every frame. Update waits
 * until the controller's data object exists. It then fills the continue button and the
 * active-profile label once, may jump straight to the first level page of the last played course,
 * and starts music once. Level pages are built from the course's level list: a level opens if
 * swings above zero are recorded for it, or if the total star count reaches twice its number minus
 * one.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Audio;
using UnityEngine.Networking;

public class UIMainMenuScript : MonoBehaviour {

	controllerScript cs;

	/// <summary>
	/// buttonChangeState casts a plain int to this enum, so reordering the members changes which
	/// window a UI button opens.
	/// </summary>
	public enum menustate { MAIN, OPTIONS, COURSE, GAMEMODE, LEVEL1, LEVEL2, CHEATS, PROFILES, APPEARANCE,GAMEOPTIONS,CREDITS, TOURNAMENT,GAMEMODEMULTIPLAYER, COUNT };
	menustate currentState;

	/// <summary>
	/// Zero-based course index (office 0 to mall 3, as set in buttonChangeCourse); a course's level
	/// numbers are offset by 18 times this value.
	/// </summary>
	int courseLevelMultiplier = 0;

	/// <summary>
	/// Stays false until setContinueButtonValues runs, so Update keeps polling for cs.data until
	/// then.
	/// </summary>
	bool continueButtonLoaded = false;

	public Sprite lockedCourse;

	public Sprite buttonProfileSprite;
	public Sprite buttonProfileActiveSprite;
	public Sprite buttonProfileDeleteSprite;
	public Sprite buttonProfileDeleteActiveSprite;

	/// <summary>
	/// windowOut is the window being shrunk away and windowIn the one growing in; setWindows shifts
	/// windowIn into windowOut before picking the new one.
	/// </summary>
	Transform windowOut;
	Transform windowIn;

	public Sprite ballSprite;
	GameObject ballPointer;

	soundsScript soundScript;
	/// <summary>
	/// Makes Update start the music only on the first frame where cs.data exists.
	/// </summary>
	bool musicloaded=false;

	/// <summary>
	/// Level number the continue button loads; it is recomputed whenever setContinueButtonValues
	/// runs.
	/// </summary>
	int continueLevel = 1;

	// Use this for initialization
	void Start () {
		cs = GameObject.FindGameObjectWithTag ("GameController").GetComponent<controllerScript> ();
		currentState = menustate.MAIN;

		GameObject.Find ("versionNumber").GetComponent<Text>().text = controllerScript.versionNumber;

		// windowIn must be set before the first Update, because moveWindow reads it without a null
		// check.
		windowIn = transform.Find ("MenuMain");

		soundScript = transform.Find("Sounds").GetComponent<soundsScript> ();
	}
	
	// Update is called once per frame
	void Update () {
		// cs.data may not exist on the first frames, so the continue and profile labels are filled
		// on the first frame where it does.
		if (continueButtonLoaded == false) 
		{
			if (cs.data) 
			{
				setContinueButtonValues();
				setCurrentProfileButtonValue();
				if(cs.data.openLevelSelectionMenu)
				{
					cs.data.openLevelSelectionMenu=false;
					// lastLevel.course is one-based, so course 2 gives multiplier 1.
					courseLevelMultiplier = cs.data.lastLevel.course-1;
					setState(menustate.LEVEL1);

				}
			}
		}
		moveWindow ();

		// Escape runs the trailer-exit steps even when no trailer is playing, which also restarts
		// music.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			ButtonExitTrailer ();
		}
		if (cs.data) {
			if(!musicloaded)
			{
				cs.data.playMusic(null);
				musicloaded=true;
			}
		}
	}
	void moveWindow()
	{
		// Scale changes by 4 per second, so a window takes about a quarter second to close or
		// open; a shrinking window is deactivated once its x scale reaches zero or below.
		if (windowOut)
		{
			if(windowOut.gameObject.activeSelf==true)
			{
				if(windowOut.localScale.x>0){
					windowOut.localScale -= new Vector3(4 * Time.deltaTime, 4 * Time.deltaTime, 0);
				}
				else{
					windowOut.gameObject.SetActive(false);
				}
			}
		}
		if(windowIn.gameObject.activeSelf==true){
			if(windowIn.localScale.x<1.0f){
				windowIn.localScale += new Vector3(4 * Time.deltaTime, 4 * Time.deltaTime, 0);
			}
		}
	}
	/// <summary>
	/// The outgoing window is reset to full size so it shrinks from 1, and the incoming one starts
	/// at zero on x and y.
	/// </summary>
	void setWindows(string wIn)
	{
		windowOut = windowIn;
		windowIn = transform.Find (wIn);
		windowIn.gameObject.SetActive (true);
		windowOut.localScale = Vector3.one;
		windowIn.localScale = new Vector3(0,0,1);
	}

	void setState(menustate newState)
	{
		currentState = newState;
		// The LEVEL states call setTotalStars before setLevelButtons because the button unlock
		// checks read the cached totalstars.
		switch (currentState)
		{
			case menustate.MAIN:
				setContinueButtonValues();
				setWindows("MenuMain");
				break;
			case menustate.OPTIONS:
				setWindows("MenuOptions");
				break;
			case menustate.CHEATS:
				setWindows("MenuOptionsCheats");
				break;
			case menustate.PROFILES:
				setWindows("MenuOptionsProfiles");
				setProfileButtons();
				break;
			case menustate.COURSE:
				setLockedCourses();
				setWindows("MenuCourse");
				break;
			case menustate.GAMEMODE:
				setWindows("MenuGameMode");
				break;
			case menustate.LEVEL1:
				setTotalStars(1);
				setLevelButtons(1);
				setWindows("MenuLevel1");
				break;
			case menustate.LEVEL2:
				setTotalStars(2);
				setLevelButtons(2);
				setWindows("MenuLevel2");
				break;
			case menustate.APPEARANCE:
				setWindows("MenuPlayerAppearance");
				setShopLevelButton();
				break;
			case menustate.GAMEOPTIONS:
				getVolumeSliders ();
				setWindows("MenuOptionsGame");
				break;
			case menustate.CREDITS:
			
				setWindows("MenuOptionsCredits");
				break;
			case menustate.TOURNAMENT:
				
				setWindows("MenuTournament");
				break;
			default:
				break;
		}
	}
	int totalstars;
	/// <summary>
	/// Switches to exploration mode before counting stars, and caches the total for setLevelButtons
	/// and the bonus button.
	/// </summary>
	void setTotalStars(int half){
		cs.data.setGameMode (GameMode.gamemode.EXPLORATION);
		totalstars = cs.data.getTotalStars ();
		transform.Find ("MenuLevel"+half).Find ("UIStarsTotal").Find ("StarsTotalText").GetComponent<Text>().text = totalstars + "";
	}
	/// <summary>
	/// A course has 18 levels shown on two pages of nine; menuHalf 1 fills LevelSelectButton1 to 9
	/// with levels 0 to 8, and any other value uses levels 9 to 17.
	/// </summary>
	void setLevelButtons(int menuHalf=1) {
		cs.data.setGameMode (GameMode.gamemode.EXPLORATION);
		Transform currentbutton;
		UILevelButtonScript buttonscript;
		LevelDataEntry[] levelsofcourse = cs.data.levels.getLevelsFor (courseLevelMultiplier + 1);

		// Nine slots per page; Array.Copy needs the course list to hold at least 9 or 18 entries
		// for page one or two.
		LevelDataEntry[] levelslist = new LevelDataEntry[18 / 2];

		//if half is 1, get levels 0 to 8
		//else get levels 9 to 17
		if (menuHalf == 1) {
			Array.Copy (levelsofcourse, 0, levelslist, 0, 18/2);
		} else {
			Array.Copy (levelsofcourse, 18/2, levelslist, 0, 18/2);
		}

		int i = 1;
		foreach (LevelDataEntry level in levelslist) {
			bool star1show=false;
			bool star2show=false;
			bool star3show=false;
			currentbutton = transform.Find ("MenuLevel"+menuHalf).Find ("LevelSelectButton" + (i));
			i++;
			currentbutton.Find ("UIButtonLevel").Find ("starsNeededText").gameObject.SetActive (false);
			buttonscript = currentbutton.GetComponent<UILevelButtonScript> ();

			//ontop of this, we have to check if the button was already finished. If so, its enabled and will show the stars
			int levelKey = level.levelNumber ();
			// Stars needed to unlock: for level 5 this is (5-1)*2 = 8.
			currentbutton.Find("UIButtonLevel").Find("starsNeededText").GetComponent<Text>().text = (((levelKey - 1) * 2)) + "";
			currentbutton.Find("UIButtonLevel").Find("LevelNumberText").GetComponent<Text>().text = level.course + "-" + level.level;
				
			// Three cases: played (swings above zero) shows earned stars and opens the level;
			// enough total stars opens it without stars; otherwise it is locked and shows the
			// stars needed.
			if(cs.data.swings.ContainsKey(levelKey) && cs.data.swings[levelKey]>0)
			{
					currentbutton.Find("UIButtonLevel").GetComponent<Image>().sprite = buttonscript.starsBackground;
					int currentstars=cs.data.getStarsOfLevel(levelKey);
					star1show=(currentstars>=1);
				 	star2show=(currentstars>=2);
				 	star3show=(currentstars>=3);
					currentbutton.Find("UIButtonLevel").GetComponent<Button>().onClick.RemoveAllListeners();
					// The lambda captures the foreach variable, which C# gives a fresh copy each
					// iteration, so each button loads its own level.
					currentbutton.Find("UIButtonLevel").GetComponent<Button>().onClick.AddListener(delegate() {cs.changeLevel((level)); });
					
			}
			else if(totalstars>=(levelKey-1)*2){
				currentbutton.Find("UIButtonLevel").GetComponent<Image>().sprite = buttonscript.starsBackground;
				currentbutton.Find("UIButtonLevel").GetComponent<Button>().onClick.RemoveAllListeners();
		        currentbutton.Find("UIButtonLevel").GetComponent<Button>().onClick.AddListener(delegate() {cs.changeLevel((level)); });
			}
			else
			{
				currentbutton.Find("UIButtonLevel").GetComponent<Button>().onClick.RemoveAllListeners();
				currentbutton.Find("UIButtonLevel").GetComponent<Image>().sprite = buttonscript.lockedBackground;
				currentbutton.Find("UIButtonLevel").Find("starsNeededText").gameObject.SetActive (true);
					
			}
			currentbutton.Find ("star1").gameObject.SetActive (star1show);
			currentbutton.Find ("star2").gameObject.SetActive (star2show);
			currentbutton.Find ("star3").gameObject.SetActive (star3show);
			// This replaces the label set above with the number within the course: multiplier 1
			// and levelKey 23 give "2-5".
			currentbutton.Find ("UIButtonLevel").Find("LevelNumberText").GetComponent<Text>().text = ((courseLevelMultiplier+1)) + "-" + (levelKey - (courseLevelMultiplier*18));
		}

		// The bonus level needs 36 stars per course number: course 1 needs 36 and course 2 needs
		// 72; a null bonus level shows "N/A" with no listener.
		LevelDataEntry bonusLevel = cs.data.levels.getBonusLevel (courseLevelMultiplier + 1);
		////bonus level
		currentbutton = transform.Find ("MenuLevel"+menuHalf).Find ("LevelSelectButtonBonus");
		if (currentbutton) {
			buttonscript = currentbutton.GetComponent<UILevelButtonScript> ();
			if (bonusLevel == null) {
				
				currentbutton.Find ("UIButtonLevel").Find ("LevelNumberText").GetComponent<Text>().text = "N/A";
				currentbutton.Find ("UIButtonLevel").Find ("starsNeededText").gameObject.SetActive (false);
				currentbutton.Find ("UIButtonLevel").GetComponent<Image>().sprite = buttonscript.lockedBackground;
				currentbutton.Find ("UIButtonLevel").GetComponent<Button>().onClick.RemoveAllListeners();
			} else {
				currentbutton.Find ("UIButtonLevel").GetComponent<Button>().onClick.RemoveAllListeners();
				currentbutton.Find ("UIButtonLevel").Find ("LevelNumberText").GetComponent<Text>().text = "Bonus";
				currentbutton.Find ("UIButtonLevel").Find ("LevelNumberText").GetComponent<Text>().fontSize = 24;
				currentbutton.Find ("UIButtonLevel").Find ("starsNeededText").GetComponent<Text>().text = (((courseLevelMultiplier+1) * 2 * 18) + " "); 
				if (totalstars >= (courseLevelMultiplier+1) * 2 * 18) {
				
					currentbutton.Find ("UIButtonLevel").GetComponent<Button>().onClick.AddListener(delegate() {cs.changeLevel((bonusLevel)); });
				  	currentbutton.Find ("UIButtonLevel").Find ("starsNeededText").gameObject.SetActive (false);
					currentbutton.Find ("UIButtonLevel").GetComponent<Image>().sprite = buttonscript.starsBackground;

				} else {
			
					currentbutton.Find ("UIButtonLevel").Find ("starsNeededText").gameObject.SetActive (true);
					currentbutton.Find ("UIButtonLevel").GetComponent<Image>().sprite = buttonscript.lockedBackground;
				}
			}
		}
	}

	/// <summary>
	/// Swings left is silverStars / 3 (integer division) minus unlocked achievements plus 3,
	/// floored at zero: 7 silver stars and 2 achievements give 2 - 2 + 3 = 3.
	/// </summary>
	void setShopLevelButton() {


		LevelDataEntry bonusLevel = cs.data.levels.getBonusLevel (99);
		////bonus level
		Transform currentbutton = transform.Find ("MenuPlayerAppearance").Find ("LevelSelectButtonShop");
		if (currentbutton) {
			UILevelButtonScript    buttonscript = currentbutton.GetComponent<UILevelButtonScript> ();
				
			
				currentbutton.Find ("UIButtonLevel").GetComponent<Button>().onClick.RemoveAllListeners();
				int totalAchievements = Achievements.achievements.Count;
				
				int unlockedAchievements = 0;
				foreach (Achievement a in Achievements.achievements) {
					if (a.unlocked) {
						unlockedAchievements += 1;
					}
				}

				int silverStars  = cs.data.getSilverStars ();

				int k= silverStars / 3 - unlockedAchievements + 3;
				if (k < 0) {
					k = 0;
				}

				currentbutton.Find ("UIButtonLevel").Find ("LevelNumberText").GetComponent<Text>().text = "Swings Left: "+k;
				if(k>0){
				currentbutton.Find ("UIButtonLevel").GetComponent<Button>().onClick.AddListener(delegate() {cs.changeLevel((bonusLevel)); });
				}else{
					currentbutton.Find ("UIButtonLevel").GetComponent<Button> ().interactable = false;
				}
		}
	}
	/// <summary>
	/// Finds the level the continue button should load and writes its label, then sets
	/// continueButtonLoaded so Update stops calling it.
	/// </summary>
	void setContinueButtonValues()
	{
		Text continueButtonSub = transform.Find ("MenuMain").Find ("UIButtonContinue").Find("LevelDescriptionText").GetComponent<Text>();
		continueLevel = 1;

		if (cs.data.currentMode == GameMode.gamemode.EXPLORATION) {
			// Exploration picks the lowest level whose recorded swings equal zero; if none
			// matches, continueLevel stays 1.
			for(int i=1; i<=cs.data.levels.count; i++){
				if( cs.data.swings.ContainsKey(i))
				{
					if(cs.data.swings[i]==0)
					{
						continueLevel=i;
						break;
					}
				}
			}
			// The label turns a global number into course-level: continueLevel 20 gives
			// (19/18+1)-(19%18+1) = "2-2".
			continueButtonSub.text = cs.currentMode.ToString()+" "+((continueLevel - 1) / 18 + 1) + "-" + ((continueLevel - 1) % 18 + 1);
		} else {
			// Other modes take the last key in an unbroken run from 1; if key 1 is missing,
			// continueLevel becomes 0.
			for(int i=1; i<1000; i++){
				if(!cs.data.swings.ContainsKey(i))
				{
					continueLevel  = i-1;
					break;
				}
			}
		}
		if (cs.data.currentMode == GameMode.gamemode.TOURNAMENT) {
			// Tournament mode labels the button with the number of swing entries instead of a
			// level.
			continueButtonSub.text = cs.currentMode.ToString()+" "+cs.data.swings.Count;
		}
		continueButtonLoaded = true;
	}

	void setCurrentProfileButtonValue()
	{
		transform.Find("MenuMain").Find("UIButtonOptions").Find("ActiveProfileText").GetComponent<Text>().text="Active Profile: "+cs.data.currentProfile;
	}



	void setLockedCourses()
	{
		// Course unlock thresholds are 18, 36 and 54 levels, the same values buttonChangeCourse
		// checks; this method only ever assigns the locked sprite.
		float lastLevel = cs.data.getLastUnlockedLevel ();
		if (lastLevel < 18)
		{
			transform.Find("MenuCourse").Find("CourseButtonSewer").Find ("UIButtonCourseSewer").GetComponent<Image>().sprite = lockedCourse;
		}
		if (lastLevel < 36)
		{
			transform.Find("MenuCourse").Find("CourseButtonSite").Find("UIButtonCourseSite").GetComponent<Image>().sprite = lockedCourse;
		}
		if (lastLevel < 54)
		{
			transform.Find("MenuCourse").Find("CourseButtonMall").Find ("UIButtonCourseMall").GetComponent<Image>().sprite = lockedCourse;
		}
	}


	void setProfileButtons()
	{
		Transform profilesMenu = transform.Find ("MenuOptionsProfiles");
		// Profiles are numbered 1 to 3; the active one gets the highlighted sprite and an Edit
		// button, the others get a Delete button with their input and save controls hidden.
		for (int i = 1; i <= 3; i++)
		{
			if (cs.data.currentProfile == i)
			{
				profilesMenu.Find ("UIButtonProfileButton" + i).GetComponent<Image>().sprite = buttonProfileActiveSprite;
			}
			else
			{
				profilesMenu.Find ("UIButtonProfileButton" + i).GetComponent<Image>().sprite = buttonProfileSprite;
			}
			if (cs.data.currentProfile == i)
			{
				profilesMenu.Find ("UIButtonProfileButton" + i + "Delete").gameObject.SetActive(false);
				profilesMenu.Find ("UIButtonProfileButton" + i + "Edit").gameObject.SetActive(true);
			}
			else
			{
				profilesMenu.Find ("UIButtonProfileButton" + i + "Delete").gameObject.SetActive(true);
				profilesMenu.Find ("UIButtonProfileButton" + i + "Edit").gameObject.SetActive(false);
				profilesMenu.Find ("UIProfile" + i + "Input").gameObject.SetActive(false);
				profilesMenu.Find ("UIButtonProfileButton" + i + "Save").gameObject.SetActive(false);
				profilesMenu.Find ("UIButtonProfileButton" + i+ "Delete").GetComponent<Image>().sprite = buttonProfileDeleteActiveSprite;
			}
			profilesMenu.Find ("UIButtonProfileButton" + i).Find("Text").GetComponent<Text>().text = cs.data.getPlayerProfileName(i);
		}
	}

	public void setSoundVolume(Slider slider)
	{
		Transform gameOptions = transform.Find ("MenuOptionsGame");
		// The slider value is shown as a rounded percentage, so 0.456 is shown as 46.
		gameOptions.Find ("soundVolumeSlider").Find("soundVolumeText").GetComponent<Text> ().text = "Sound Volume: " + Mathf.Round(slider.value*100);
		cs.data.setVolume ("sound", slider.value);
	}

	public void setMusicVolume(Slider slider)
	{
		Transform gameOptions = transform.Find ("MenuOptionsGame");
		gameOptions.Find ("soundVolumeSliderMusic").Find("soundVolumeText").GetComponent<Text> ().text = "Music Volume: " + Mathf.Round(slider.value*100);
		cs.data.setVolume ("music", slider.value);
	}

	/// <summary>
	/// Loads stored sound and music volumes into the sliders and their labels when the game options
	/// window opens.
	/// </summary>
	void getVolumeSliders()
	{
		Transform gameOptions = transform.Find ("MenuOptionsGame");

		float soundvolume = cs.data.getVolume ("sound");

		gameOptions.Find ("soundVolumeSlider").Find("soundVolumeText").GetComponent<Text> ().text = "Sound Volume: " + Mathf.Round(soundvolume*100);
		gameOptions.Find ("soundVolumeSlider").GetComponent<Slider>().value = soundvolume;


		soundvolume = cs.data.getVolume ("music");
		
		gameOptions.Find ("soundVolumeSliderMusic").Find("soundVolumeText").GetComponent<Text> ().text = "Music Volume: " + Mathf.Round(soundvolume*100);
		gameOptions.Find ("soundVolumeSliderMusic").GetComponent<Slider>().value = soundvolume;

	}

	public void buttonChangeState(int newState)
	{
		soundScript.play ("click", 1);
		setState ((menustate)newState);
	}
	/// <summary>
	/// Office always opens; the other courses open only past their unlock threshold, and an unknown
	/// or locked course does nothing beyond the click sound.
	/// </summary>
	public void buttonChangeCourse(string c)
	{

		soundScript.play ("click", 1);
		
		float lastLevel= cs.data.getLastUnlockedLevel();
		
		
		if (c == "office")
		{
			courseLevelMultiplier = 0;
			setState (menustate.LEVEL1);
		}
		if (c == "sewer" && lastLevel >= 18)
		{
			courseLevelMultiplier = 1;
				setState (menustate.LEVEL1);
		}
		if (c =="site" && lastLevel >= 36)
		{
			courseLevelMultiplier = 2;
				setState (menustate.LEVEL1);
		}
		if (c == "mall" && lastLevel >= 54)
		{
			courseLevelMultiplier = 3;
			setState (menustate.LEVEL1);
		}
	}


	public void buttonContinueGame()
	{
		soundScript.play ("click", 1);
		// Loads the level chosen by the last setContinueButtonValues call.
		cs.changeLevel (cs.data.levels.getLevelByNumber (continueLevel));
	}

	public void buttonStartTournament()
	{
		soundScript.play ("click", 1);

		// Mode is switched and tournament data cleared before the level loads; the course comes
		// from courseLevelMultiplier, and any value outside 0 to 3 falls back to course 1.
		cs.changeGameMode(GameMode.gamemode.TOURNAMENT);
		cs.data.clearTournamentData ();
		LevelDataEntry level;

		if(courseLevelMultiplier==0){

		level=cs.data.levels.getLevelsFor(1)[0];
		}

		else if(courseLevelMultiplier==1){

			level=cs.data.levels.getLevelsFor(2)[0];
		}

		else if(courseLevelMultiplier==2){

			level=cs.data.levels.getLevelsFor(3)[0];
		}

		else if(courseLevelMultiplier==3){

			level=cs.data.levels.getLevelsFor(4)[0];
		}
		else{ 

		level=cs.data.levels.getLevelsFor(1)[0];
		}

		cs.changeLevel (level);
	}

	public void buttonUnlockAllLevels()
	{
		soundScript.play ("click", 1);
		// After unlocking, loads the level after cs.data.currentLevel.
		cs.data.unlockAllLevels ();
		cs.changeLevel(cs.data.levels.getNextLevel(cs.data.currentLevel));
	}
	public void buttonDeleteProfile()
	{
		soundScript.play ("click", 1);
		cs.data.deleteAllData ();
		cs.changeLevel(cs.data.levels.getNextLevel(cs.data.currentLevel));
	}

	public void buttonChangeProfile(int number)
	{
		soundScript.play ("click", 1);
		// After the profile changes, the profile buttons, continue button and profile label are
		// all refreshed so they show the new profile's data.
		cs.data.changeProfile (number);
		setProfileButtons ();
		setContinueButtonValues ();
		setCurrentProfileButtonValue ();
	}

	public void buttonDeleteProfile(int number)
	{
		soundScript.play ("click", 1);
		// Same refresh as buttonChangeProfile, run after the profile is deleted.
		cs.data.deleteProfile (number);
		setProfileButtons ();
		setContinueButtonValues ();
		setCurrentProfileButtonValue ();
	}

	public void buttonExitGame()
	{
		soundScript.play ("click", 1);
		Application.Quit ();
	}

	public void buttonEditProfileName(int num)
	{
		Transform profilesMenu = transform.Find ("MenuOptionsProfiles");
		GameObject profileInput = profilesMenu.Find ("UIProfile" + num + "Input").gameObject;
		GameObject profileEditButton = profilesMenu.Find ("UIButtonProfileButton" + num + "Edit").gameObject;
		GameObject profileSaveButton = profilesMenu.Find ("UIButtonProfileButton" + num + "Save").gameObject;

		// Toggles edit, save and input visibility together, and fills the input with the stored
		// name.
		profileEditButton.SetActive (!profileEditButton.activeSelf);
		profileSaveButton.SetActive (!profileSaveButton.activeSelf);
		profileInput.SetActive (!profileInput.activeSelf);
		profileInput.GetComponent<InputField> ().text = cs.data.getPlayerProfileName(num);
	}

	public void buttonEditProfileSave(int num)
	{
		Transform profilesMenu = transform.Find ("MenuOptionsProfiles");
		GameObject profileEditButton = profilesMenu.Find ("UIButtonProfileButton" + num + "Edit").gameObject;
		GameObject profileSaveButton = profilesMenu.Find ("UIButtonProfileButton" + num + "Save").gameObject;
		GameObject profileInput = profilesMenu.Find ("UIProfile" + num + "Input").gameObject;

		// Saves the typed name, toggles the controls back, and shows the stored name on the
		// profile button.
		cs.data.setPlayerProfileName (num, profileInput.GetComponent<InputField> ().text);
		profileEditButton.SetActive (!profileEditButton.activeSelf);
		profileSaveButton.SetActive (!profileSaveButton.activeSelf);
		profileInput.SetActive (!profileInput.activeSelf);
		profilesMenu.Find ("UIButtonProfileButton" + num).Find("Text").GetComponent<Text>().text = cs.data.getPlayerProfileName(num);
	}

	//for trailer, get first level from first course and open it
	public void buttonStartDemo(){
		// Loads the first level of course 1 without a click sound or a game mode change.
		LevelDataEntry[] levelsofcourse = cs.data.levels.getLevelsFor (1);
		cs.changeLevel (levelsofcourse [0]);
	}

	public void buttonOpenKickstarter()
	{
		Application.OpenURL("http://game.example/");
	}
	public void buttonWatchTrailer()
	{
		// Stops menu music, starts the video, sizes the screen to the view and then shows the
		// video canvas; ButtonExitTrailer undoes each step.
		cs.data.stopMusic ();
		GameObject.Find ("Video Player").GetComponent<VideoPlayer> ().Play ();

		ResizeVideoScreen ();
		GameObject.Find ("videoscreen").transform.Find ("VideoScreenCanvas").gameObject.SetActive (true);
	}
	public void ButtonExitTrailer()
	{
		GameObject.Find ("Video Player").GetComponent<VideoPlayer> ().Stop ();
		GameObject.Find ("videoscreen").GetComponent<MeshRenderer> ().enabled = false;
		cs.data.playMusic (null);
		GameObject.Find ("videoscreen").transform.Find ("VideoScreenCanvas").gameObject.SetActive (false);
	}

	public void ResizeVideoScreen()
	{
		// cameraSize is computed from the orthographic size but is not used below.
		float cameraHeight = Camera.main.orthographicSize * 2;
		Vector2 cameraSize = new Vector2(Camera.main.aspect * cameraHeight, cameraHeight);

		// Height of the perspective view 3 units from the camera: 2 * tan(fov/2) * 3, so a 60
		// degree field of view gives about 3.46, and the width scales that by the aspect ratio.
		float planeHeight = 2 * Mathf.Tan(0.5f * Camera.main.fieldOfView * Mathf.Deg2Rad) * 3f;
		float planeWidth = planeHeight * Camera.main.aspect;

		// The plane is scaled on x and z with y left at 1, so its z axis carries the height.
		GameObject.Find ("videoscreen").transform.localScale = new Vector3 (planeWidth, 1f, planeHeight);
		GameObject.Find ("videoscreen").GetComponent<MeshRenderer> ().enabled = true;

	}

}
