/*
 * Trigger zone that sets gravityScale to 0 on entering bodies and to 1 on exit, overwriting
 * whatever scale they had.
 */
using UnityEngine;

public class noGravityScript : MonoBehaviour {

    Vector2 _grav;

	// Use this for initialization
	void Start () {
		
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        coll.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
    }
    void OnTriggerExit2D(Collider2D coll)
    {
        coll.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
    }
}
