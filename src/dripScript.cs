/*
 * Spawns one drip at a time at dripBase and lets it fall until its y reaches dripPuddle. It then
 * destroys the drip and plays one of two drip sounds. The timer counts down even while a drip
 * falls, so the next drip can spawn right after the previous one is gone.
 */
using UnityEngine;

public class dripScript : MonoBehaviour {

    public GameObject drip;
    GameObject fallingDrip;
    Transform dripBase;
    Transform dripPuddle;
    float timer = 3;
    soundsScript soundScript;

	// Use this for initialization
	void Start () {
        dripBase = transform.Find("dripBase");
        dripPuddle = transform.Find("dripPuddle");
        // The first drip comes after 1 to 5 seconds; later drips reset the timer to 2 to 5
        // seconds.
        timer = Random.Range(1f, 5f);
        soundScript = transform.Find("Sounds").GetComponent<soundsScript>();
    }
	
	// Update is called once per frame
	void Update () {
        if(timer <= 0 && fallingDrip == null)
        {
            fallingDrip = Instantiate(drip);
            fallingDrip.transform.SetParent(this.transform);
            fallingDrip.transform.position = dripBase.position;
            timer = Random.Range(2f, 5f);
        }

        if (fallingDrip)
        {
            if(fallingDrip.transform.position.y <= dripPuddle.position.y)
            {
                Destroy(fallingDrip);
                // The integer Random.Range excludes its maximum, so this yields 0 or 1, giving
                // each sound an even chance.
                soundScript.play((Random.Range(0, 2) == 0) ? "drip1" : "drip2", 1f);
            }
        }

        timer -= Time.deltaTime;
	}
}
