/*
 * Makes a lamp flicker after the player hits it. The collision turns off two box colliders, plays
 * the Sparks effect and sets isFlickering. From then on, Update toggles the sibling spotlight and
 * swaps the lamp sprite, each time on a new random timer.
 */
using UnityEngine;

public class LampScript : MonoBehaviour {

	public bool isFlickering = false;
	private float flickerTimer;
	Light lightObject;
	public Sprite lampOn;
	public Sprite lampOff;
	SpriteRenderer lamp;

	// Use this for initialization
	void Start () {
		lightObject = transform.parent.Find("Lamp").Find("Spotlight").GetComponent<Light>();
		lamp = transform.parent.Find("Lamp").GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (flickerTimer <= 0 && isFlickering) {
			lightObject.enabled = !lightObject.enabled;

			if(lightObject.enabled) {
				lamp.sprite = lampOn;
				// Lit phases last 0.5 to 1 second and dark phases 0.1 to 0.3 seconds, so the lamp
				// stays on most of the time.
				flickerTimer = Random.Range (0.5f, 1f);
			} else {
				lamp.sprite = lampOff;
				flickerTimer = Random.Range (0.1f, 0.3f);
			}
		}
		flickerTimer -= Time.deltaTime;
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.tag == "Player") {
			// Indexes 0 and 1 require at least two BoxCollider2D components on this object.
			transform.GetComponents<BoxCollider2D>()[0].enabled = false;
			transform.GetComponents<BoxCollider2D>()[1].enabled = false;
			transform.Find("Sparks").GetComponent<ParticleSystem>().Play();
			isFlickering = true;
		}
		
	}
}
