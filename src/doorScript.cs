/*
 * Breakable door driven by objects carrying weightBreakerScript that enter its trigger. The
 * breaker's kinetic energy is compared with breakForce. Above it, the child office_2d_door becomes
 * a dynamic destructible body, particles play, the breaker is knocked back and the door is marked
 * broken. Below it, the door shakes for half a second. addForces scatters child rigidbodies away
 * from the last breaker, so it needs a trigger to have set breaker first.
 */
using UnityEngine;

public partial class doorScript : MonoBehaviour {

    public GameObject doortop;
    public GameObject doormiddle;
    public GameObject doorbottom;

    public float breakForce = 20;

    bool broken;
    bool shakeLeft;
    bool shake;
    float shakeTimer;
    Vector3 preShakePosition;

    weightBreakerScript breaker;
    float impact;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		if(shake)
        {
            shakeObject();
        }
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.GetComponent<weightBreakerScript>() != null)
        {
            breaker = coll.gameObject.GetComponent<weightBreakerScript>();
            Rigidbody2D rb = coll.gameObject.GetComponent<Rigidbody2D>();
            // Kinetic energy ½mv²: for example, mass 2 at speed 5 gives 0.5·2·25 = 25, which beats
            // the default breakForce of 20.
            impact = 0.5f * rb.mass * Mathf.Pow(rb.velocity.magnitude, 2);
            if(impact > breakForce)
            {
                if(transform.Find("office_2d_door") != null)
                {
                    // Must run before broken is set, because playParticleAt returns early once
                    // broken is true.
                    playParticleAt(coll.gameObject);
                    transform.Find("office_2d_door").GetComponent<Rigidbody2D>().isKinematic = false;
                    transform.Find("office_2d_door").gameObject.layer = LayerMask.NameToLayer("destructible2DObject");
                    transform.Find("office_2d_door").Find("Collider").gameObject.layer = LayerMask.NameToLayer("destructible2DObject");
                    transform.Find("office_2d_door").GetComponent<Destructible2D.D2dDestructible>().Damage = 100;

                    // The impulse points opposite the breaker's velocity with a magnitude of
                    // breakForce·4, which is 80 by default.
                    rb.AddForce(-breaker.velocity.normalized * (breakForce * 4), ForceMode2D.Impulse);
                    broken = true;
                    gameObject.layer = LayerMask.NameToLayer("NoTrajectoryCollision");
                    
                }
            }
            else
            {
                // Hits during a shake are ignored, so preShakePosition keeps the door's resting
                // spot.
                if(!broken && !shake)
                {
                    preShakePosition = transform.position;
                    shake = true;
                }
            }
        }
    }

    public void addForces()
    {
        Rigidbody2D[] rigidbodies = transform.GetComponentsInChildren<Rigidbody2D>();
        foreach(Rigidbody2D r in rigidbodies)
        {
            Vector3 direction = r.transform.Find("Collider").position - breaker.transform.position;
            // Each axis of the offset is scaled by the breaker's absolute speed on that axis, then
            // the whole vector is randomized by ±20%.
            direction = new Vector3(direction.x * Mathf.Abs(breaker.velocity.x), direction.y * Mathf.Abs(breaker.velocity.y), direction.z);
            direction *= Random.Range(0.8f, 1.2f);
            r.AddForce(direction, ForceMode2D.Impulse);
        }
    }

    public void playParticleAt(GameObject breaker)
    {
        if (broken) return;
        Transform particle = transform.Find("particles");

        Vector2 breakerVelocity = breaker.GetComponent<weightBreakerScript>().velocity;
        particle.position = breaker.transform.position;
        // Turns the particle emitter to face along the breaker's velocity.
        particle.LookAt(breaker.transform.position + (Vector3)breakerVelocity);
        particle.GetComponent<ParticleSystem>().startSpeed = breakerVelocity.magnitude;
        particle.GetComponent<ParticleSystem>().Play();
    }

    void shakeObject()
    {
        // Alternates ±0.2 units each frame, so the door jitters between two points. After 0.5
        // seconds it snaps back to preShakePosition.
        if (shakeLeft)
        {
            transform.Translate(0.2f, 0, 0);
            shakeLeft = false;
        }
        else
        {
            transform.Translate(-0.2f, 0, 0);
            shakeLeft = true;
        }
        shakeTimer += Time.deltaTime;
        if(shakeTimer > 0.5f)
        {
            shakeTimer = 0;
            shake = false;
            transform.position = preShakePosition;
        }
    }
}
