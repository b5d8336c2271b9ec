/*
 * Flips a SpriteRenderer between two sprites at random intervals: image1 stays for
 * minTimeImage1–maxTimeImage1 seconds, and image2 for minTimeImage2–maxTimeImage2 seconds.
 */
using System;
using UnityEngine;

public class imageSwitchScript : MonoBehaviour
{
	public Sprite image1; //Fernseher
	public Sprite image2; //Schnee

	public float minTimeImage1 = 1.0f;
	public float maxTimeImage1 = 3.0f;
	
	public float minTimeImage2 = 2.0f;
	public float maxTimeImage2 = 5.0f;

	float switchTimer;
	SpriteRenderer sr;

	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer>();
		switchTimer = UnityEngine.Random.Range(minTimeImage1, maxTimeImage1);
	}

	// Update is called once per frame
	void Update () {
		// When the timer runs out, any sprite other than image1, including the starting one,
		// switches to image1. The first interval always uses image1's range.
		if(switchTimer < 0)
		{

			sr.sprite = (sr.sprite == image1) ? image2 : image1;
			if (sr.sprite == image1)
			{
				switchTimer = UnityEngine.Random.Range(minTimeImage1, maxTimeImage1);
			}
			else
			{
				switchTimer = UnityEngine.Random.Range(minTimeImage2, maxTimeImage2);
			}

		}

		switchTimer -= Time.deltaTime;
	}
}
