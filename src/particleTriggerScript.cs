/*
 * Plays every ParticleSystem on this object and its children, either when a collider carrying a
 * weightBreakerScript enters its 2D trigger or when another script calls PlayParticles.
 */
using UnityEngine;

public class particleTriggerScript : MonoBehaviour {

    private weightBreakerScript breaker;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.GetComponent<weightBreakerScript>() != null) {
            PlayParticles();
        }
    }

    public void PlayParticles() {
        foreach (ParticleSystem p in transform.GetComponentsInChildren<ParticleSystem>()) {
            p.Play();
        }
    }
}
