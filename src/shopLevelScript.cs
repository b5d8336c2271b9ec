/*
 * Builds the shop level. It aims the cannon at random, then lays out up to 200 items in a row,
 * each showing a random achievement not yet unlocked and linked back to this script. When a
 * hittable ball touches an item, that item calls partUnlocked. This shows the part on the
 * completion screen, unlocks the achievement and saves; the levelFinished flag stops a second
 * unlock.
 */
using UnityEngine;

using System.Collections.Generic;

public class shopLevelScript: MonoBehaviour {

	public GameObject shopLevelItem;

	[HideInInspector]
	public GameObject activeItem;

	public GameObject cannon;

	bool levelFinished;

	// Use this for initialization
	void Start () {
		//Random cannon rotation and strength
		//Initial throw shouldn't have a success chance
		cannon.transform.localEulerAngles = new Vector3(0, 0, Random.Range (20, 40));
		// Random.Range with integers excludes the top, so the strength runs from 2500 to 9999.
		cannon.GetComponent<cannonScript> ().cannonStrength = Random.Range (2500, 10000);

		List<Achievement> all = Achievements.achievements;
		List<Achievement> allNotUnlocked = new List<Achievement> ();

		// Collects the achievements that are still locked; the same one can be drawn for several
		// items.
		foreach (Achievement a in all) {
			if (!Achievements.checkAchievement (a.id)) {
				allNotUnlocked.Add (a);
			}
		}

		//atm doubling of skins is possible
		for (int i = 0; i < 200 && allNotUnlocked.Count > 0; i++) { // no items once every part is unlocked
			GameObject g = Instantiate (shopLevelItem);

			g.transform.position = transform.position;
			// Each item moves 8 units further along its own x axis than the one before, so item 3
			// sits 24 units from this object.
			g.transform.Translate (new Vector3 (i*8, 0, 0));
			g.GetComponent <shopItemScript> ().setAchievement (allNotUnlocked[Random.Range (0,allNotUnlocked.Count)]);
			g.GetComponent <shopItemScript> ().sls = gameObject.GetComponent<shopLevelScript> ();
		}
	}

	/**
	 * Gets called when the ball was thrown onto the final skin item
	 */
	public void partUnlocked(){
		GameObject controller = GameObject.FindGameObjectWithTag ("GameController");
		GameObject ui = controller.GetComponent<controllerScript> ().ui;

		UIIngameMenuScript ingameMenu = ui.GetComponent<UIIngameMenuScript> ();

		// activeItem is set by the item just before this call, and levelFinished keeps later
		// touches from unlocking anything else.
		if (activeItem && !levelFinished) {
			
			ingameMenu.completeShoplevel ();

			Achievement a = activeItem.GetComponent<shopItemScript> ().achievement;

			// Body parts are stretched to double height on the completion screen.
			if (a.bodypart == "Body") {
				ui.transform.Find ("ShopCompleteScreen").Find ("Achievement").GetComponent<UnityEngine.UI.Image> ().sprite = BodyParts.Part (a.filename);

				ui.transform.Find ("ShopCompleteScreen").Find ("Achievement").localScale = new Vector3 (1, 2f, 1);
			} else {
				ui.transform.Find ("ShopCompleteScreen").Find ("Achievement").GetComponent<UnityEngine.UI.Image> ().sprite = BodyParts.Part (a.filename);
			}



			controllerScript cc = GameObject.FindGameObjectWithTag ("GameController").GetComponent<controllerScript> ();
			// The achievement is unlocked before saving, so the save includes it.
			Achievements.unlockAchievementByID (a.id);
			cc.data.saveAllData ();

			levelFinished = true;
		}
	}

}
