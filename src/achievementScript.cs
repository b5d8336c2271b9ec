/*
 * Shows a collectible star that spins until the Player touches it. On touch it hides its sprite,
 * switches from its idle particles to the explosion particles, records itself in the controller's
 * silverStars array and plays a sound. It checks once whether that array already marks it as
 * collected and removes itself if so.
 */
using UnityEngine;

public class achievementScript : MonoBehaviour
{
    public int starNumber = 0;
    private bool foundCheck = false;
    private bool exploded = false;
    private controllerScript cs;

    // Start is called before the first frame update
    void Start()
    {
        cs = GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>();
    }

    void Update()
    {
        // foundCheck keeps this to a single check, made once silverStars has been filled.
        if (!foundCheck && cs.silverStars.Length>0)
        {
            if (cs.silverStars[starNumber - 1])
            {
                Destroy(gameObject);
            }
            foundCheck = true;
        }

        if (!exploded)
        {
            // Adds 1.5 degrees of Y rotation each frame and stops once the star has burst.
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + 1.5f, 0);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            transform.Find("ParticleNormal").gameObject.SetActive(false);
            transform.Find("ParticleExplosion").gameObject.SetActive(true);
            // Star n (from 1) uses slot n - 1, as in the check above.
            cs.silverStars[starNumber - 1] = true;
            exploded = true;
            transform.localEulerAngles = new Vector3(0, 0, 0);

            transform.Find("Sounds").GetComponent<soundsScript>().play("achievementcollision", 1f);
        }
    }
}
