/*
 * Switches a magnet on and off by enabling its child particle system and point effector, while a
 * child spotlight blinks once a second. While a Player-tagged object stays in its trigger, the
 * effector's force is set from that ball's type. Every type gets a negative force, which makes a
 * PointEffector2D pull the ball toward the magnet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class electromagnetScript : MonoBehaviour {

    private GameObject particles;
    private GameObject magnetEffector;
    private GameObject blinklight;

    /// <summary>
    /// Starts as active, and Start begins the blink loop straight away.
    /// </summary>
    private bool active = true;
    private bool blinkState = true;

    void Start () {

        this.particles = transform.Find("Particle System").gameObject; 
        this.magnetEffector = transform.Find("Magnet").gameObject; 
        this.blinklight = transform.Find("Spotlight").gameObject; 
        StartCoroutine(blink());
    }

    public void activate()
    {
        active = true;
        particles.gameObject.SetActive(true);
        magnetEffector.gameObject.SetActive(true);
    }

    public void deactivate()
    {
        active = false;
        particles.gameObject.SetActive(false);
        magnetEffector.gameObject.SetActive(false);
    }

    public void toggle()
    {
        active = !active;
        particles.gameObject.SetActive(active);
        magnetEffector.gameObject.SetActive(active);
    }

    // Update is called once per frame
    void Update () {
        // The light only mirrors blinkState each frame; the coroutine handles the timing.
        blinklight.SetActive(blinkState);
    }

    public void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            PointEffector2D m = magnetEffector.GetComponent<PointEffector2D>();
            ballScript bs = coll.gameObject.GetComponent<ballScript>();
            // Force by ball type: bowling ball -40, football and any other type -20, tennis ball
            // -3, balloon -0.5.
            if(bs.currentBall == ballScript.ball_type.FOOTBALL)
            {
                m.forceMagnitude = -20;
            }
            else if (bs.currentBall == ballScript.ball_type.BOWLINGBALL)
            {
                m.forceMagnitude = -40;
            }
            else if (bs.currentBall == ballScript.ball_type.TENNISBALL)
            {
                m.forceMagnitude = -3;
            }
            else if (bs.currentBall == ballScript.ball_type.BALLOON)
            {
                m.forceMagnitude = -0.5f;
            }
            else
            {
                m.forceMagnitude = -20;
            }
            
        }
    }

    /// <summary>
    /// Flips blinkState every second and forces it off while the magnet is inactive, then starts
    /// itself again for the next tick. Only Start runs it: switching on must not add a second loop
    /// (StopCoroutine(blink()) stops none), whose flips would cancel the blinking.
    /// </summary>
    IEnumerator blink()
    {
        yield return new WaitForSeconds(1);
        blinkState = !blinkState;
        if(!active)
            blinkState = false;
        StartCoroutine(blink());
    }

}
