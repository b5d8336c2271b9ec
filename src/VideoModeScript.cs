/*
 * Pressing H cycles a video mode that hides the game UI. The states run OFF, ONSWING, ALWAYS,
 * CAMERAFOLLOW and back to OFF, and each press applies its state's UI and camera changes once.
 * Update keeps the ONSWING behaviour going every frame by watching whether the ball can be hit. UI
 * visibility, the ball's GUI and the cursor change together through toggleUI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VideoModeScript : MonoBehaviour {

    private GameObject controller;
    private GameObject ui;
    private ballScript ball;

    private bool _onSwingState = false;
    private bool _uiEnabled = true;

    /// <summary>
    /// COUNT marks the end for wrapping; currentState starts at OFF, so the first press enters
    /// ONSWING.
    /// </summary>
    enum state { OFF, ONSWING, ALWAYS, CAMERAFOLLOW, COUNT };
    private state currentState;

	// Use this for initialization
	void Start () {
        controller = GameObject.FindGameObjectWithTag("GameController");
        ball = GameObject.FindGameObjectWithTag("Player").GetComponent<ballScript>();
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.H))
        {
            // The UI object is fetched from the controller on the first press and then kept; if
            // none is available, the press is ignored.
            if (ui == null)
            {
                loadUI();
            }

            if (ui == false)
            {
                return;
            }

            // Incrementing past CAMERAFOLLOW reaches COUNT, which wraps back to OFF.
            currentState++;
            if (state.COUNT <= currentState)
            {
                currentState = 0;
            }

            switch (currentState)
            {
                case state.OFF:
                    toggleUI(true);
                    removeCameraFollowToMouse();
                    break;
                case state.ONSWING:
                    toggleUI(false);
                    //Restore when a new shot is made
                    _onSwingState = true;
                    break;
                case state.ALWAYS:
                    _onSwingState = false;
                    ui.transform.Find("videomodetext").gameObject.SetActive(false);
                    toggleUI(false);
                    break;
                case state.CAMERAFOLLOW:
                    toggleUI(false);
                    addCameraFollowToMouse();
                    break;
                default:
                    break;
            }
        }

        // In ONSWING the UI hides while the ball cannot be hit and returns, with the video mode
        // text, once it can. _uiEnabled makes each switch happen only once.
        if (_onSwingState)
        {
            if (!ball.hittable && _uiEnabled)
            {
                toggleUI(false);
            }
            else if (ball.hittable && !_uiEnabled)
            {
                toggleUI(true);
                ui.transform.Find("videomodetext").gameObject.SetActive(true);
            }
        }
	}

    private void loadUI()
    {
        ui = controller.GetComponent<controllerScript>().ui;
    }

    private void toggleUI(bool enabled)
    {
        _uiEnabled = enabled;
        ui.SetActive(enabled);
        GameObject.FindGameObjectWithTag("Player").GetComponent<ballScript>().toggleGUI(enabled);
        Cursor.visible = enabled;
    }

    /// <summary>
    /// Camera actions take their values as strings; this one follows the mouse and turns the ball
    /// off.
    /// </summary>
    private void addCameraFollowToMouse()
    {
        CameraAction camAction = new CameraAction("mousefollow", "999999", Camera.main.gameObject);
        camAction.addParameter("ballActive", "false");
        camAction.addParameter("damp", "3");
        camAction.addParameter("zoomAllowed", "false"); // else the camera's zoom switches the ball back on
        Camera.main.GetComponent<HollywoodCameraScript>().addCameraAction(camAction);
    }

    private void removeCameraFollowToMouse()
    {
        CameraAction camAction = new CameraAction("follow", "0", Camera.main.gameObject);
        camAction.addParameter("gameObject", "ball");
        camAction.addParameter("ballActive", "true");
        camAction.addParameter("zoomAllowed", "true");
        Camera.main.GetComponent<HollywoodCameraScript>().addCameraAction(camAction);
    }
}
