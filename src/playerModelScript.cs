/*
 * Places and animates the player figure that swings at the ball. createPlayerModel attaches it to
 * the ball, setPosition places and mirrors it, moveLeg aims the swinging part, and kick detaches
 * it, swings it back, plays a sound and fades it out; Update drives the swing, the particle stop
 * and the fade. Sprites are picked once, after the first physics step, from the controller's data.
 */
using UnityEngine;
using System.Collections;

public partial class playerModelScript : MonoBehaviour {
	
	public Vector3 playerOffset = new Vector3(0, 3.65f, 0);
    public Vector3 playerOffsetTennisball = new Vector3(0, 3.65f, 0);

    private bool facingRight = true;
	private Transform leg;
	private bool isKicking;
	/// <summary>
	/// The Lerp factor per frame is deltaTime / 0.05, which is about 0.33 at 60 frames per second.
	/// </summary>
	private float kickDuration = 0.05f;
	public GameObject ball;
	private Vector3 origin;
    private bool fadeout;
    /// <summary>
    /// Used as sprite alpha while fading. Starting at 2.0, the alpha passes 1 after one second and
    /// reaches 0 after two.
    /// </summary>
    private float fadeoutLevel = 2.0f;
    private soundsScript soundScript;
    private ParticleSystem particles;
    private string particlesName = string.Empty;
	
	// Use this for initialization
	void Start () {
		leg = transform.Find("PlayerActivePart");
		StartCoroutine(loadSprites());
        if (transform.Find("Sounds")) {
            soundScript = transform.Find("Sounds").GetComponent<soundsScript>();
        }
	}
	
	// Update is called once per frame
	void Update () {
		// Angles of 270 and above head toward 360 rather than 0, so the leg turns back the short
		// way instead of sweeping through the whole circle.
		if (isKicking) {
			if(leg.eulerAngles.z >= 270f) {
				leg.eulerAngles = Vector3.Lerp(leg.eulerAngles, new Vector3(0f, leg.eulerAngles.y, 360.0f), Time.deltaTime * (1f/kickDuration));
			} else {
				leg.eulerAngles = Vector3.Lerp(leg.eulerAngles, new Vector3(0f, leg.eulerAngles.y, 0f), Time.deltaTime * (1f/kickDuration));
			}
		}

        // Particles stop once the leg is within 2 degrees of rest.
        if ((leg.eulerAngles.z < 2f || leg.eulerAngles.z > 358f) && particles != null) {
            particles.Stop();
        }

        if (fadeout) {
            fadeoutLevel -= Time.deltaTime;

            foreach (SpriteRenderer sprite in transform.GetComponentsInChildren<SpriteRenderer>()) {
                sprite.color = new Color(1, 1, 1, fadeoutLevel);
            }

            // Resetting to 2.0 makes the next fade run its full length.
            if (fadeoutLevel < 0) {
                fadeout = false;
                fadeoutLevel = 2.0f;
            }
        }
	}
	
	public void createPlayerModel(Vector3 pos) {
		origin = pos;
        isKicking = false;

        // Parenting to the ball makes the figure follow it until stay or kick detaches it.
        transform.SetParent(ball.transform);
        transform.eulerAngles = Vector3.zero;
        foreach (SpriteRenderer sprite in transform.GetComponentsInChildren<SpriteRenderer>()) {
            sprite.color = new Color(1, 1, 1, 1);
        }
	}
	
	public void stay() {
        transform.SetParent(null);
	}
	
	public void setPosition(bool right) {
		facingRight = right;
        Vector3 offset;

        if (ball.GetComponent<ballScript>().currentBall == ballScript.ball_type.TENNISBALL) {
            offset = playerOffsetTennisball;
        } else {
            offset = playerOffset;
        }
		
		// A z of -1 draws the figure in front. With offset (1, 3.65, 0) at origin zero, facing
		// left gives (1, 3.65, -1) and facing right gives (-1, 3.65, -1).
		transform.position = origin + offset + new Vector3(0.0f, 0.0f, -1.0f);
		if (facingRight) {
			transform.position = transform.position + new Vector3(offset.x * (-2f), 0f, 0f);
		}

		if (!facingRight) {
			transform.rotation = Quaternion.Euler(0, 180, 0);
		} else {
			transform.rotation = Quaternion.Euler(0, 0.0f, 0);
		} 
	}
	
	/// <summary>
	/// Ignored during a kick. Facing left adds the same 180 degree y turn as the body.
	/// </summary>
	public void moveLeg(float degrees) {
		if (isKicking) {
			return;
		}
		
		if (facingRight) {
			leg.rotation = Quaternion.Euler(0, 0, degrees);
		} else {
			leg.rotation = Quaternion.Euler(0, 180, degrees);
		}
	}
	
	public void kick() {
		stay();
		isKicking = true;
        fadeout = true;

        // Particles start only if the leg is below 304 degrees at the moment of the kick.
        if (leg.eulerAngles.z < 304f && particles != null) {
            particles.Play();
        }

        // The integer Random.Range excludes its upper bound, so each of the two sounds is equally
        // likely.
        soundScript.play(Random.Range(0, 2) == 0 ? "playerSwing" : "playerSwing2", 1.0f);
	}

    public void hide() {
        fadeoutLevel = 0.5f;
        fadeout = true;
    }
	
	IEnumerator loadSprites() {
		yield return new WaitForFixedUpdate();
		controllerScript cs = GameObject.FindGameObjectWithTag ("GameController").GetComponent<controllerScript> ();
		SpriteRenderer head =  transform.Find ("PlayerActivePart").Find ("PlayerHead").GetComponent<SpriteRenderer>();
		SpriteRenderer bodyUpper = transform.Find ("PlayerActivePart").Find ("PlayerBodyUpper").GetComponent<SpriteRenderer>();
		SpriteRenderer body = transform.Find ("PlayerBody").GetComponent<SpriteRenderer>();
		SpriteRenderer bat = transform.Find ("PlayerActivePart").Find ("PlayerBat").GetComponent<SpriteRenderer> ();
		
		// Empty names are replaced with the first set and written back to the shared data.
		if (cs.data.playerHead.Length == 0) {
			cs.data.playerHead = "playerHead1";
		}

		if (cs.data.playerBody.Length == 0) {
			cs.data.playerBody = "playerBody1";
		}

		if (cs.data.playerBat.Length == 0) {
			cs.data.playerBat = "playerBat1";
		}
		
		// The upper body name is derived from the body name, so "playerBody2" becomes
		// "playerBodyUpper2".
		bodyUpper.sprite = BodyParts.Part(cs.data.playerBody.Replace("Body", "BodyUpper"));
		head.sprite = BodyParts.Part(cs.data.playerHead);
        body.sprite = BodyParts.Part(cs.data.playerBody);
		bat.sprite = BodyParts.Part(cs.data.playerBat);

        // A set counts when all three sprite names contain the same digit. The "3" check runs
        // second, so it wins if both match.
        if (bat.sprite.name.Contains("2") && body.sprite.name.Contains("2") && head.sprite.name.Contains("2")) {
            particlesName = "Drop";
        }

        if (bat.sprite.name.Contains("3") && body.sprite.name.Contains("3") && head.sprite.name.Contains("3")) {
            particlesName = "Money";
        }

        if (particlesName != string.Empty && leg.Find("BatParticles" + particlesName)) {
            particles = leg.Find("BatParticles" + particlesName).GetComponent<ParticleSystem>();
        }
	}
}
