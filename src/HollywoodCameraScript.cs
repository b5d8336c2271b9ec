/*
 * Drives the camera from a queue of CameraAction objects. Start loads actions from an XML asset
 * and appends a default follow action, then FixedUpdate dequeues and runs them one at a time and
 * clamps the view inside the BoundsSprite renderer's rectangle. An action with time 0 stays
 * current until addCameraAction or addDefaultAction clears it. A timed action is cleared by a
 * coroutine after its seconds. Update handles a Z-key zoom between orthoSize and zoomSize,
 * toggling the ball around it, and bs is exposed so CameraAction can do the same.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

public class HollywoodCameraScript : MonoBehaviour
{
	CameraAction currentAction;

	public TextAsset xmlActions;
	public GameObject ball;

	[HideInInspector]
	public ballScript bs;
	controllerScript cs;

	bool zoomOut;
	bool zoomInProgress;
	[HideInInspector]
	public bool zoomAllowed;

	SpriteRenderer boundsSprite;
	/// <summary>
	/// World edges of the bounds sprite, computed once in Start.
	/// </summary>
	float boundsRight, boundsLeft, boundsTop, boundsBottom;
	/// <summary>
	/// Edges of the current camera view, recomputed on every FixedUpdate.
	/// </summary>
	float cboundsRight, cboundsLeft, cboundsTop, cboundsBottom;

	/// <summary>
	/// orthoSize is the normal view size and zoomSize the zoomed-out size, which setOrthoSize keeps
	/// 25 larger. zoomWanted is the target size, and zoomCurrent eases toward it.
	/// </summary>
	float orthoSize = 25.0f;
	float zoomSize = 45.0f;
	float zoomWanted = 25.0f;
	float zoomCurrent = 25.0f;

	Queue<CameraAction> actions = new Queue<CameraAction>();
	/// <summary>
	/// Stays true until Update sees an empty queue. While it is true, reaching the last level swaps
	/// in the default action once.
	/// </summary>
	bool startSceneMovement = true;

	void Start()
	{
		cs = GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>();
		loadCameraActions();
		initializeBounds();

		// When no ball is assigned, the object tagged Player is used, and the camera starts on
		// that ball's position.
		if (ball == null)
			ball = GameObject.FindGameObjectWithTag("Player");

		bs = ball.GetComponent<ballScript>();
		
		transform.position = ball.transform.position;
	}

	void initializeBounds()
	{
		boundsSprite = GameObject.Find("BoundsSprite").GetComponent<SpriteRenderer>();

		// Each edge is the centre plus or minus the extents of the renderer's world bounds. For
		// example, centre x 0 with extents x 50 gives left -50 and right 50.
		boundsRight = boundsSprite.bounds.extents.x + boundsSprite.bounds.center.x;
		boundsLeft = -boundsSprite.bounds.extents.x + boundsSprite.bounds.center.x;
		boundsTop = boundsSprite.bounds.extents.y + boundsSprite.bounds.center.y;
		boundsBottom = -boundsSprite.bounds.extents.y + boundsSprite.bounds.center.y;
	}

	//Load specified camera actions from xml file
	void loadCameraActions()
	{
		XDocument xmlDoc = null;

		if (xmlActions != null)
		{
			xmlDoc = XDocument.Parse(xmlActions.text);
		}

		if (xmlDoc != null)
		{
			// Only CameraAction elements directly under a CameraActions element are read. Each
			// needs action and time attributes, and a missing attribute makes .Value throw. Each
			// Parameter child's key attribute and text become one parameter.
			var cActions = from cAction in xmlDoc.Descendants("CameraActions").Elements("CameraAction")
						  select cAction;

			//Iterate trough all Camera Actions
			foreach (var cAction in cActions)
			{
				CameraAction c = new CameraAction(cAction.Attribute("action").Value, cAction.Attribute("time").Value, gameObject);

				//Iterate through all parameters of the camera action
				foreach (var param in cAction.Elements("Parameter"))
				{
					c.addParameter(param.Attribute("key").Value, param.Value);
				}

				actions.Enqueue(c);
			}
		}

		//Last action loosens the camera and returns to default
		actions.Enqueue(defaultAction());
	}

	/// <summary>
	/// Clearing currentAction makes the next FixedUpdate dequeue. Any actions still waiting in the
	/// queue run before this one.
	/// </summary>
	public void addDefaultAction()
	{
		currentAction = null;
		actions.Enqueue(defaultAction());
	}

	public void addCameraAction(CameraAction cDef)
	{
		currentAction = null;
		actions.Enqueue(cDef);
	}

	CameraAction defaultAction()
	{
		// A follow action with time 0 on the controller's active ball. It keeps the ball active
		// and allows zoom until something replaces it.
		CameraAction defaultAction = new CameraAction("follow", "0", gameObject);
		defaultAction.addParameter("defaultBall", "true");
		defaultAction.addParameter("ballActive", "true");
		defaultAction.addParameter("zoomAllowed", "true");

		return defaultAction;
	}

	void Update()
	{
		if (actions.Count == 0)
			startSceneMovement = false;
		
		// Zoom input and easing run only while zoom is allowed and the ball is hittable.
		if (zoomAllowed && bs.hittable)
		{
			if (Input.GetKeyDown(KeyCode.Z))
			{
				toggleZoom();
			}

			updateZoom();
		}
			
	}

	void FixedUpdate()
	{
		if (currentAction == null)
		{
			// A step that dequeues a new action does not also update it, so movement starts on the
			// following step.
			getNextAction();
		}
		else
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
			currentAction.Update(Time.deltaTime);
		}

		//Position z must always be -25
		Vector3 nPos = transform.position;
		nPos.z = -25;
		
		//Camera Bounds for bounds check
		Vector3 camPos = GetComponent<Camera>().transform.position;
		float camSize = GetComponent<Camera>().orthographicSize;
		// The half-width comes from the half-height times the aspect ratio. For example, size 25
		// on a 1920×1080 screen gives about 44.4.
		float camSizeX = camSize * Screen.width / Screen.height;
		cboundsRight = camSizeX + camPos.x;
		cboundsLeft = -camSizeX + camPos.x;
		cboundsTop = camSize + camPos.y;
		cboundsBottom = -camSize + camPos.y;

		//Zoom out if bounds are granted
		if(zoomOut && cboundsTop > boundsTop && cboundsBottom < boundsBottom)
		{
			// While zoomed out, a view that overflows both opposite edges shrinks by 1 per step,
			// and the shrunk size becomes the wanted size.
			Camera.main.orthographicSize = Camera.main.orthographicSize - 1.0f;
			zoomWanted = Camera.main.orthographicSize;
		}

		if (zoomOut && cboundsRight > boundsRight && cboundsLeft < boundsLeft)
		{
			Camera.main.orthographicSize = Camera.main.orthographicSize - 1.0f;
			zoomWanted = Camera.main.orthographicSize;
		}

		//Border Detection
		if (cboundsRight > boundsRight)
		{
			// Each overflowing edge is pushed back onto its bound. When the view is larger than
			// the bounds, the left and bottom checks run last and decide the final position.
			nPos.x = boundsRight - camSizeX;
		}

		if (cboundsLeft < boundsLeft)
		{
			nPos.x = boundsLeft + camSizeX;
		}

		if (cboundsTop > boundsTop)
		{
			nPos.y = boundsTop - camSize;
		}

		if (cboundsBottom < boundsBottom)
		{
			nPos.y = boundsBottom + camSize;
		}

		transform.position = nPos;

		// Runs only while the start queue is active, the controller data exists and the current
		// level equals the last level. The current action is dropped, a default action is appended
		// to the queue, and the flag is cleared so this happens once.
		if (cs.data && startSceneMovement && cs.data.currentLevel == cs.data.lastLevel) {
			currentAction = null;
			addDefaultAction();
			startSceneMovement = false;
		}
	}

	void getNextAction()
	{
		if (actions.Count > 0)
		{
			currentAction = actions.Dequeue();

			// A time-0 action executes at once and stays current. A timed action goes through the
			// coroutine.
			if (currentAction.time == 0)
			{
				currentAction.execute();
			}
			else
			{
				StartCoroutine(executeCameraAction());
			}
		}
	}

	/// <summary>
	/// Executes the action, keeps it current for its time in seconds, then clears it so the next
	/// action is dequeued.
	/// </summary>
	IEnumerator executeCameraAction()
	{
		currentAction.execute();
		yield return new WaitForSeconds(currentAction.time);
		currentAction = null;
	}

	public void toggleZoom()
	{

		if (!zoomOut)
		{
			zoomWanted = zoomSize;
		}
		else
		{
			zoomWanted = orthoSize;
		}

		zoomOut = !zoomOut;
	}

	/// <summary>
	/// zoomCurrent moves 20 units per second toward zoomWanted, and orthographicSize is lerped
	/// toward it. The ball is deactivated while the zoom moves. Once idle, the ball is activated if
	/// zoomCurrent rounds to at most orthoSize + 1; for example, with orthoSize 25, a value of 25.4
	/// rounds to 25.
	/// </summary>
	void updateZoom()
	{
		//Up zu small, at least little
		if (zoomOut && zoomCurrent < zoomWanted)
		{
			zoomCurrent += Time.deltaTime * 20.0f;
			Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, zoomCurrent, Time.deltaTime * 20.0f);
			zoomInProgress = true;

			bs.deactivateBall(false);
		}

		//Down zu big at least little
		else if (!zoomOut && zoomCurrent > zoomWanted)
		{
			zoomCurrent -= Time.deltaTime * 20.0f;
			Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, zoomCurrent, Time.deltaTime * 20.0f);
			zoomInProgress = true;

			bs.deactivateBall(false);
		}
		else
		{
			zoomInProgress = false;
		}

		if (!zoomInProgress && Mathf.RoundToInt(zoomCurrent) <= orthoSize + 1)
		{
			//Call Ball Actions
			bs.activateBall();
		}
	}

	public void setOrthoSize(float size)
	{
		orthoSize = size;
		// The zoomed-out size is always 25 above the new normal size.
		zoomSize = orthoSize + 25.0f;
		Camera.main.orthographicSize = orthoSize;
	}
}
