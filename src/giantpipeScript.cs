/*
 * Pipe entrance that transfers the player to connectedPipe. When the player enters, it zeroes its
 * AreaEffector2D. Two seconds later it moves the player to connectedPipe's outputPosition child,
 * clears the player's velocity, makes the body dynamic and pushes it with a force of (500, 1000).
 * Any other object entering, or the player when no pipe is connected, resets the effector to a
 * 50-magnitude push at 90 degrees.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class giantpipeScript : MonoBehaviour {

    AreaEffector2D eff;
    public GameObject connectedPipe;

	// Use this for initialization
	void Start () {
        eff = GetComponent<AreaEffector2D>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Player" && connectedPipe != null)
        {
            StartCoroutine(transferPipe(coll.gameObject));
            eff.forceAngle = 0;
            eff.forceMagnitude = 0;
        }
        else
        {
            eff.forceAngle = 90;
            eff.forceMagnitude = 50;
        }
    }

    IEnumerator transferPipe(GameObject player)
    {
        // The player keeps its own state during the wait; only the teleport and launch happen
        // afterwards.
        yield return new WaitForSeconds(2);
        player.transform.position = connectedPipe.transform.Find("outputPosition").transform.position;
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        player.GetComponent<Rigidbody2D>().isKinematic = false;
        player.GetComponent<Rigidbody2D>().AddForce(new Vector2(500, 1000));
    }
}
