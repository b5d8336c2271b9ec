using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class soundsScript : MonoBehaviour {

	public List<soundsEntry> sounds = new List<soundsEntry>();

	private AudioSource source;

	//plays sounds right at the start
	public bool playDefaultSound;
	public float startDelay = 0;

	//avoid repeating the very same sound in a very small amount of time
	public float repeatTimer = 0.3f;

	private float _timer;
	private float _volume = 1f;

	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource> ();
		_timer = repeatTimer;

		_volume = PlayerPrefs.GetFloat ("volumesound");

		GameObject.FindGameObjectWithTag ("GameController").GetComponent<controllerScript> ().soundsInLevel.Add (this);

		if (playDefaultSound) {
			StartCoroutine (playDefaultSoundFunction());
		}
	}

	void Update(){
		_timer -= Time.deltaTime;
	}

	[System.Serializable]
	public class soundsEntry{
		public string name;
		public AudioClip clip;
	}

	public void play(string s, float volume = 1f){
		if (_timer > 0) {
			return;
		}
		_timer = repeatTimer;

		soundsEntry p = null;
		foreach (soundsEntry se in sounds) {
			if (se.name == s ) {
				p = se;
			}
		}
		if (p != null) {
			source.clip = p.clip;
			source.volume = Mathf.Clamp01 (volume * _volume);
			source.PlayOneShot (p.clip); // the source volume above already holds volume*_volume
		}

	}

	public void stop(){
		source.Stop ();
	}

	public void setVolume(float v){
		_volume = v;
	}

	void OnDestroy(){
		if (GameObject.FindGameObjectWithTag ("GameController") != null) {
			GameObject.FindGameObjectWithTag ("GameController").GetComponent<controllerScript> ().soundsInLevel.Remove (this);
		}
	}

	IEnumerator playDefaultSoundFunction(){
		yield return new WaitForSeconds (startDelay);
		_timer = 0; // Start's repeat block must not swallow it
		play ("default", 1);
	}

}
