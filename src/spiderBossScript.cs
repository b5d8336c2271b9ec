/*
 * Holds the spider still for 14 seconds, then slowly rotates it until the player enters its
 * trigger. From then on it turns to face the player and dashes at 20 units per second, switches
 * off the parent's Animator and plays the dash sound once.
 */
using UnityEngine;

public class spiderBossScript : MonoBehaviour
{
    private GameObject ball;
    private bool charge = false;
    private soundsScript soundScript;
    private bool _soundStarted = false;
    private float startDelay = 14;

    // Start is called before the first frame update
    void Start()
    {
        ball = GameObject.FindGameObjectWithTag("Player");
        soundScript = transform.Find("Sounds").GetComponent<soundsScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (startDelay > 0) {
            startDelay -= Time.deltaTime;
            return;
        }
        Vector3 direction = ball.transform.position - transform.position;
        // Nothing moves in a frame where the player is level with the spider on either axis.
        if (direction.x != 0.0f && direction.y != 0.0f) {
            if (charge) {
                // The atan2 angle is turned to degrees and offset by 90 so that the sprite faces
                // the player.
                transform.rotation = Quaternion.Euler(0.0f, 0.0f, (Mathf.Atan2(direction.y, direction.x) * 180.0f / Mathf.PI) + 90.0f);
                transform.position = Vector2.MoveTowards(transform.position, ball.transform.position, Time.deltaTime * 20f);
                transform.parent.GetComponent<Animator>().enabled = false;

                if (!_soundStarted) {
                    soundScript.play("dash", 1f);
                    _soundStarted = true;
                }
            } else {
                transform.Rotate(new Vector3(0.0f, 0.0f, -5.0f * Time.deltaTime));
            }               
        }
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Player") {
            charge = true;
        }
    }
}
