/*
 * Moves the child fork vertically at 2 units per second in the direction held by newDirection.
 * Update copies newDirection into currentDirection, so setting newDirection is how movement is
 * steered. Past local y 7.7 going up, or -4.59 going down, the fork reverses if forkToggle is set
 * and stops otherwise.
 */
using UnityEngine;

public class forkliftScript : MonoBehaviour {

    [HideInInspector]
    public enum direction { UP, DOWN, NONE };
    direction currentDirection;

    public direction newDirection = direction.NONE;
    GameObject fork;
    float upMagnitude = 7.7f;

    public bool forkToggle = true;

    // Use this for initialization
    void Start () {
        currentDirection = newDirection;
        fork = transform.Find("ForkliftFork").gameObject;
    }

    // Update is called once per frame
    void Update () {
		if(newDirection != currentDirection)
        {
            currentDirection = newDirection;
        }
        if(currentDirection == direction.UP)
        {
            // Movement is applied in world space, but the limits are tested on local y.
            fork.transform.position = fork.transform.position + new Vector3(0, 2 * Time.deltaTime, 0);
            if(fork.transform.localPosition.y > upMagnitude)
            {
                newDirection = forkToggle ? direction.DOWN : direction.NONE;
            }
        }
        else if(currentDirection == direction.DOWN)
        {
            fork.transform.position = fork.transform.position - new Vector3(0, 2 * Time.deltaTime, 0);

            if (fork.transform.localPosition.y < -4.59f)
            {
                newDirection = forkToggle ? direction.UP : direction.NONE;
            }
        }
    }


}
