/*
 * Each frame, this sets the scale signs of two named child containers from the quadrant of this
 * object's z rotation.
 */
using UnityEngine;

public class perspectiveScript : MonoBehaviour {

    private Transform leftright;
    private Transform topbottom;

	// Use this for initialization
	void Start () {
        leftright = transform.Find("office_container_leftright");
        topbottom = transform.Find("office_container_topbottom");
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.eulerAngles.z >= 0.0f && transform.eulerAngles.z <= 90.0f) {
            leftright.transform.localScale = new Vector3(-1, 1, 1);
            topbottom.transform.localScale = new Vector3(-1, 1, 1);
        }
        if (transform.eulerAngles.z > 90.0f && transform.eulerAngles.z <= 180.0f) {
            leftright.transform.localScale = new Vector3(-1, -1, 1);
            topbottom.transform.localScale = new Vector3(-1, -1, 1);
        }
        if (transform.eulerAngles.z > 180.0f && transform.eulerAngles.z <= 270.0f) {
            leftright.transform.localScale = new Vector3(1, -1, 1);
            topbottom.transform.localScale = new Vector3(1, -1, 1);
        }
        if (transform.eulerAngles.z > 270.0f && transform.eulerAngles.z <= 360.0f) {
            leftright.transform.localScale = new Vector3(1, 1, 1);
            topbottom.transform.localScale = new Vector3(1, 1, 1);
        }
	}
}
