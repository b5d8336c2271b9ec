/*
 * Drives a golf-style ball in a 2D Unity game: aiming with the mouse, kicking, switching between
 * ball types, predicting the flight path and reacting to hazards, checkpoints, holes and air
 * pressure. Start loads per-type physics data from an XML resource into a dictionary, and every
 * later ball switch copies one entry onto the Rigidbody2D, collider, sprite, sound names and air
 * limits. FixedUpdate watches for the ball coming to rest, which leads through a delayed check to
 * the hittable state. While hittable, Update aims the swing line and the player model, and on
 * mouse release applies the kick. Collision and trigger callbacks track the surface under the
 * ball, parent it to moving platforms and start explosions or restarts. After an explosion or a
 * fall, play resumes at the last checkpoint or the level reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Reflection;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UI = UnityEngine.UI;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Linq;
using System.Globalization;

public partial class ballScript : NetworkBehaviour
{
    /// <summary>
    /// Ball kinds, in the order SwitchBall cycles through them; COUNT is the sentinel that wraps
    /// the cycle back to FOOTBALL.
    /// </summary>
    [HideInInspector]
    public enum ball_type : int
    {
        /// <summary>
        /// First kind, and the one Start forces on spawn.
        /// </summary>
        FOOTBALL,
        BOWLINGBALL,
        TENNISBALL,
        BALLOON,
        /// <summary>
        /// Not a real ball: any value at or above it is mapped to FOOTBALL in SwitchBall.
        /// </summary>
        COUNT
    }

    /// <summary>
    /// Cached in Start and used by most physics code below.
    /// </summary>
    [HideInInspector]
    public Rigidbody2D rb;


    /// <summary>
    /// Sprites and materials are fetched by field name through reflection in SwitchBall, so the XML
    /// sprite and material strings must match these public field names exactly.
    /// </summary>
    public Sprite sprite_football;
    public Sprite sprite_bowlingball;
    public Sprite sprite_tennisball;
    public Sprite sprite_amfootball;
    public Sprite sprite_balloon;
    
    public PhysicsMaterial2D material_football;
    public PhysicsMaterial2D material_bowlingball;
    public PhysicsMaterial2D material_tennisball;
    public PhysicsMaterial2D material_amfootball;
    public PhysicsMaterial2D material_balloon;
    /// <summary>
    /// Declared but not assigned anywhere in this class.
    /// </summary>
    private PhysicsMaterial2D backup_material;
    /// <summary>
    /// Taken from the XML color in SwitchBall and used to tint the explosion particles.
    /// </summary>
    private Color ballColor;
    

    /// <summary>
    /// Kind whose data SwitchBall last applied.
    /// </summary>
    [HideInInspector]
    public ball_type currentBall = ball_type.FOOTBALL;
    /// <summary>
    /// Kick force multiplier; SwitchBall overwrites the inspector value with the XML thrust of each
    /// kind.
    /// </summary>
    public float thrust = 250;
    /// <summary>
    /// The child named "LineRenderer" that draws the swing line from ball toward mouse, separate
    /// from the trajectory LineRenderer on this object itself.
    /// </summary>
    private LineRenderer lr;
    /// <summary>
    /// True only while the ball rests and may be aimed and kicked; set by testHittable, cleared on
    /// kick, on leaving a platform and optionally on deactivation.
    /// </summary>
    public bool hittable = false;
    /// <summary>
    /// Set on kick so the resting test does not make the ball hittable again before it starts
    /// moving; FixedUpdate clears it.
    /// </summary>
    private bool hit_received = false;
    /// <summary>
    /// Transform of the collider last touched, or null after OnCollisionExit2D; used to measure
    /// speed relative to moving platforms.
    /// </summary>
    private Transform currentCollider;

    // store original drag values
    private float linearDrag;
    /// <summary>
    /// With linearDrag above, the drag values to restore in changeDrag(); saved only the first time
    /// changeDrag(lin, ang) overrides them.
    /// </summary>
    private float angularDrag;
    /// <summary>
    /// True while changeDrag(lin, ang) has replaced the Rigidbody drag; also alters the trajectory
    /// prediction.
    /// </summary>
    private bool dragOverwritten = false;
    /// <summary>
    /// While false, Update ignores aiming, kicking and switching input; cleared by deactivation and
    /// explosion.
    /// </summary>
    protected bool isActivated = true;

    /// <summary>
    /// Becomes true after the first kick, so the ball turns kinematic whenever it later comes to
    /// rest.
    /// </summary>
    public bool canBecomeKinematic = false;

    /// <summary>
    /// Copy of the Rigidbody velocity from the last FixedUpdate; the collision sound uses it
    /// because by OnCollisionEnter2D the body has already bounced.
    /// </summary>
    public Vector2 velocity;
    public Vector3 heading; // kick direction: ball minus mouse, at most 10 long
    private Vector3 lastMousePos;
    /// <summary>
    /// Compared against Vector3.zero in restartLevelAtPosition to choose between respawning here
    /// and reloading the level.
    /// </summary>
    private Vector3 checkpointPosition; // zero until a checkpoint is reached

    [SerializeField]
    protected GameObject controller;
    [SerializeField]
    protected controllerScript cs;

    /// <summary>
    /// Prefab instantiated once in Start; currentPlayerModel is that instance.
    /// </summary>
    public GameObject playerModel;
    [HideInInspector]
    public playerModelScript currentPlayerModel;

    /// <summary>
    /// Set during explosions, falls and level end; Update returns early while it is true, which
    /// also keeps those events from repeating every frame.
    /// </summary>
    [HideInInspector]
    public bool levelSwitchInProgress = false;

    /// <summary>
    /// Prefab for the marker objects placed along a predicted path; live instances are held in
    /// ballPredictorList.
    /// </summary>
    public GameObject ballPredictor;
    private List<GameObject> ballPredictorList = new List<GameObject>();
    /// <summary>
    /// Shared sample list filled by DrawTraject2 and cleared by redrawTrajectory.
    /// </summary>
    private List<Vector3> positions = new List<Vector3>();

    /// <summary>
    /// Prefab DrawTraject2 spawns at the first predicted contact; spawnedGhostBall limits it to one
    /// per redraw.
    /// </summary>
    public GameObject GhostBallPhysicTest;
    private bool spawnedGhostBall;
    
    // DEBUG
    private bool debugMode = false;
    /// <summary>
    /// Debug path recorder, used only when debugMode is on.
    /// </summary>
    private LineRenderer trail = null;
    private Queue<Vector3> trailPositions = new Queue<Vector3>();
    private Vector3 rayColPosition;
    private Vector3 rayColPosition2;
    private Vector3 rayColPosition3;
    /// <summary>
    /// Fixed aim used instead of heading for kicks and predictions while debugMode is on.
    /// </summary>
    private Vector2 testHeading = new Vector2(8.3f, 6.7f);
    /// <summary>
    /// Turned off through toggleGUI to hide the swing line and skip trajectory drawing.
    /// </summary>
    private bool guiEnabled = true;

    private GameObject swingmeter;

    private string ballHitSound = "footballhit";
    private string ballCollisionSound = "bonkdefault";
    /// <summary>
    /// Makes the fall-out sound play once per fall; restartLevelAtPosition re-arms it.
    /// </summary>
    private bool oneTimeSound = false;
    private soundsScript soundScript;
    
    // storing a parameter data om file
    private Dictionary<string, BallData> balldata = new Dictionary<string, BallData>();


    /// <summary>
    /// Toggled with C; while true, deactivateBall does nothing, so the ball stays playable.
    /// </summary>
    private bool _cheatModeEnabled = false;

    public GameObject prefabBreaker;

    // air pressure
    private float airCurrent;
    /// <summary>
    /// Remembered air for football and balloon so switching away and back keeps their pressure; 0
    /// means nothing remembered yet.
    /// </summary>
    private float airBackupFootball;
    private float airBackupBalloon;
    /// <summary>
    /// airDefault is the pressure at which the ball has scale 1; airMin and airMax are burst
    /// limits, and both at 0 turns the air system off for that kind.
    /// </summary>
    private float airDefault;
    private float airMin;
    private float airMax;
    /// <summary>
    /// Air lost per frame, set by a nail for the football and zeroed on checkpoint respawn.
    /// </summary>
    private float airDeflating;

    /// <summary>
    /// Order matters: the XML is loaded first because the forced SwitchBall at the end reads the
    /// dictionary, and the drag values are saved before SwitchBall overwrites them.
    /// </summary>
    protected virtual void Start ()
    {
       // Fills balldata from the Data/balls resource.
       loadBallXMLData();
        
        
        rb = GetComponent<Rigidbody2D>();
        // Swing line is drawn on the UI sorting layer so it renders above scene sprites.
        lr = transform.Find("LineRenderer").GetComponent<LineRenderer>();
        lr.sortingLayerName = "UI";
        lr.sortingOrder = 1;
        
        // Saved so changeDrag() has values to restore before any override has happened.
        linearDrag = rb.drag;
        angularDrag = rb.angularDrag;

        // find GameController object which holds controllerScript
        controller = GameObject.FindGameObjectWithTag("GameController");
        // The controller supplies UI references, allowed ball kinds, swing counting and level
        // reload or completion.
        cs = controller.GetComponent<controllerScript>();

        // create PlayerModel where its going to shoot the ball
        GameObject g = Instantiate(playerModel);
        // The model keeps a reference back to this ball and is parked far off screen until
        // createPlayerModel places it at the ball.
        currentPlayerModel = g.GetComponent<playerModelScript>();
        currentPlayerModel.ball = gameObject;
        currentPlayerModel.transform.position = new Vector3(-500000, -500000, -5000);     // make invisible

        currentBall = ball_type.FOOTBALL;
        
        // Forced because hittable is still false here, and a plain switch would return without
        // applying any data.
        SwitchBall(ball_type.FOOTBALL, true);   // create ball sprite with correct data in method

        // DEBUG
        if (debugMode)
        {
            trail = transform.Find("Trail").GetComponent<LineRenderer>();
            // Fills a 100-vertex line at the origin; showTrail later overwrites it with recent
            // positions.
            trail.SetVertexCount(100);

            // set all positions to ball position
            for (int i = 0; i < 100; i++)
            {
                trail.SetPosition(i, Vector3.zero);
            }

            trail.enabled = true;
        }

        // Sounds and deflate particles are child objects found by name; Update relies on both
        // existing.
        soundScript = transform.Find("Sounds").GetComponent<soundsScript>();
        deflateParticles = transform.Find("deflateParticles").gameObject;
    }

    private GameObject deflateParticles;
    private UIAirPressureMeterScript deflateUI;

    /// <summary>
    /// Each frame: look up UI, bail out during level switches or menus, handle aiming and input
    /// while active, check for falling out, then apply the air pressure model and its meter.
    /// </summary>
    virtual protected void Update ()
    {
        if (cs.ui != null)
        {
			// Looked up every frame so the references follow whatever UI the controller currently
			// holds.
			swingmeter = cs.ui.transform.Find("SwingMeter").gameObject;
            deflateUI = cs.ui.transform.Find("AirPressureMeter").GetComponent<UIAirPressureMeterScript>();
        }

       
        // Also stops everything after an explosion or a fall, because both set
        // levelSwitchInProgress.
        if(levelSwitchInProgress || cs.mainMenuOpen)
            return;

        // if ball is activated
        if (isActivated)
        {
            if (hittable)
            {
                // get Mouse position
                Vector3 mousePos = Camera.main.ScreenToWorldPoint((Vector2)Input.mousePosition);
                // Flattened to the 2D plane so heading is purely in x and y.
                mousePos.z = 0.0f;

                // calculate heading for ball (mouse position - ball position)
                heading = transform.position - mousePos;
                // Heading points from the mouse to the ball, so the kick goes opposite the drag;
                // e.g. with the mouse 3 units left of the ball, heading is (3,0,0) and the ball
                // flies right.
                heading = Vector3.ClampMagnitude(heading, 10.0f);

                // calculate start and end position for swing line
                Vector3 start = transform.position;
                // Swing line runs from the ball toward the mouse, at most 10 long, mirroring
                // heading.
                lr.SetPosition(0, start);

                Vector3 end = start + Vector3.ClampMagnitude((mousePos - start), 10.0f);
                end = new Vector3(end.x, end.y, 0.0f);
                lr.SetPosition(1, end);

                // determine line width (turns wider when mouse is put further away)
                lr.SetWidth(0.1f, Mathf.Lerp(0.0f, 10.0f, Vector3.Distance(transform.position, heading + transform.position) / 10.0f) / 3.0f);
                // End color fades from green at no pull to red at a full pull of 10; at magnitude
                // 5 it is (0.5, 0.5, 0).
                lr.SetColors(new Color(1, 1, 1, 0.5f), new Color(heading.magnitude / 10.0f, 1.0f - heading.magnitude / 10.0f, 0.0f, 1.0f));


                // position PlayerModel for shooting, using eh ball position as the center (eh will be shot NOW)
                currentPlayerModel.createPlayerModel(transform.position);


                // Facing follows the kick direction; heading.x of exactly 0 faces the same way as
                // a leftward kick.
                if (currentPlayerModel)
                {
                    // set player at shooting direction
                    if (heading.x > 0.0f)
                    {
                        currentPlayerModel.setPosition(true);
                    }
                    else if (heading.x <= 0.0f)
                    {
                        currentPlayerModel.setPosition(false);
                    }

                    // Leg angle scales with pull: magnitude 5 gives -30 degrees, a full pull of 10
                    // gives -60.
                    currentPlayerModel.moveLeg(Mathf.Lerp(0.0f, -60.0f, Mathf.Abs(heading.magnitude) / 10.0f));
                }
                


                // redraw trajectory
                if (mousePos != lastMousePos)
                    redrawTrajectory();

                // Trajectory is recomputed only when the mouse moved, since heading depends only
                // on it and the ball position.
                lastMousePos = mousePos;


                // check if debug gui is enabled or disabled
                lr.enabled = guiEnabled;
            }
            else
            {
                // Not hittable: the swing line collapses to the origin so nothing shows.
                lr.SetPosition(0, Vector3.zero);
                lr.SetPosition(1, Vector3.zero);

                // stay in original position
                currentPlayerModel.stay();

                // if not hittable turn off, else disable when not in debug
                    GetComponent<LineRenderer>().enabled = debugMode;
            }


            // Kicks happen on release, not press, so the player can aim while holding.
            if (Input.GetMouseButtonUp(0))
            {
                if (hittable)
                {
                    // dont do anything if hovering over a button or similar interactive gui element
                    if (EventSystem.current.IsPointerOverGameObject())
                        return;

                    // hit ball
                    applyHit();
                    // applyHit must run before this, since it re-applies the ball data through
                    // SwitchBall, which returns early unless hittable is still true.
                    hittable = false;
                    hit_received = true;

                    // count swing
                    cs.addSwing();
                    
                    // shoot eh ball!
                    currentPlayerModel.kick();
                }
            }


            // switch ball when tab is pressed
            if (Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonUp(1))
            {
                // Switching is allowed only at rest; the trajectory is redrawn because thrust and
                // mass change with the kind.
                if (hittable)
                {
                    SwitchBall();
                    redrawTrajectory();
                }
            }

            // toggle cheat mode
            if(Input.GetKeyDown(KeyCode.C))
            {
                // Flips the flag read by deactivateBall.
                _cheatModeEnabled = !_cheatModeEnabled;
                Debug.Log("Cheat Mode: " + _cheatModeEnabled);
            }


            // DEBUG
            if (Input.GetKeyDown(KeyCode.K))
            {
                // Debug push along heading at 1500 times its length, available whenever the ball
                // is active.
                rb.AddForce(heading * 1500);
            }
        }
        else
        {
            lr.SetPosition(0, Vector3.zero);
            lr.SetPosition(1, Vector3.zero);
        }


        // reload level when ball goes too deep
        if(transform.position.y < -50)
        {
            // Below y = -50 the ball counts as fallen out; the sound plays once until a respawn
            // clears oneTimeSound.
            if (!oneTimeSound)
            {
                soundScript.play("falloutoflevel");
                oneTimeSound = true;
            }
            // once (not every frame), with the shadow off as the restart turns it back on
            levelSwitchInProgress = true;
            // The shadow is toggled off here and restartLevelAtPosition toggles it back on, so the
            // two calls must stay paired.
            GetComponent<dropShadow>().toggle();
            StartCoroutine(restartLevelAtPosition(1));
        }

       
        if(debugMode)
            showTrail();

        // handle Air Pressure (inflating / deflating)
        if (airMax != 0 && airMin != 0)
        {
            // deflate
            airCurrent -= airDeflating;
            
            // particles
            if (airDeflating > 0.0f && !deflateParticles.activeSelf)
            {
                deflateParticles.SetActive(true);
            }
            else if (airDeflating <= 0.0f && deflateParticles.activeSelf)
            {
                deflateParticles.SetActive(false);
            }
            

            // too much
            if (airCurrent > airMax)
            {
                // Over-inflation bursts the ball; zeroing the air stops the else-branch from
                // firing a second explosion in the same frame.
                startBallExplosion();
                airCurrent = 0.0f;
            }

            // too less (else: the burst above set the air to 0, which must not explode the ball twice)
            else if (airCurrent < airMin)
            {
                // Under-inflation bursts too; because startBallExplosion sets
                // levelSwitchInProgress, Update stops before reaching this again.
                startBallExplosion();
            }

            // Ball size follows pressure: airCurrent 8 with airDefault 10 gives scale 0.8, and 0
            // air gives scale 0.
            transform.localScale = Vector3.one * airCurrent / airDefault;

            // A child model is scaled by the inverse ratio so it keeps its size inside the scaled
            // ball: ball scale 0.8 gets child scale 1.25; the airCurrent check avoids dividing by
            // zero.
            if (transform.Find("PlayerModel(Clone)") != null && airCurrent > 0.0f)
            {
                transform.Find("PlayerModel(Clone)").localScale = Vector3.one * (airDefault / airCurrent);
            }

            // save air for balloon and football
            if (currentBall == ball_type.FOOTBALL)
            {
                // Kept each frame so a later switch back restores this pressure.
                airBackupFootball = airCurrent;
            }

            if (currentBall == ball_type.BALLOON)
            {
                airBackupBalloon = airCurrent;
            }
        }
        else
        {
            // With the air system off for this kind, the ball and any model child return to normal
            // size.
            transform.localScale = Vector3.one;
            if (transform.Find("PlayerModel(Clone)") != null)
            {
                transform.Find("PlayerModel(Clone)").localScale = Vector3.one;
            }
            deflateParticles.SetActive(false);
        }

        // The meter shows only while pressure differs from the default.
        if (airCurrent != airDefault && deflateUI)
        {
            deflateUI.gameObject.SetActive(true);
            deflateUI.show(airCurrent, airMax, airMin);
        }
        else if(deflateUI && deflateUI.gameObject)
        {
            deflateUI.gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        // Cached before the solver runs, for OnCollisionEnter2D.
        velocity = rb.velocity;

        float ballVelocityX = rb.velocity.x;
        float ballVelocityY = rb.velocity.y;

        // When moving faster than 0.25 on an axis, the speed of a platform with a Rigidbody2D
        // under the ball is subtracted; e.g. riding at (2,0) on a platform moving at (2,0) gives
        // relative speed 0, which counts as resting.
        if (Mathf.Abs(ballVelocityX) > 0.25f || Mathf.Abs(ballVelocityY) > 0.25f)
        {
            if (currentCollider)
            {
                if (currentCollider.gameObject.tag == "platform")
                {
                    if (currentCollider.GetComponent<Rigidbody2D>() != null)
                    {
                        ballVelocityX -= currentCollider.gameObject.GetComponent<Rigidbody2D>().velocity.x;
                        ballVelocityY -= currentCollider.gameObject.GetComponent<Rigidbody2D>().velocity.y;
                    }
                }
            }
        }


        // Slow in both axes: a delayed angular drag boost; faster, the stored angular drag is
        // restored at once.
        if (Mathf.Abs(ballVelocityX) < 1.0f && Mathf.Abs(ballVelocityY) < 1.0f)
        {
            // increase angularDrag to imitate a curve/spark when velocity is low
            StartCoroutine(increaseDragOnLowSpeeds(Mathf.Abs(ballVelocityX)));
        }
        else
        {
            rb.angularDrag = angularDrag;
        }


        // test hittable state every X seconds if not yet hit, ball is not moving, was moving before
        if (!hit_received && !hittable && Mathf.Abs(ballVelocityX) <= 0.25f && Mathf.Abs(ballVelocityY) <= 0.25f)
        {
            // Started every fixed step while the ball seems at rest, so several checks may be
            // pending; each confirms rest again after its delay.
            StartCoroutine(testHittable());
        }
        else
        {
            // Reached on the first fixed step after a kick, so hit_received blocks the resting
            // test only for that step.
            hit_received = false;
        }
        

        // Runs after the hittable test so a freshly hittable ball gets parented to its platform in
        // the same step.
        collisionCheck();
        
    }


    /// <summary>
    /// vel is the absolute x speed when started; if the ball is still below 1 on both axes after
    /// 0.3 s, angular drag becomes (10*(vel-1.05))^2 + 2.975, e.g. 113.225 for vel 0 and 5.225 for
    /// vel 0.9, so slower balls spin down harder.
    /// </summary>
    IEnumerator increaseDragOnLowSpeeds(float vel)
    {
        yield return new WaitForSeconds(0.3f);

        if (Mathf.Abs(rb.velocity.x) < 1.0f)
        {
            if (Mathf.Abs(rb.velocity.y) < 1.0f)
            {
                rb.angularDrag = Mathf.Pow(10.0f * (vel - 1.05f), 2) + 2.975f;
            }
        }
    }


    /// <summary>
    /// After 0.3 s re-measures speed relative to the platform and, if still at rest with no kick in
    /// between, makes this ball hittable; only the ball the controller holds as activeBall
    /// qualifies.
    /// </summary>
    IEnumerator testHittable()
    {
        yield return new WaitForSeconds(0.3f);

        float ballVelocityX = rb.velocity.x;
        float ballVelocityY = rb.velocity.y;

        if (currentCollider)
        {
            if (currentCollider.gameObject.tag == "platform" && currentCollider.GetComponent<Rigidbody2D>() != null) // platforms may move without a body
            {
                ballVelocityX -= currentCollider.gameObject.GetComponent<Rigidbody2D>().velocity.x;
                ballVelocityY -= currentCollider.gameObject.GetComponent<Rigidbody2D>().velocity.y;
            }
        }

        // hit_received is read again because a kick may have happened during the wait.
        if (!hit_received && Mathf.Abs(ballVelocityX) <= 0.25f && Mathf.Abs(ballVelocityY) <= 0.25f)
        {
            // Other balls in the level stay unhittable even at rest.
            if (cs.activeBall == gameObject)
            {
                // The swing meter is prepared only on the change from not hittable to hittable.
                if (!hittable)
                {
                    swingmeter.GetComponent<UISwingMeterScript>().prepareUpdate("ball");
                }

                // After the first kick the ball freezes on rest so moving platforms carry it
                // without sliding.
                if (canBecomeKinematic)
                {
                    rb.isKinematic = true;
                }

                hittable = true;
                isActivated = true;
                GetComponent<LineRenderer>().enabled = debugMode;
                
                // Started together with the periodic redraw below, which keeps the prediction in
                // step with a moving platform.
                StartCoroutine(removeCircleCollider());

                // repeat redraw trajectory
                StartCoroutine(repeatRedrawTrajectory());
            }
        }
    }

    /// <summary>
    /// Waits one physics step, then turns a kinematic ball resting on a platform into a trigger, so
    /// the platform's collider no longer pushes it; applyHit turns it back.
    /// </summary>
    IEnumerator removeCircleCollider()
    {
        yield return new WaitForFixedUpdate();

        if (rb.isKinematic)
        {
            if (currentCollider)
            {
                if (currentCollider.gameObject.tag == "platform")
                {
                    GetComponent<CircleCollider2D>().isTrigger = true;
                }
            }
        }
    }

    /// <summary>
    /// Cycles to the next kind; a step past BALLOON wraps to FOOTBALL in the three-argument
    /// overload.
    /// </summary>
    public void SwitchBall()
    {
        SwitchBall(currentBall + 1, false);
    }

    /// <summary>
    /// Unforced switch, so it does nothing unless the ball is hittable.
    /// </summary>
    public void SwitchBall(ball_type newBall)
    {
        SwitchBall(newBall, false);
    }

    /// <summary>
    /// Applies one kind's XML data to the physics body, collider, visuals, sounds and air limits;
    /// forceSwitch bypasses the hittable check for spawning and for skipping disallowed kinds.
    /// </summary>
    public void SwitchBall(ball_type newBall, bool forceSwitch)
    {
        if (!hittable && !forceSwitch) return;
        
        // Wraps past the last real kind, so BALLOON + 1 becomes FOOTBALL.
        if (newBall >= ball_type.COUNT)
           newBall = ball_type.FOOTBALL;

        
        currentBall = newBall;


        BallData ball = null;
        // Dictionary lookups throw when the key is missing, so the XML must contain all four of
        // these ids.
        if (currentBall == ball_type.FOOTBALL) ball = balldata["football"];
        if (currentBall == ball_type.BOWLINGBALL) ball = balldata["bowlingball"];
        if (currentBall == ball_type.TENNISBALL) ball = balldata["tennisball"];
        if (currentBall == ball_type.BALLOON) ball = balldata["balloon"];
        

        if (ball == null)
        {
            Debug.LogError("ball not found!");
            return;
        }

        // Reflection reads a public instance field of this object by the name stored in XML.
        gameObject.GetComponent<SpriteRenderer>().sprite = (Sprite)this.GetType().GetField(ball.sprite).GetValue(this);
        gameObject.GetComponent<Rigidbody2D>().mass = ball.mass;
        gameObject.GetComponent<Rigidbody2D>().angularDrag = ball.angularDrag;  
        angularDrag = ball.angularDrag;
        gameObject.GetComponent<Rigidbody2D>().drag = ball.drag;                // airdrag - not as important fo rus
        // The material name resolves the same way as the sprite, through the public material
        // fields.
        gameObject.GetComponent<CircleCollider2D>().sharedMaterial = (PhysicsMaterial2D)this.GetType().GetField(ball.material).GetValue(this);
        gameObject.GetComponent<CircleCollider2D>().radius = ball.radius;

        // Switching always updates the limits, so the air system turns off for kinds whose XML has
        // 0 limits.
        airMax = ball.airMax;
        airMin = ball.airMin;
        airDefault = ball.airDefault;

        // A remembered pressure of 0 is treated as none, and the kind starts at its default air.
        if (currentBall == ball_type.FOOTBALL && airBackupFootball != 0)
        {
            // re-use original air
            airCurrent = airBackupFootball;
        }
        else if (currentBall == ball_type.BALLOON && airBackupBalloon != 0)
        {
            airCurrent = airBackupBalloon;
        }
        else
        {
            airCurrent = ball.airDefault;
        }


        ballColor = ball.color;
        thrust = ball.thrust;

        // Sound
        ballHitSound = ball.ballHitSound;
        ballCollisionSound = ball.ballCollisionSound;

        // Applying a kind's data replaces any drag override, so the override flag is cleared to
        // match.
        dragOverwritten = false;


        // change currentball image
        if (cs.ui != null)
        {
            // Button image follows the kind; it only runs when the controller has a UI.
            UI.Image img = cs.ui.transform.Find("SwitchBallButton").Find("currentBallImage").GetComponent<UI.Image>();
            if (currentBall == ball_type.FOOTBALL)
            {
                img.sprite = sprite_football;
            }
            if (currentBall == ball_type.BOWLINGBALL)
            {
                img.sprite = sprite_bowlingball;
            }
            if (currentBall == ball_type.TENNISBALL)
            {
                img.sprite = sprite_tennisball;
            }
            if (currentBall == ball_type.BALLOON)
            {
                img.sprite = sprite_balloon;
            }
        }
        
        
        // check if disabled
        if (!cs.allowFootball && currentBall == ball_type.FOOTBALL)
        {
            // Disallowed kinds are skipped by a forced switch to the next one, wrapping after
            // BALLOON; the next check can step again if that kind is disallowed too.
            SwitchBall(currentBall + 1, true);
        }

        if (!cs.allowBowlingball && currentBall == ball_type.BOWLINGBALL)
        {
            SwitchBall(currentBall + 1, true);
        }

        if (!cs.allowTennisball && currentBall == ball_type.TENNISBALL)
        {
            SwitchBall(currentBall + 1, true);
        }

        if (!cs.allowBalloon && currentBall == ball_type.BALLOON)
        {
            SwitchBall(currentBall + 1, true);
        }
        
    }

    // should eb called if user is switching back to this character (the user can play with the ball again)
    public void activateBall()
    {
        isActivated = true;
    }

    // should eb called if user is switching to another character (the user cannot play with the ball)
    // if deactivating when ball is moving, ball wont stop until dragged on floor (doesnt matter if hittable or not, but its not moving)
    public void deactivateBall(bool nothittable = false)
    {
        // In cheat mode the ball stays active across character switches.
        if (_cheatModeEnabled)
            return;

        isActivated = false;
        if (nothittable)
            hittable = false;
        
        // Predicted markers are destroyed so none linger while another character is played.
        foreach (GameObject gameObject in ballPredictorList)
        {
            Destroy(gameObject);
        }
    }


    /// <summary>
    /// Runs the kick: restores a solid, dynamic, unparented ball, re-applies its kind's data,
    /// clears old predictions, then pushes it.
    /// </summary>
    private void applyHit()
    {
        // Undoes the trigger state removeCircleCollider may have set while resting on a platform.
        if (GetComponent<CircleCollider2D>().isTrigger)
        {
            GetComponent<CircleCollider2D>().isTrigger = false;
        }
        
		rb.isKinematic = false;
        // Detached before the push so a moving platform no longer carries the ball.
        transform.SetParent(null);    // release position from moving platform
        // From now on, each later rest freezes the ball.
        canBecomeKinematic = true;
        
        // switch switch ball
        SwitchBall(currentBall);


        // destroy ghostBall (trajectory)
        GameObject[] allGhosts = GameObject.FindGameObjectsWithTag("ghost");
        // Ghost balls spawned by DrawTraject2 carry the "ghost" tag and are removed here.
        for (int i=0; i < allGhosts.Length; i++)
        {
            Destroy(allGhosts[i]);
        }
        

        // One-step push of heading times thrust; a full pull of 10 with thrust 250 gives a force
        // of 2500.
        rb.AddForce(((debugMode ? (Vector3)testHeading : heading) * thrust));


        // destroy ball predictor and trajectory predictor
        foreach (GameObject gameObject in ballPredictorList)
        {
            Destroy(gameObject);
        }
        
        // play sound
        soundScript.play(ballHitSound, 1.0f);
    }


    /// <summary>
    /// Delayed variant of the kick push, waiting 0.1 s first.
    /// </summary>
    IEnumerator applyForce()
    {
        yield return new WaitForSeconds(0.1f);
        rb.AddForce(((debugMode ? (Vector3)testHeading : heading) * thrust));
    }

    /// <summary>
    /// Records the contact for platform checks, plays the bump sound scaled by speed and kills the
    /// ball on enemies.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        currentCollider = coll.transform;

        rayColPosition3 = transform.position;


        // Volume is pre-impact speed over 20, so 10 units per second plays at 0.5.
        soundScript.play(ballCollisionSound, velocity.magnitude / 20.0f);

        
        // Skipped during level switches so a dead or finishing ball is not exploded again.
        if (coll.gameObject.tag == "enemy" && !levelSwitchInProgress)
        {
            // kill player
            startBallExplosion();
        }
    }

    /// <summary>
    /// Keeps currentCollider set while resting on a surface, after OnCollisionEnter2D.
    /// </summary>
    void OnCollisionStay2D(Collision2D coll)
    {
        currentCollider = coll.transform;
    }

    /// <summary>
    /// While hittable on a platform, puts the ball under a child named platformContainer, creating
    /// it if needed, so the ball follows the platform.
    /// </summary>
    void collisionCheck()
    {
        if (!currentCollider)
            return;

        if (currentCollider.gameObject.tag == "platform")
        {
            if (hittable)
            {
                // One container per platform; later checks reuse the existing child.
                if (currentCollider.Find("platformContainer") == null)
                {
                    GameObject g = new GameObject();
                    g.name = "platformContainer";
                    g.transform.parent = currentCollider.transform;
                }

                // Parenting to the container rather than the platform itself keeps the ball away
                // from the platform's own children.
                transform.SetParent(currentCollider.Find("platformContainer").transform);   // add position of moving platform to ball position
            }
        }
    }

    /// <summary>
    /// Leaving a platform makes the ball unhittable; leaving any surface clears currentCollider.
    /// </summary>
    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "platform")
        {
            hittable = false;
        }

        
        currentCollider = null;
    }

    /// <summary>
    /// Called each physics step inside a trigger, so holes and pumps act continuously.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)
    {
        // The hole only ends the level once the ball rests in it, not while rolling through.
        if (coll.gameObject.tag == "hole" && hittable && !levelSwitchInProgress)
        {
            // end level
            EndLevel();
        }

        // Each step inside a pump adds its airPerTick, which can reach airMax and burst the ball
        // in Update.
        if(coll.gameObject.tag == "airPump")
        {
            if (coll.gameObject.GetComponent<airpumpScript>() != null)
            {
                // Kinds with the air system off are not inflated.
                if (airMax != 0 && airMin != 0)
                {
                    // inflate
                    airCurrent += coll.gameObject.GetComponent<airpumpScript>().airPerTick;
                }
            }
        }
    }

    /// <summary>
    /// Virtual so subclasses can change the ending; levelSwitchInProgress is set first so Update
    /// and the triggers stop acting.
    /// </summary>
    virtual protected void EndLevel()
    {
        levelSwitchInProgress = true;
        
        // Called with its default, so hittable is left as is.
        deactivateBall();

        cs.completeLevel();
    }

    /// <summary>
    /// Handles one-time entries: enemies, checkpoints, reset areas and nails.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "enemy" && !levelSwitchInProgress)
        {
            // kill Player
            startBallExplosion();
        }

        // Each checkpoint's child restartPosition becomes the respawn point.
        if (coll.gameObject.tag == "checkpoint" && !levelSwitchInProgress)
        {
            // set new position to reload the level
            Vector3 pos = coll.transform.Find("restartPosition").position;

            // Particles play only for a newly reached checkpoint, not on re-entering the current
            // one.
            if (checkpointPosition != pos)
            {
                coll.transform.Find("particles").GetComponent<ParticleSystem>().Play();
            }

            checkpointPosition = pos;
        }

        // Plays the fall sound once on entering a reset area; the fall itself is handled by the y
        // check in Update.
        if(coll.gameObject.tag == "reset_area")
        {
            if (!oneTimeSound)
            {
                soundScript.play("falloutoflevel");
                oneTimeSound = true;
            }
        }
        

        // Nail effect depends on the kind: the football slowly loses air, the balloon bursts, the
        // tennis ball sticks to the tip and the bowling ball breaks the nail.
        if (coll.gameObject.tag == "nail")
        {
            if (coll.gameObject.GetComponent<deflatorScript>() != null)
            {
                deflatorScript d = coll.gameObject.GetComponent<deflatorScript>();
                
                
                // A nail with no deflate value has no effect on any kind.
                if (d.deflate <= 0.0f)
                    return;
                
                
                // The football's leak continues each frame in Update until air drops below airMin.
                if (currentBall == ball_type.FOOTBALL)
                {
                    // deflate slowly
                    airDeflating = d.deflate;
                }
                else if (currentBall == ball_type.BALLOON)
                {
                    // burst instantly
                    startBallExplosion();

                }
                else if (currentBall == ball_type.TENNISBALL)
                {
                    // place tennis ball on top of the nail
                    rb.isKinematic = true;
                    // A kinematic tennis ball placed on the nailtip child stays there.
                    if (coll.transform.Find("nailtip"))
                    {
                        transform.position = coll.transform.Find("nailtip").position;
                    }
                }
                else if (currentBall == ball_type.BOWLINGBALL)
                {
                    // break nail
                    d.breakNail();
                    // Returning after the break stops any further handling of this nail.
                    return;
                }
            }
        }
    }


    /// <summary>
    /// Plays the burst effect, freezes and hides the ball, blocks input and schedules the respawn
    /// or reload in 2 seconds.
    /// </summary>
    private void startBallExplosion()
    {
        // The flight angle aims the particle burst along the direction of travel.
        Vector3 v = GetComponent<Rigidbody2D>().velocity;
        // Atan2 gives degrees from the x axis: velocity (0,5) gives 90, (-3,0) gives 180.
        float ang = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;

        transform.Find("particlesExplosion").rotation = Quaternion.Euler(ang, 90, 0);
        ParticleSystem ps = transform.Find("particlesExplosion").GetComponent<ParticleSystem>();
        // Burst particles take the current kind's color from XML.
        ps.startColor = ballColor;
        ps.Play();
        lr.SetPosition(0, Vector3.zero);
        lr.SetPosition(1, Vector3.zero);
        // These lines reverse what restartLevelAtPosition restores on a checkpoint respawn: active
        // state, level switch flag, shadow and sprite.
        isActivated = false;
        rb.isKinematic = true;
        levelSwitchInProgress = true;
        GetComponent<SpriteRenderer>().enabled = false;
        // restart level after 2 seconds and completely deflate ball at once
        StartCoroutine(restartLevelAtPosition(2));


        // turn off shadow
        GetComponent<dropShadow>().toggle();
        deflateParticles.SetActive(false);
    }



    /// <summary>
    /// Always reloads the whole level after the wait, ignoring checkpoints.
    /// </summary>
    IEnumerator restartLevelAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // reload level
        cs.reloadLevel();
    }

    /// <summary>
    /// Virtual so subclasses can change the respawn; it undoes startBallExplosion and the fall
    /// handling.
    /// </summary>
    virtual protected IEnumerator restartLevelAtPosition(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // No checkpoint reached yet (still zero), so the level reloads; otherwise the ball is
        // placed at the checkpoint and revived.
        if (checkpointPosition == Vector3.zero)
        {
            cs.reloadLevel();
        }
        else
        {
            // go to last checkpoint
            transform.position = checkpointPosition;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            isActivated = true;
            levelSwitchInProgress = false;
            // a whole ball again: default air, no nail deflating it, the fall sound armed
            airCurrent = airDefault;
            airDeflating = 0.0f;
            oneTimeSound = false;

            // turn shadow and sprite back on
            GetComponent<dropShadow>().toggle();
            GetComponent<SpriteRenderer>().enabled = true;

        }
    }

    /// <summary>
    /// Restores the drag values saved before the last override, or those from Start if none
    /// happened.
    /// </summary>
    public void changeDrag()
    {
        rb.drag = linearDrag;
        rb.angularDrag = angularDrag;
        dragOverwritten = false;
    }

    /// <summary>
    /// Overrides drag only when the new linear drag is at least the current one, so a weaker area
    /// never lowers it.
    /// </summary>
    public void changeDrag(float lin, float ang)
    {
        // e.g. current drag 2 and requested 1: nothing changes.
        if (lin < rb.drag)
            return;     // no need for bumper physics

        // Saving only on the first override keeps the real values when overrides stack.
        if (!dragOverwritten)
        {
            linearDrag = rb.drag;
            angularDrag = rb.angularDrag;
        }

        rb.drag = lin;
        rb.angularDrag = ang;

        dragOverwritten = true;
    }



    // lineLength = number of array items
    void DrawTraject(Vector2 startPos, Vector2 startVelocity, int lineLength)
    {
        // Samples lineLength physics steps ahead, draws them on the trajectory LineRenderer and
        // places marker objects on every fifth sample.
        int vertexCount = lineLength;
        LineRenderer traject = this.gameObject.GetComponent<LineRenderer>();
        // Markers from the last draw are destroyed before new ones are made.
        traject.SetVertexCount(vertexCount);
        // delete ball predictors
        foreach (GameObject gameObject in ballPredictorList)
        {
            Destroy(gameObject);
        }
        ballPredictorList.Clear();


        // settings
        // alot easier with vector3 type
        Vector3 start = startPos;
        Vector3 startVel = startVelocity;
        // dragModifier is inversely related to the drag.
        // because we want to be able to modify it in physics, but not create errors with 0 or negataive values.
        float dragModifier = 1f - Time.fixedDeltaTime * rb.drag;
        // Uses the same update Unity applies to a 2D body: velocity gains gravity*dt then is
        // scaled by 1 - dt*drag; e.g. dt 0.02 and drag 0.5 give a factor of 0.99 per step.
        Vector3 gravityAccel = new Vector3(Physics2D.gravity.x, Physics2D.gravity.y, 0f);

        List<Vector3> positionList = new List<Vector3>();

        // Points sit at z -4.99 until the path first overlaps something, and at -5 from then on;
        // markers are counted against -5 below.
        float z_position = -4.99f;
        CircleCollider2D ballCollider2D = this.gameObject.GetComponent<CircleCollider2D>();

        // create trajectory
        int hit_platform_buffer = 3;
        // Each step advances velocity then position, like one FixedUpdate.
        for (int i = 0; i < vertexCount; ++i)
        {
            // affect the drag on the predictive position
            startVel = (startVel + gravityAccel * Time.fixedDeltaTime) * dragModifier;

            // calculate new velocity
            start += startVel * Time.fixedDeltaTime;

            // The overlap uses the collider radius with no scale applied.
            Collider2D hit = Physics2D.OverlapCircle(start, ballCollider2D.radius); // hit circle

            // With a drag override active, touching anything but a rubble stopper switches the
            // prediction back to the saved drag, matching the restore the real ball gets.
            if (hit && dragOverwritten && hit.transform.gameObject.tag != "rubble_stopper")
            {
                dragModifier = 1f - Time.fixedDeltaTime * linearDrag;
            }

            
            

            // The first three steps are skipped so the overlap with surfaces right at the start is
            // not taken as a hit; the player and colliders on the NoTrajectoryCollision layer
            // never count.
            if (hit_platform_buffer <= 0 && rayColPosition == Vector3.zero && hit && hit.gameObject.tag != "Player" && hit.gameObject.layer != LayerMask.NameToLayer("NoTrajectoryCollision"))
            {
                z_position = -5;
            }
            // Counts down each step, so hits count from the fourth step on.
            hit_platform_buffer--;
            



            // z is set on each point after the 2D integration, so it never affects the simulated
            // path.
            start.z = z_position;
            traject.SetPosition(i, start);

            // put positions in list
            if (i % 5 == 0 && i > 0)
            {
                // Every fifth step from step 5 is kept; 100 steps give samples at 5, 10, ..., 95,
                // 19 in all.
                positionList.Add(start);
            }
        }

        

        // Limits markers after the hit point: once six markers sit at z -5, placement stops.
        int stopper = 0;
        // set ball predictor
        for (int i=0; i < positionList.Count; i++)
        {
            // The last sample gets no marker, since each marker uses its sample and the next; 19
            // samples make at most 18 markers.
            if (i + 1 >= positionList.Count)
                break;

            
            if (stopper > 5)
            {
                return;
            }
            

            // Each marker receives the whole list and its index and animates from that sample.
            GameObject newG = Instantiate(ballPredictor, Vector3.zero, Quaternion.identity);
            ballPredictorScript newGscript = newG.GetComponent<ballPredictorScript>();
            newGscript.setPositions(positionList, i, 0.75f);

            ballPredictorList.Add(newG);

            // Checked after placing, so the marker that raises the count past 5 is still created.
            if (positionList[i].z == -5)
                stopper += 1;
        }

    }

    /// <summary>
    /// Like DrawTraject, but keeps markers on every third step in the shared positions list and, on
    /// a full draw, spawns one ghost ball at the first predicted contact to continue the
    /// simulation.
    /// </summary>
    public void DrawTraject2(Vector2 startPos, Vector2 startVelocity, int lineLength, int startAt = 0)
    {
        int vertexCount = lineLength;
        LineRenderer traject = this.gameObject.GetComponent<LineRenderer>();

        // Points from startAt on are cleared first, so earlier points remain for a continued draw.
        for (int i = startAt; i < vertexCount; ++i)
        {
            traject.SetPosition(i, Vector3.zero);
        }

        // settings
        // alot easier with vector3 type
        Vector3 start = startPos;
        Vector3 startVel = startVelocity;
        // dragModifier is inversely related to the drag.
        // because we want to be able to modify it in physics, but not create errors with 0 or negataive values.
        float dragModifier = 1f - Time.fixedDeltaTime * rb.drag;
        // Same step as DrawTraject: gravity*dt, then the (1 - dt*drag) factor.
        Vector3 gravityAccel = new Vector3(Physics2D.gravity.x, Physics2D.gravity.y, 0f);
        
        CircleCollider2D ballCollider2D = this.gameObject.GetComponent<CircleCollider2D>();
        
        // create trajectory
        for (int i = startAt; i < vertexCount; ++i)
        {
            // affect the drag on the predictive position
            startVel = (startVel + gravityAccel * Time.fixedDeltaTime) * dragModifier;

            // calculate new velocity
            start += startVel * Time.fixedDeltaTime;

            // check if position
            Collider2D hit = Physics2D.OverlapCircle(start, ballCollider2D.radius); // hit circle

            if (hit && dragOverwritten)
            {
                if (hit.transform.gameObject.tag != "rubble_stopper")
                {
                    dragModifier = 1f - Time.fixedDeltaTime * linearDrag;
                }
            }

            // spawn new ball if there was a stop
            if (!spawnedGhostBall && startAt == 0 && hit)
            {
                // Contacts with the player are ignored; any other contact spawns the ghost ball.
                if (hit.transform.gameObject.tag != "Player")
                {
                    // The ghost receives the predicted velocity and step index at the contact,
                    // then the loop stops so it takes over from there.
                    GameObject ghost = Instantiate(GhostBallPhysicTest, transform.position, Quaternion.identity);
                    ghost.transform.position = start;
                    ghost.GetComponent<ghostBallPhysicsTestScript>().setParameters(startVel, gameObject, i);
                    spawnedGhostBall = true;
                    break;
                }
            }
            

            // set trajectory positions
            traject.SetPosition(i, start);

            // put positions in list
            if (i % 3 == 0 && i > 0)
            {
                // Adds to the shared list, so samples from several calls add up until
                // redrawTrajectory clears it.
                positions.Add(start);
            }
        }

        // set ball predictor
        for(int i=0; i < positions.Count; i++)
        {
            // As in DrawTraject, the last sample gets no marker of its own.
            if (i + 1 >= positions.Count)
                break;

            GameObject newG = Instantiate(ballPredictor, Vector3.zero, Quaternion.identity);
            ballPredictorScript newGscript = newG.GetComponent<ballPredictorScript>();
            newGscript.setPositions(positions, i, 0.75f);

            ballPredictorList.Add(newG);
        }

    }


    /// <summary>
    /// Clears old markers, then, if the GUI is enabled, predicts the kick from the current heading
    /// and draws it.
    /// </summary>
    private void redrawTrajectory()
    {
        // remove previous predictions
        foreach (GameObject gameObject in ballPredictorList)
        {
            Destroy(gameObject);
        }

        // The GUI being off leaves markers cleared and the old line as it is.
        if (!guiEnabled)
            return;

        // redraw trajectory
        LineRenderer traject = this.gameObject.GetComponent<LineRenderer>();
        // Set here and reset by DrawTraject to the length it actually draws.
        traject.SetVertexCount(150);

        // Re-arms the single ghost spawn and clears the shared samples for DrawTraject2.
        spawnedGhostBall = false;
        positions.Clear();

        // With heading clamped to 10 in Update, magnitude*10 is at most 100, so this stays 100.
        int lineLength = 100;
        if ((int)(heading.magnitude * 10) > lineLength)
            lineLength = (int)(heading.magnitude * 10);

        // Launch speed is the kick force over mass for one fixed step: heading magnitude 5, thrust
        // 250, mass 1 and dt 0.02 give 25 units per second.
        DrawTraject(transform.position, (debugMode ? (Vector3)testHeading : heading) * thrust / rb.mass * Time.fixedDeltaTime, lineLength);
    }

    /// <summary>
    /// Redraws every second while the ball stays active and hittable, so the prediction follows a
    /// moving platform; it stops rescheduling itself once either is false.
    /// </summary>
    IEnumerator repeatRedrawTrajectory()
    {
        yield return new WaitForSeconds(1.0f);

        if (isActivated && hittable)
        {
            redrawTrajectory();
            StartCoroutine(repeatRedrawTrajectory());
        }
    }

    
    // DEBUG
    private void showTrail()
    {
        // add new position to queue
        trailPositions.Enqueue(transform.position);

        // stop at reaching 100 entries
        if (trailPositions.Count > 100)
        {
            // Keeps the newest 100 positions; until 100 gather, the remaining trail vertices keep
            // their zero from Start.
            trailPositions.Dequeue();
        }

        // apply positions to trail
        trail.SetPositions(trailPositions.ToArray());
    }

    // turns lines on and off
    public void toggleGUI(bool enabled)
    {
        // The redraw applies the change at once: hiding clears markers, showing redraws them.
        guiEnabled = enabled;
        redrawTrajectory();
    }

    // on scene view mark spheres
    private void OnDrawGizmos()
    {
        // Scene-view debug spheres in green, blue and red at the stored positions, sized to the
        // collider; rayColPosition3 is the last collision point.
        Gizmos.color = new Color(0.0f, 1.0f, 0.0f, 0.2f);
        Gizmos.DrawSphere(rayColPosition, gameObject.GetComponent<CircleCollider2D>().radius);
        Gizmos.color = new Color(0.0f, 0.0f, 1.0f, 0.2f);
        Gizmos.DrawSphere(rayColPosition2, gameObject.GetComponent<CircleCollider2D>().radius);
        Gizmos.color = new Color(1.0f, 0.0f, 0.0f, 0.2f);
        Gizmos.DrawSphere(rayColPosition3, gameObject.GetComponent<CircleCollider2D>().radius);
    }






    /// <summary>
    /// Reads every ball element under balls in Resources/Data/balls and stores its physics,
    /// graphics and sound settings under its id attribute.
    /// </summary>
    private void loadBallXMLData()
    {
        // Cleared first so a reload replaces entries instead of adding duplicates.
        balldata.Clear();
        TextAsset _xml = null;
        XDocument xml = null;

        // read xml file
        _xml = (TextAsset)Resources.Load("Data/balls");

        // Resources.Load returns null when the asset is missing, which leaves xml null.
        if (_xml != null)
        {
            xml = XDocument.Parse(_xml.text);
        }


        // load level data
        IEnumerable<XElement> allEntries = from balldata in xml.Descendants("balls").Elements("ball") select balldata;

        // Fields of a ball without a physics, graphics or sounds element keep their defaults.
        foreach (XElement ball in allEntries)
        {
            BallData newData = new BallData();
            // The id is the key SwitchBall looks up, such as "football".
            newData.id = ball.Attribute("id").Value;


            foreach (XElement ballPhysics in ball.Elements("physics"))
            {
                // Invariant culture makes "0.5" parse the same on every system locale.
                newData.mass = float.Parse(ballPhysics.Element("mass").Value, CultureInfo.InvariantCulture);
                newData.angularDrag = float.Parse(ballPhysics.Element("angularDrag").Value, CultureInfo.InvariantCulture);
                newData.drag = float.Parse(ballPhysics.Element("drag").Value, CultureInfo.InvariantCulture);
                newData.radius = float.Parse(ballPhysics.Element("radius").Value, CultureInfo.InvariantCulture);
                newData.thrust = float.Parse(ballPhysics.Element("thrust").Value, CultureInfo.InvariantCulture);
                newData.material = ballPhysics.Element("material").Value;
                newData.airDefault = float.Parse(ballPhysics.Element("air_default").Value, CultureInfo.InvariantCulture);
                newData.airMin = float.Parse(ballPhysics.Element("air_min").Value, CultureInfo.InvariantCulture);
                newData.airMax = float.Parse(ballPhysics.Element("air_max").Value, CultureInfo.InvariantCulture);
            }

            foreach (XElement ballGraphics in ball.Elements("graphics"))
            {
                newData.sprite = ballGraphics.Element("sprite").Value;
                // The three-argument Color has alpha 1, so XML colors are always opaque.
                newData.color = new Color(
                    float.Parse(ballGraphics.Element("color").Attribute("red").Value, CultureInfo.InvariantCulture),
                    float.Parse(ballGraphics.Element("color").Attribute("green").Value, CultureInfo.InvariantCulture),
                    float.Parse(ballGraphics.Element("color").Attribute("blue").Value, CultureInfo.InvariantCulture));
            }

            foreach (XElement ballSounds in ball.Elements("sounds"))
            {
                newData.ballHitSound = ballSounds.Element("ballHitSound").Value;
                newData.ballCollisionSound = ballSounds.Element("ballCollisionSound").Value;
            }
            // Dictionary.Add throws on a repeated id, so ids in the XML must be unique.
            balldata.Add(newData.id, newData);
        }
    }
}
