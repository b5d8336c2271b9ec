/*
 * Configures a tournament: toggles up to four player slots and records a course name, then on
 * start counts the active players and maps the course name to an index from 0 to 3. It passes both
 * to the tournament setup on playerData and loads the course's first level by a capitalized name.
 * The playerData object is found by tag in Update, and the polling continues until it is found.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenuTournamentScript : MonoBehaviour {

	GameObject courselectButton1;
	GameObject courselectButton2;
	GameObject courselectButton3;
	GameObject courselectButton4;

	GameObject playerselectButton1;
	GameObject playerselectButton2;
	GameObject playerselectButton3;
	GameObject playerselectButton4;
	GameObject startButton;
	

	/// <summary>
	/// Course key set by buttonChangeCource; unknown names map to index 0, but the level name is
	/// still built from them.
	/// </summary>
	string course = "office";
	bool player1Active = true;
	bool player2Active = false;
	bool player3Active = false;
	bool player4Active = false;

	playerData data;
	controllerScript cs;
	soundsScript soundScript;

	public Sprite  playerButtonActive;
	public Sprite playerButtonNotActive;
	// Use this for initialization
	void Start () {
		cs = GameObject.FindGameObjectWithTag ("GameController").GetComponent<controllerScript> ();
		soundScript = transform.parent.Find("Sounds").GetComponent<soundsScript> ();
	}
	
	// Update is called once per frame
	void Update () {
		// The player_data object may appear after this script starts, so it is looked up each
		// frame until found.
		if (data == null) {
			if(GameObject.FindGameObjectWithTag("player_data")){
				data = GameObject.FindGameObjectWithTag("player_data").GetComponent<playerData>();
			}
		}
	}

	public void buttonChangePlayer(int player)
	{
		if (player == 1) {
			player1Active = !player1Active;
		}
		if (player == 2) {
			player2Active = !player2Active;
		}
		if (player == 3) {
			player3Active = !player3Active;
		}
		if (player == 4) {
			player4Active = !player4Active;
		}

		// After one slot is toggled, all four sprites and avatars are refreshed from the flags.
		transform.Find("UIButtonPlayer1").GetComponent<Image>().sprite = player1Active? playerButtonActive: playerButtonNotActive;
		transform.Find("UIButtonPlayer2").GetComponent<Image>().sprite = player2Active? playerButtonActive: playerButtonNotActive;
		transform.Find("UIButtonPlayer3").GetComponent<Image>().sprite = player3Active? playerButtonActive: playerButtonNotActive;
		transform.Find("UIButtonPlayer4").GetComponent<Image>().sprite = player4Active? playerButtonActive: playerButtonNotActive;
		
		transform.Find ("AvatarPlayer1").gameObject.SetActive (player1Active);
		transform.Find ("AvatarPlayer2").gameObject.SetActive (player2Active);
		transform.Find ("AvatarPlayer3").gameObject.SetActive (player3Active);
		transform.Find ("AvatarPlayer4").gameObject.SetActive (player4Active);
		
	}

	public void buttonChangeCource(string c)
	{
		course = c;
	}

	public void buttonStartTournament()
	{
		soundScript.play ("click", 1);
		cs.changeGameMode(GameMode.gamemode.TOURNAMENT);
		data.clearTournamentData ();

		// Counts active slots, from 0 to 4.
		int playerCount = 0;
		if (player1Active) {
			playerCount += 1;
		}
		if (player2Active) {
			playerCount += 1;
		}
		if (player3Active) {
			playerCount += 1;
		}
		if (player4Active) {
			playerCount += 1;
		}
		

		int courseNumber = 0;
		if (course == "office") {
			courseNumber = 0;
		}
		if (course == "sewer") {
			courseNumber = 1;
		}
		if (course == "site") {
			courseNumber = 2;
		}
		if (course == "mall") {
			courseNumber = 3;
		}
		data.setupTournament (playerCount, courseNumber);

		//first level is always x-1.

		course =  char.ToUpper(course[0]) + course.Substring(1);

		// Capitalizing builds names such as "SewerLevel1"; an empty course string would throw at
		// course[0].
		cs.changeLevel(cs.data.levels.getLevelByName(course+"Level1"));


	}
}
