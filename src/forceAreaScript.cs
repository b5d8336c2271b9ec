/*
 * While a player or ghost ball stays in the trigger, adds a continuous force of (forceX, forceY)
 * scaled by half the body's mass. The resulting acceleration is half the configured vector for any
 * mass, for example 12.5 upward with the default forceY of 25.
 */
using UnityEngine;

public class forceAreaScript : MonoBehaviour {
    public float forceX;
    public float forceY = 25;

    void OnTriggerStay2D(Collider2D coll)
    {
        float massDiv = coll.attachedRigidbody.mass / 2;
        if (coll.gameObject.tag == "Player")
        {
            coll.attachedRigidbody.AddForce(new Vector2(forceX * massDiv, forceY * massDiv), ForceMode2D.Force);
        }

        if (coll.gameObject.tag == "ghost")
        {
            coll.attachedRigidbody.AddForce(new Vector2(forceX * massDiv, forceY * massDiv), ForceMode2D.Force);
        }     
    }
}
