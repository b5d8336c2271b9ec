/*
 * Trigger area that applies its linear and angular drag to the player's ballScript or a ghost
 * ball's ghostBallPhysicsTestScript while they are inside. On exit it calls their parameterless
 * changeDrag.
 */
using UnityEngine;

public class dragAreaScript : MonoBehaviour {

    public float linearDrag = 4;
    public float angularDrag = 4;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            coll.gameObject.GetComponent<ballScript>().changeDrag(linearDrag, angularDrag);
        }
        if (coll.gameObject.tag == "ghost")
        {
            coll.gameObject.GetComponent<ghostBallPhysicsTestScript>().changeDrag(linearDrag, angularDrag);
        }
    }

    /// <summary>
    /// Reapplying every physics step restores this area's drag even if another area's exit has
    /// reset it while both overlapped.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            coll.gameObject.GetComponent<ballScript>().changeDrag(linearDrag, angularDrag);
        }
        if (coll.gameObject.tag == "ghost")
        {
            coll.gameObject.GetComponent<ghostBallPhysicsTestScript>().changeDrag(linearDrag, angularDrag);
        }
    }

    /// <summary>
    /// The parameterless changeDrag overload is what each ball script uses on exit.
    /// </summary>
    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            coll.gameObject.GetComponent<ballScript>().changeDrag();
        }
        if (coll.gameObject.tag == "ghost")
        {
            coll.gameObject.GetComponent<ghostBallPhysicsTestScript>().changeDrag();
        }
    }
}
