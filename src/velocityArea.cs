using UnityEngine;

/*
 * If an object remains in this area, it's velocity is increased
 * Can be used to simulate dragging or air drag
 */
public class velocityArea : MonoBehaviour
{
    public float velocityMultiplier = 2.0f;

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            Vector2 newVelocity = coll.gameObject.GetComponent<Rigidbody2D>().velocity;
            coll.gameObject.GetComponent<Rigidbody2D>().AddForce(newVelocity * velocityMultiplier);
        }
    }
}
