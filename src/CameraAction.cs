/*
 * Holds one scripted camera move built from strings: the constructor takes an action name and a
 * duration, addParameter collects key/value pairs, execute applies them once, and Update then
 * moves the camera a step at a time toward the target. execute must run before Update, because it
 * resolves the follow target and the position, and sets damp and shake. velocity is passed by ref
 * to every SmoothDamp call, so the easing carries over from one step to the next. Numbers are
 * parsed with the invariant culture, so a dot is always the decimal separator.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public partial class CameraAction
{
	string action;
	/// <summary>
	/// Duration in seconds. HollywoodCameraScript keeps an action with time 0 current until another
	/// action is queued.
	/// </summary>
	public float time;

	GameObject camera;

	/// <summary>
	/// Keys must be unique, because addParameter uses Add, which throws on a duplicate key.
	/// </summary>
	Dictionary<string, string> parameters;

	/// <summary>
	/// SmoothDamp smoothing time, 0.2 unless a damp parameter overrides it. For follow, a value of
	/// 0 snaps the camera instead of easing.
	/// </summary>
	float damp;
	/// <summary>
	/// SmoothDamp reads and rewrites this velocity on every step. It starts at zero.
	/// </summary>
	Vector3 velocity;

	//Only for position action
	Vector3 pos;

	//Only for shake action
	float shake;
	/// <summary>
	/// Largest offset per axis that shake applies on each step while shake time remains. Defaults
	/// to 1.
	/// </summary>
	float shakeMagnitude;

	//Only mousefollow action
	Vector2 lastActiveMousePos;
	/// <summary>
	/// World point that mousefollow2 steers toward. It is refreshed only when the screen mouse
	/// position changes.
	/// </summary>
	Vector2 lastActiveMousePosInGame;

	//Only for follow action
	GameObject follow;

	public CameraAction(string _action, string _time, GameObject c)
	{
		parameters = new Dictionary<string, string>();

		damp = 0.2f;

		shakeMagnitude = 1;

		velocity = Vector3.zero;
		pos = Vector3.zero;

		action = _action;
		// A time string that is not numeric makes float.Parse throw a FormatException.
		time = float.Parse(_time, CultureInfo.InvariantCulture);

		camera = c;
	}

	public void addParameter(string _key, string _val)
	{
		parameters.Add(_key, _val);
	}

	public void execute()
	{
		//Parameter case of "action"
		switch (action)
		{
			case "follow":

				// Only the first key present is used, in this order: object name, then tag, then
				// defaultBall. If none is present, follow stays null and Update leaves the camera
				// where it is.
				if (parameters.ContainsKey("gameObject"))
				{
					follow = GameObject.Find(parameters["gameObject"]);
				}
				

				else if (parameters.ContainsKey("gameObjectTag"))
				{
					follow = GameObject.FindGameObjectWithTag(parameters["gameObjectTag"]);
				}
				
				else if (parameters.ContainsKey("defaultBall"))
				{
					// Only the presence of the defaultBall key matters; its value is never read.
					follow = GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>().activeBall;
				}

				break;

			case "position":

				// A missing x or y becomes 0, and z stays 0.
				pos.x = parameters.ContainsKey("x") ? float.Parse(parameters["x"], CultureInfo.InvariantCulture) : 0.0f;
				pos.y = parameters.ContainsKey("y") ? float.Parse(parameters["y"], CultureInfo.InvariantCulture) : 0.0f;
				break;

			default:
				break;
		}

		//General case

		//Damp
		if (parameters.ContainsKey("damp"))
		{
			damp = float.Parse(parameters["damp"], CultureInfo.InvariantCulture);
		}

		//Zoom
		if (parameters.ContainsKey("zoomAllowed"))
		{
			// bool.Parse accepts true or false in any letter case and throws on anything else.
			camera.GetComponent<HollywoodCameraScript>().zoomAllowed = bool.Parse(parameters["zoomAllowed"]);
		}

		//Camera Shake
		if (parameters.ContainsKey("shake")) {
			shake = float.Parse(parameters["shake"], CultureInfo.InvariantCulture);
		}

		//Shake Magnitude
		if (parameters.ContainsKey("shakeMagnitude"))
		{
			shakeMagnitude = float.Parse(parameters["shakeMagnitude"], CultureInfo.InvariantCulture);
		}

		//Ball Activate
		if (parameters.ContainsKey("ballActive"))
		{
			
			// The ball is deactivated when ballActive is false and also when the key is absent. An
			// action must therefore name ballActive true to keep the ball active.
			if (bool.Parse(parameters["ballActive"]))
			{
				camera.GetComponent<HollywoodCameraScript>().bs.activateBall();
			}
			else
			{
				camera.GetComponent<HollywoodCameraScript>().bs.deactivateBall(false);
			}
		}
		else
		{
			camera.GetComponent<HollywoodCameraScript>().bs.deactivateBall(false);
		}


		if (parameters.ContainsKey("orthoSize"))
		{
			camera.GetComponent<HollywoodCameraScript>().setOrthoSize(float.Parse(parameters["orthoSize"], CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// Moves the camera one step for the current action, then applies shake. posOfObject stays zero
	/// in the mouse cases, so their viewport lookups use z 0.
	/// </summary>
	public void Update(float deltatime)
	{
		Vector3 posOfObject = Vector3.zero;

		switch (action)
		{
			case "follow":

				// With damp 0 the camera jumps straight onto the target; any other value eases
				// toward it.
				if (damp == 0)
				{
					if (!follow)
						return;

					camera.transform.position = follow.transform.position;
				}
				else
				{
					if (!follow)
						return;


					posOfObject = camera.GetComponent<Camera>().WorldToScreenPoint(follow.transform.position);
					// delta is the offset from the world point at the viewport centre to the
					// target, and the destination adds that offset to the target again. For
					// example, target x 10 with centre x 4 gives delta 6 and destination 16.
					var delta = follow.transform.position - camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, posOfObject.z));
					var destination = follow.transform.position + delta;

					camera.transform.position = Vector3.SmoothDamp(camera.transform.position, destination, ref velocity, damp);
				}
				break;

			case "position":
				
				posOfObject = camera.GetComponent<Camera>().WorldToScreenPoint(pos);
				var deltaPos = pos - camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, posOfObject.z));
				var destinationPos = pos + deltaPos;
				camera.transform.position = Vector3.SmoothDamp(camera.transform.position, destinationPos, ref velocity, damp);
				break;

			case "mousefollow":
				// The cast to Vector2 drops the mouse z, so the screen point has depth 0.
				var mousePos = camera.GetComponent<Camera>().ScreenToWorldPoint((Vector2)Input.mousePosition);

				var deltaMouse = mousePos - camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, posOfObject.z));
				var destinationMouse = mousePos + deltaMouse;

				camera.transform.position = Vector3.SmoothDamp(camera.transform.position, destinationMouse, ref velocity, damp);

				break;

			//Safes last position of mouse if it is not moving anymore
			case "mousefollow2":

				// Until a mouse position has been recorded (lastActiveMousePos is still zero), the
				// target follows the live mouse on every step.
				if (lastActiveMousePos == Vector2.zero)
					lastActiveMousePosInGame = camera.GetComponent<Camera>().ScreenToWorldPoint((Vector2)Input.mousePosition);

				Vector3 mf = lastActiveMousePosInGame;

				var delta2 = mf - camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, posOfObject.z));
				var destination2 = mf + delta2;

				camera.transform.position = Vector3.SmoothDamp(camera.transform.position, destination2, ref velocity, damp);

				//Safe last position
				if (lastActiveMousePos != new Vector2(Input.mousePosition.x, Input.mousePosition.y))
				{
					// Both stored positions change only when the screen mouse moves. A still mouse
					// therefore keeps the old world target even while the camera moves under it.
					lastActiveMousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					lastActiveMousePosInGame = camera.GetComponent<Camera>().ScreenToWorldPoint((Vector2)Input.mousePosition);
				}
					
				break;

			default:
				break;
		}


		//General Update
		if (shake > 0)
		{
			// This local pos hides the position field, which stays unchanged. x and y each jitter
			// within ±shakeMagnitude, and shake counts down by deltatime; for example, shake 0.5
			// with 0.02-second steps lasts 25 steps.
			Vector3 pos = camera.transform.position;

			pos.x = Random.Range(pos.x - shakeMagnitude, pos.x + shakeMagnitude);
			pos.y = Random.Range(pos.y - shakeMagnitude, pos.y + shakeMagnitude);

			camera.transform.position = pos;

			shake -= deltatime;
		}

	}
}
