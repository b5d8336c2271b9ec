/*
 * Moves the level camera after the ball on each physics step with SmoothDamp, then clamps it to
 * the rectangle of the BoundsSprite object. When an opening object is set, Start places the camera
 * there with a slow damp and a deactivated ball. A coroutine then restores the normal damp and
 * reactivates the ball after openingSequenceLength seconds. The ball's ballScript is shared by the
 * intro and zoom code, which switch the ball off and on. toggleZoom flips the zoom state; while
 * zoomOut is set, FixedUpdate shrinks the orthographic size whenever the view overhangs the bounds
 * on both opposite sides.
 */
using UnityEngine;
using System.Collections;

//Camera controller for level.
public class cameraScript : MonoBehaviour {

	// Our objective
	public GameObject ball;
    /// <summary>
    /// Fetched from the ball in both branches of Start, before the intro coroutine or zoom code use
    /// it.
    /// </summary>
    ballScript bs;
    public GameObject openingObject;

	// Variables we can use to set boundaries for the camera.
	SpriteRenderer boundsSprite;

	public float cameraDamp = 0.2f;
	public float openingSequenceLength = 3f;

	/// <summary>
	/// The SmoothDamp time in use: openingSequenceLength during the intro, cameraDamp afterwards.
	/// </summary>
	private float damp;

	private bool zoomOut = false;
    private float zoomWanted = 20f;
    private float zoomCurrent = 20f;
    private bool zoomInProgress = false;

	// Keep track of our level's bounds
	private float boundsRight, boundsLeft, boundsTop, boundsBottom;
	// Keep track of our camera's bounds
	private float cboundsRight, cboundsLeft, cboundsTop, cboundsBottom;

    private Vector3 velocity = Vector3.zero;

    // Before the level begins, we want to first start with a small cutscene in which each elements introduces themselves.
    // After we're done with the cutscene, the ball's position becomes the camera's focus.
    void Start()
	{
        if(openingObject){ // if we are still in a opening sequence, we want to first introduce the level objects
            transform.position = openingObject.transform.position; // set position to the open.object
            // Using the intro length as the damp time makes the camera drift slowly from the
            // opening object toward the ball during the cutscene.
            damp = openingSequenceLength;

            StartCoroutine(stopOpeningSequence()); // cutscene length
            
            bs = ball.GetComponent<ballScript>();
            // The ball stays inactive until stopOpeningSequence calls activateBall.
            bs.deactivateBall(false);
        }    
        else{
            transform.position = ball.transform.position; // set position to player obj.
            damp = cameraDamp; // default camera damp

            bs = ball.GetComponent<ballScript>();
        }

		// Find our bounds sprite and position
		boundsSprite = GameObject.Find("BoundsSprite").GetComponent<SpriteRenderer>();

		// Calculate values based on our sprite dimensions
		boundsRight = boundsSprite.bounds.extents.x + boundsSprite.bounds.center.x;
		// Each edge is centre plus or minus extent of the sprite's world bounds; for example, a
		// sprite centred at x=10 with extent 30 gives left -20 and right 40.
		boundsLeft = (boundsSprite.bounds.extents.x * -1) + boundsSprite.bounds.center.x;
		boundsTop = boundsSprite.bounds.extents.y + boundsSprite.bounds.center.y;
		boundsBottom = (boundsSprite.bounds.extents.y * -1) + boundsSprite.bounds.center.y;
	}

	void Update()
    {
        if (damp == cameraDamp) // not during the opening sequence, which keeps the ball off
            updateZoom();
    }
    


	// Smoothly moves camera along level boundaries for a following effect.
	// Also handles the level's intro sequence
	// Updates once per physics frame
	void FixedUpdate()
	{
		// Position of ball on screen
		Vector3 ballScrPos = GetComponent<Camera> ().WorldToScreenPoint (ball.transform.position);

		// Calculate difference, which we will need to "slide" player until they are centered on screen
		Vector3 diff = ball.transform.position - GetComponent<Camera> ().ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, ballScrPos.z));

		// Assign wanted position
		Vector3 wantedPosition = (transform.position + diff);

		// Move us smoothly to wanted position
		transform.position = Vector3.SmoothDamp(transform.position, wantedPosition, ref velocity, damp);

		// Get our transform
		Vector3 tempPosition = transform.position;
		// Pins the camera to a fixed depth, whatever z SmoothDamp produced.
		tempPosition.z = -25;
		
		// Position of camera
		Vector3 camPos = Camera.main.transform.position;
		
		// Orthographic size of camera
		float halfheight = (int)Camera.main.orthographicSize;
		// Both half sizes are truncated to whole units; for example, orthographicSize 20.7 on a
		// 1920×1080 screen gives halfheight 20 and halfwidth (int)(20*1920/1080) = 35.
		float halfwidth = (int)((halfheight * Screen.width) / Screen.height);
		
		// Calculate camera's bounds
		cboundsRight = halfwidth + camPos.x;
		// The visible rectangle is measured around Camera.main's current position, before the
		// clamps below are applied.
		cboundsLeft = (halfwidth * -1) + camPos.x;
		cboundsTop = halfheight + camPos.y;
		cboundsBottom = (halfheight * -1) + camPos.y;
		
		
		//Zoom out the camera, if the zoom is allowed, and we have room to zoom out
		if(zoomOut && cboundsTop > boundsTop && cboundsBottom < boundsBottom) {
            // Fires only when the view overhangs both top and bottom, meaning the level is shorter
            // than the view. The size drops by one unit per physics step until it fits, and
            // zoomWanted follows the new size.
            Camera.main.orthographicSize = Camera.main.orthographicSize - 1;
            zoomWanted = Camera.main.orthographicSize;
		}
		// Same check on the horizontal axis; both blocks can fire in one step, which reduces the
		// size by two.
		if(zoomOut && cboundsRight > boundsRight && cboundsLeft < boundsLeft) {
            Camera.main.orthographicSize = Camera.main.orthographicSize - 1;
            zoomWanted = Camera.main.orthographicSize;
		}

		// Right
		if( cboundsRight > boundsRight) {
			// Each clamp pulls the centre half a view width inside the edge; if the view is wider
			// than the level, both fire and the left clamp wins because it runs second.
			tempPosition.x = boundsRight - halfwidth;
		}
		// Left
		if( cboundsLeft < boundsLeft) {
			tempPosition.x = boundsLeft + halfwidth;
		}
		// Top
		if( cboundsTop > boundsTop){
			// Same on the vertical axis; when the view is taller than the level, the bottom clamp
			// overrides the top one.
			tempPosition.y = boundsTop - halfheight;
		}
		// Bottom
		if( cboundsBottom < boundsBottom){
			tempPosition.y = boundsBottom + halfheight;
		}
		
		// Assign final position
		transform.position = tempPosition;
	}

    /// <summary>
    /// Started from Start only when an opening object exists; after the wait it switches to normal
    /// damping and re-enables the ball.
    /// </summary>
    IEnumerator stopOpeningSequence(){ // when opening sequence is over
       
        yield return new WaitForSeconds(openingSequenceLength);

        damp = cameraDamp; //set camera to look at player
        bs.activateBall();
    }

    /// <summary>
    /// Flips zoomOut and sets the target size: 45 when switching it on, 20 when switching it off.
    /// </summary>
    public void toggleZoom(){

        if(!zoomOut)
            zoomWanted = 45f;
        else
            zoomWanted = 20f;
        
        zoomOut = !zoomOut;
    }

    /// <summary>
    /// Moves zoomCurrent toward zoomWanted at 20 units per second and eases the orthographic size
    /// after it, keeping the ball deactivated while it moves. Once the zoom has settled at a size
    /// that rounds to 21 or less, the ball is reactivated.
    /// </summary>
    void updateZoom()
    {
        if(zoomOut && zoomCurrent < zoomWanted)
        {
            zoomCurrent += Time.deltaTime * 20;
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, zoomCurrent, Time.deltaTime * 20);
            zoomInProgress = true;
            bs.deactivateBall(false);
        }
        else if(!zoomOut && zoomCurrent > zoomWanted)
        {
            zoomCurrent -= Time.deltaTime * 20;
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, zoomCurrent, Time.deltaTime * 20);
            zoomInProgress = true;
            bs.deactivateBall(false);
        }
        else
            zoomInProgress = false;

        if(!zoomInProgress && Mathf.RoundToInt(zoomCurrent) <= 21) // back to normal allowed
        {
            bs.activateBall();
        }

    }

}
