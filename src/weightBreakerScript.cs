/*
 * Breaks weight-breakable objects using this object's kinetic energy. FixedUpdate stores the
 * body's velocity. When Update sees the live velocity differ from that stored value, it casts a
 * 2-unit ray along the stored direction. A breakable that is hit is sliced if its ball-type rule
 * allows it and the energy exceeds its durability. Another breaker that is hit receives the same
 * energy and direction and repeats the cast from its own position.
 */
using System.Collections.Generic;
using UnityEngine;
using Destructible2D;

public class weightBreakerScript : MonoBehaviour
{
    public Vector2 velocity;
    private Rigidbody2D rb;

    // Drag/drop a D2dDestructible prefab here
    public GameObject prefabBreaker;
    public Texture2D breakerTex;
    public LayerMask weightBreakableObjects;

    [HideInInspector]
    public GameObject collidedObject;

    /// <summary>
    /// Counts forwards to other breakers; it is reset in each Update, which allows at most five
    /// forwards between resets.
    /// </summary>
    private int destructibleRaycastCounter = 0;
    private int maxDestructibleRaycasts = 5;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        destructibleRaycastCounter = 0;
        // A change in velocity between physics steps, such as after an impact, triggers the cast.
        if (rb.velocity != velocity)
        {
            destructibleRaycast();
        }
    }

    void FixedUpdate()
    {
        velocity = rb.velocity;
    }

    public void destructibleRaycast()
    {
        // Kinetic energy from the stored velocity; mass 2 at speed 30 gives 0.5 * 2 * 900 = 900.
        raycastSolver(.5f * rb.mass * (Mathf.Pow(velocity.magnitude, 2)), velocity.normalized);
    }

    public void destructibleRaycast(float joule, Vector2 vel)
    {
        raycastSolver(joule, vel);
    }

    private void raycastSolver(float joules, Vector2 vel)
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, vel, 2.0f);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider.transform != this.transform)
            {
                if (hit.collider && hit.collider.transform.parent && hit.collider.transform.GetComponentInParent<weightBreakableScript>() != null)
                {
                    weightBreakableScript breakable = hit.collider.transform.GetComponentInParent<weightBreakableScript>();

                    bool validObject = true;

                    // A ball is checked against the flag for its current type; an object without
                    // ballScript uses the breakable's other flag.
                    if (this.gameObject.GetComponent<ballScript>())
                    {
                        if (this.gameObject.GetComponent<ballScript>().currentBall == ballScript.ball_type.FOOTBALL && !breakable.ballFootball)
                        {
                            validObject = false;
                        }

                        if (this.gameObject.GetComponent<ballScript>().currentBall == ballScript.ball_type.BOWLINGBALL && !breakable.ballBowlingball)
                        {
                            validObject = false;
                        }

                        if (this.gameObject.GetComponent<ballScript>().currentBall == ballScript.ball_type.TENNISBALL && !breakable.ballTennisball)
                        {
                            validObject = false;
                        }

                        if (this.gameObject.GetComponent<ballScript>().currentBall == ballScript.ball_type.BALLOON && !breakable.ballBalloon)
                        {
                            validObject = false;
                        }
                    }
                    else
                    {
                        validObject = breakable.other;
                    }

                    // A disallowed hit returns from the whole method, so later hits in this cast
                    // are not examined.
                    if (!validObject)
                    {
                        return;
                    }

                    collidedObject = hit.collider.gameObject;

                    float durability = breakable.durability;

                    if (joules > durability)
                    {
                        // Surplus energy sets the slice length at 1 unit per 300, clamped to 0..6;
                        // 900 against durability 500 gives 400 / 300 ≈ 1.33 units.
                        float sliceLength = Mathf.Clamp((joules - durability) / 300, 0, 6);
                        
                        D2dDestructible.SliceAll(transform.position, transform.position + (Vector3)vel.normalized * sliceLength, 2, breakerTex, 1, -1);
                    }
                }
                else if (hit.collider && hit.collider.transform && hit.collider.transform.GetComponent<weightBreakerScript>() != null)
                {
                    destructibleRaycastCounter++;
                    if (maxDestructibleRaycasts >= destructibleRaycastCounter)
                    {
                        hit.collider.transform.GetComponent<weightBreakerScript>().destructibleRaycast(joules, vel);
                    }
                }
            }
        }
        return;
    }

    /// <summary>
    /// Pushes each piece away from this object along the vector to its child named Collider. That
    /// vector is scaled per axis by the stored speed and then by a random factor from 0.8 to 1.2.
    /// For example, offset (1, 2) with velocity (-10, 3) gives (10, 6) before the random factor.
    /// </summary>
    public void addForces(List<D2dDestructible> list)
    {
        foreach (D2dDestructible d2dDestructible in list)
        {
            Rigidbody2D objRBody2D = d2dDestructible.GetComponent<Rigidbody2D>();
            Vector3 dirShot = (objRBody2D.transform.Find("Collider").position - transform.position);
            dirShot = new Vector3(dirShot.x * Mathf.Abs(velocity.x), dirShot.y * Mathf.Abs(velocity.y), dirShot.z);
            dirShot *= Random.Range(.8f, 1.2f);
            objRBody2D.AddForce(dirShot, ForceMode2D.Impulse);
        }
    }
}
