/*
 * Slides child GateInner between local y 9.76 and -2.24, steered by newDirection, which activate
 * and deactivate set. At each end the gate reverses when gateToggle is set and stops otherwise.
 * The background shows gateOn while the gate moves and the sprite it had at Start when it is
 * stopped.
 */
using UnityEngine;

public class gateScript : MonoBehaviour {

    [HideInInspector]
    public enum direction {UP,DOWN,LEFT,RIGHT, NONE };
    direction currentDirection;
    public direction newDirection = direction.NONE;
    GameObject gateInner;

    public Sprite gateOn;
    Sprite gateOff;
    Transform bg;

    public bool gateToggle = true;
    public float gateSpeedUp = 2;
    public float gateSpeedDown = 2;

    // Use this for initialization
    void Start () {
        currentDirection = newDirection;
        gateInner = transform.Find("GateInner").gameObject;
        // Falls back to GateBackground when the gate has no office_2d_gate_top child.
        bg = transform.Find("office_2d_gate_top");
        if (bg == null)
        {
            bg = transform.Find("GateBackground");
        }
        gateOff = bg.GetComponent<SpriteRenderer>().sprite;
    }
	
	// Update is called once per frame
	void Update () {
		if(newDirection != currentDirection)
        {
            currentDirection = newDirection;
        }
        if(currentDirection == direction.UP)
        {
            gateInner.transform.position += new Vector3(0, gateSpeedUp * Time.deltaTime,0);
            if(gateInner.transform.localPosition.y > 9.76f)
            {
                newDirection = gateToggle ? direction.DOWN : direction.NONE;
                // A one-way gate that stops at the top loses its collision; a toggling gate keeps
                // it. Moving down always re-enables the collider.
                gateInner.GetComponent<BoxCollider2D>().enabled = gateToggle;
            }
        }
        else if(currentDirection == direction.DOWN)
        {
            gateInner.transform.position -= new Vector3(0, gateSpeedDown * Time.deltaTime, 0);
            gateInner.GetComponent<BoxCollider2D>().enabled = true;

            if (gateInner.transform.localPosition.y < -2.24f)
            {
                newDirection = gateToggle ? direction.UP : direction.NONE;
            }
        }

        if (!(currentDirection == direction.NONE))
        {
            bg.GetComponent<SpriteRenderer>().sprite = gateOn;
        }
        else {
            // Assigns only on change, so an idle gate doesn't reset its sprite every frame.
            if (bg.GetComponent<SpriteRenderer>().sprite != gateOff)
            {
                bg.GetComponent<SpriteRenderer>().sprite = gateOff;
            }
        }
    }

    /// <summary>
    /// dir is cast directly to direction: 0 UP, 1 DOWN, 2 LEFT, 3 RIGHT, 4 NONE. LEFT and RIGHT
    /// match no branch in Update, so the gate doesn't move, but the background still shows gateOn.
    /// </summary>
    public void activate(int dir, bool toggle)
    {
        gateToggle = toggle;
        newDirection = (direction)dir;
    }

    /// <summary>
    /// Ignores both parameters and reverses a moving gate. Both checks read currentDirection, so UP
    /// becomes DOWN and DOWN becomes UP without the second check undoing the first.
    /// </summary>
    public void deactivate(int dir, bool toggle)
    {
        if (currentDirection == direction.UP)
        {
            newDirection = direction.DOWN;
        }
        if(currentDirection == direction.DOWN)
        {
            newDirection = direction.UP;
        }
    }



}
