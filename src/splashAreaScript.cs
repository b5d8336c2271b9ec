/*
 * Turns this object into a splash trigger: while the player or an enemy overlaps it, three
 * particle prefabs are spawned at that object's x and the surface y, and the splash sound is moved
 * there and played. Each spawned particle gets a component that destroys it after two seconds.
 */
using UnityEngine;

public class splashAreaScript : MonoBehaviour
{

    public GameObject particles, particles2, particles3;

    soundsScript soundScript;

    // Start is called before the first frame update
    void Start()
    {
        BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
        // GetComponent returns the first BoxCollider2D, so when one already exists, the new
        // trigger copies its size and offset.
        BoxCollider2D oldCollider = gameObject.GetComponent<BoxCollider2D>();
        collider.size = oldCollider.size;
        collider.offset = oldCollider.offset;
        collider.isTrigger = true;

        soundScript = transform.parent.Find("Sounds").GetComponent<soundsScript>();
    }

    void OnTriggerStay2D(Collider2D coll) {
        // Splashes are skipped when no first particle prefab is assigned.
        if (particles == null) {
            return;
        }
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "enemy") {
            // OnTriggerStay2D runs on every physics step of the overlap, so splashes repeat while
            // the object stays inside.
            splash(coll.gameObject.transform);

            transform.parent.Find("Sounds").position = coll.gameObject.transform.position;
            
            soundScript.play("platsch", 1f);
        }
    }

    void splash(Transform origin) 
    {
        GameObject particle = Instantiate(particles);
        Vector2 velocity = Vector2.one;
        if (origin.gameObject.tag == "Player") {
            velocity = origin.gameObject.GetComponent<ballScript>().velocity;
        }
        particle.AddComponent<splashAreaParticleScript>();
        Vector2 position = origin.position;
        position.y = transform.position.y;
        particle.transform.position = position;
        particle.GetComponent<ParticleSystem>().randomSeed = ((uint)Random.Range(1, 1000000));
        particle.GetComponent<ParticleSystem>().Play();

        GameObject particle2 = Instantiate(particles2);
        particle2.AddComponent<splashAreaParticleScript>();
        position = origin.position;
        position.y = transform.position.y;
        particle2.transform.position = position;
        particle2.GetComponent<ParticleSystem>().randomSeed = ((uint)Random.Range(1, 1000000));
        particle2.GetComponent<ParticleSystem>().Play();

        GameObject particle3 = Instantiate(particles3);
        particle3.AddComponent<splashAreaParticleScript>();
        position = origin.position;
        position.y = transform.position.y;
        particle3.transform.position = position;
        particle3.GetComponent<ParticleSystem>().randomSeed = ((uint)Random.Range(1, 1000000));
        // Uses the normalized velocity: a player falling straight down gives 10 + 5 = 15, while
        // enemies use (1,1), which gives about 6.5.
        particle3.GetComponent<ParticleSystem>().startSpeed = 10 - (velocity.normalized.y * 5);
        particle3.GetComponent<ParticleSystem>().Play();
    }
}
