/*
 * Draws a web thread from the spawn position to the moving object. When the player touches it, it
 * becomes a dynamic body knocked in the player's direction of travel, and it is destroyed once
 * below y -500.
 */
using UnityEngine;

public partial class spiderWebLineScript : MonoBehaviour
{
    LineRenderer lr;
    Vector3 startPos;

    // Start is called before the first frame update
    void Start()
    {
        lr = GetComponent<LineRenderer>();
        lr.enabled = true;
        startPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        lr.SetPosition(0, startPos);
        lr.SetPosition(1, transform.position);

        if (transform.position.y < -500) {
            Destroy(gameObject);
        }
    }
    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Player") {
            Vector2 pushFactor = coll.gameObject.GetComponent<ballScript>().velocity;
            GetComponent<Rigidbody2D>().isKinematic = false;
            // The push is normalized, so the impulse has length 1 whatever the player's speed.
            GetComponent<Rigidbody2D>().AddForce(pushFactor.normalized, ForceMode2D.Impulse);

            lr.enabled = false;

            transform.parent.GetComponent<Animator>().enabled = false;
        }
    }
}
