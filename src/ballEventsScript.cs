/*
 * When the Player stays inside this trigger and forceNonKinematic is set, the ball is detached
 * from its parent and returned to dynamic physics. Its collider is also made solid again. The
 * Player ball is found by tag in Start.
 */
using UnityEngine;

public class ballEventsScript : MonoBehaviour
{
    public bool forceNonKinematic = false;
    private GameObject ball;
    private ballScript bs;

    // Start is called before the first frame update
    void Start()
    {
        ball = GameObject.FindGameObjectWithTag("Player");
        bs = ball.GetComponent<ballScript>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Player" && forceNonKinematic)
        {
            bs.transform.SetParent(null);
            ball.GetComponent<Rigidbody2D>().isKinematic = false;
            ball.GetComponent<CircleCollider2D>().isTrigger = false;
        }
    }
}
