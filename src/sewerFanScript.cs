/*
 * Drives the fan's AreaEffector2D. toggle switches the force, particles and animation on or off,
 * and while the fan is on, the player's distance scales the force down across the collider's
 * width.
 */
using UnityEngine;

public class sewerFanScript : MonoBehaviour
{

    private float maxDistance = 0;
    private bool active = true;
    public float forceMagnitudeOverride = 20f;

    public bool startActive = true;

    // Start is called before the first frame update
    void Start()
    {
        maxDistance = GetComponent<BoxCollider2D>().bounds.size.x;
        if (!startActive) {
            // active begins true, so one toggle here starts the fan switched off.
            toggle();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay2D(Collider2D coll) {
        if (coll.gameObject.tag == "Player") {
            if (active) {
                float distance = Vector3.Distance(coll.transform.position, transform.position);
                // E.g. with width 10 and override 20, distance 5 gives 10 and distance 9 gives 2,
                // which the next check turns to 0.
                GetComponent<AreaEffector2D>().forceMagnitude = (1 - Mathf.InverseLerp(0, maxDistance, distance)) * forceMagnitudeOverride;
                if (GetComponent<AreaEffector2D>().forceMagnitude < 3) {
                    GetComponent<AreaEffector2D>().forceMagnitude = 0f;
                }
            }
        }
    }

    public void toggle() {
        active = !active;
        if (!active) {
            GetComponent<AreaEffector2D>().forceMagnitude = 0;
            transform.Find("Particles").GetComponent<ParticleSystem>().Stop();
            GetComponent<Animator>().SetBool("running", false);
        } else {
            transform.Find("Particles").GetComponent<ParticleSystem>().Play();
            GetComponent<AreaEffector2D>().forceMagnitude = forceMagnitudeOverride;
            GetComponent<Animator>().SetBool("running", true);
        }
    }
}
