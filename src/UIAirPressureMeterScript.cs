/*
 * Moves a meter handle up or down to show an air value, and flashes the meter's image red and
 * white while that value sits near either end of its range.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAirPressureMeterScript : MonoBehaviour {

	private GameObject handle;

	/// <summary>
	/// Local y range of the handle: the bottom of the meter is 30 and the top is 150.
	/// </summary>
	private float max = 150;
	private float min = 30;
	private float current;

	private bool flashing = false;

	// Use this for initialization
	void Start () {
		handle = transform.Find ("Image").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void show(float airCurrent, float airMax, float airMin){
		// Maps the air value onto the handle range; air 50 between 0 and 100 gives 0.5, so the
		// handle y becomes 90.
		float percentage = Mathf.InverseLerp (airMin, airMax, airCurrent);

		current = Mathf.Lerp (min, max, percentage);

		Vector3 v = handle.GetComponent<RectTransform> ().localPosition;
		handle.GetComponent<RectTransform>().localPosition = new Vector3(v.x,current,v.z);

		// Below 10% or above 90% starts the toggle every 0.3 seconds, unless flash has already run
		// and set flashing.
		if (percentage > 0.9f || percentage < 0.1f) {
			if (flashing == false){
				InvokeRepeating ("flash", 0f, 0.3f);
			}
		}
		// Exactly 0.1 or 0.9 matches neither test, so the current flashing state is kept.
		if (percentage < 0.9f && percentage > 0.1f && flashing == true) {
			GetComponent<Image> ().color = Color.white;
			CancelInvoke ("flash");
			flashing = false;
		}

	}

	void flash(){
		if (GetComponent<Image>().color == Color.red) {
			GetComponent<Image>().color = Color.white;
		} else {
			GetComponent<Image>().color = Color.red;
		}
		flashing = true;
	}
}
