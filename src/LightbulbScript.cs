/*
 * Breaks a lit bulb when the player hits it hard enough. On a break, the sparks play and detach,
 * the sprite switches to lampOff and the light turns off.
 */
using UnityEngine;

public class LightbulbScript : MonoBehaviour {

	Light lightObject;
	public Sprite lampOn;
	public Sprite lampOff;
	SpriteRenderer lamp;
    public float breakForce = 10;

	// Use this for initialization
	void Start () {
		lightObject = transform.Find("Spotlight").GetComponent<Light>();
		lamp = GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.tag == "Player" && lightObject.enabled) {
			// Momentum-like test: for example, a player of mass 2 with a relative speed of 6 gives
			// 12, which is above the default 10, so the bulb breaks.
			if((coll.relativeVelocity * coll.gameObject.GetComponent<Rigidbody2D>().mass).magnitude > breakForce) {
				transform.Find("Sparks").GetComponent<ParticleSystem>().Play();
				// After unparenting, the sparks no longer follow this object.
				transform.Find("Sparks").SetParent(null);
				lamp.sprite = lampOff;
				lightObject.enabled = false;
			}
		}
	}
}
