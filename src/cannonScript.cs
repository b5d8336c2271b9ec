using UnityEngine;

/*
 * The shop level's cannon: throws the ball once, from the cannon along its rotation (its right
 * vector), with cannonStrength. shopLevelScript sets rotation and strength in its Start, so the
 * throw waits for the first Update.
 */
public class cannonScript : MonoBehaviour
{
    public float cannonStrength = 5000;

    private bool fired = false;

    // Update is called once per frame
    void Update()
    {
        if (fired)
            return;

        GameObject ball = GameObject.FindGameObjectWithTag("Player");
        if (ball)
        {
            ball.transform.position = transform.position;
            ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            ball.GetComponent<Rigidbody2D>().AddForce(transform.right * cannonStrength);
            fired = true;
        }
    }
}
