/**
 * This class is used to buy new items (skins)
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class shopItemScript: MonoBehaviour {

	public Sprite activeBackground;
	public Sprite inactiveBackground;
	/// <summary>
	/// Only colliders on these layers count in the point test of checkBallPosition.
	/// </summary>
	public LayerMask layer;

	public shopLevelScript sls;

	private SpriteRenderer sr;

	public Achievement achievement;

	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
		
	public void setAchievement(Achievement a){
		achievement = a;
		// Body parts are shown at half scale and Head parts at double; a second call multiplies
		// the scale again.
		transform.Find("Part").GetComponent<SpriteRenderer> ().sprite = BodyParts.Part (achievement.filename);
		if (achievement.bodypart == "Body") {
			transform.Find ("Part").localScale *= 0.5f;
		}
		if (achievement.bodypart == "Head") {
			transform.Find ("Part").localScale *= 2;
		}
	}

	void OnTriggerStay2D(Collider2D coll){
		if (coll.gameObject.tag == "Player") {
			StartCoroutine (checkBallPosition(coll.gameObject));
			// Only a ball whose hittable flag is set selects this item and asks the shop level to
			// unlock it.
			if (coll.gameObject.GetComponent<ballScript> ().hittable) {
				sls.activeItem = gameObject;
				sls.partUnlocked ();
			}
		}
	}

	IEnumerator checkBallPosition(GameObject player){
		// At the end of the frame, tests the ball's centre against colliders on the layer mask. It
		// restarts itself each frame while the centre stays over this item, and shows the inactive
		// background once it leaves.
		yield return new WaitForEndOfFrame ();
		Vector2 center = player.transform.position;
		Collider2D test = Physics2D.OverlapPoint(center, layer);

		if(test && test.gameObject && (test.gameObject == this.gameObject)){
			sr.sprite = activeBackground;
			StartCoroutine (checkBallPosition(player));
		}else{
			sr.sprite = inactiveBackground;
		}
	}
}
