/*
 * Counts down each frame. Whenever the timer runs out, it toggles every listed entity that has an
 * electromagnet component and restarts the countdown from toggleTimer.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnitityToggleScript : MonoBehaviour {

    public float toggleTimer; // if timer expires, toggle all entities

    /// <summary>
    /// Starts at 0, so the first toggle happens on the first frame with entities.
    /// </summary>
    private float _timer;

    public GameObject[] entities;

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {

        if(entities.Length > 0)
        {
            _timer -= Time.deltaTime;

            if(_timer <= 0f)
            {
                toggleEntities();
            }
        }
		
	}

    private void toggleEntities()
    {
        foreach(GameObject ent in entities)
        {
            if(ent.GetComponent<electromagnetScript>() != null)
            {
                ent.GetComponent<electromagnetScript>().toggle();
            }
        }

        // A toggleTimer of 0 or less makes the entities toggle every frame.
        _timer = this.toggleTimer;
    }
}
