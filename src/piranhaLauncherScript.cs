/*
 * Launches a piranha prefab as a child on a repeating timer with an impulse, turns every launched
 * piranha each frame to face along its velocity, and destroys those that have fallen below the
 * launcher. Start sets the first countdown; Update counts down and launches when the countdown
 * runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class piranhaLauncherScript : MonoBehaviour
{
    public GameObject piranha;
    public float thrustVertical = 5.0f;
    public float thrustHorizontal = -1.2f;
    public float timer = 3f;
    public bool startOnAwake = false;
    private float timerInternal;

    private List<GameObject> piranhas = new List<GameObject>();
    private List<GameObject> deletePiranhas = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        timerInternal = timer;
        if (startOnAwake) {
            // With startOnAwake the first piranha is launched on the first Update instead of after
            // one full timer.
            timerInternal = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        foreach (GameObject p in piranhas) {
            if (p.transform.position.y < this.transform.position.y) {
                deletePiranhas.Add(p);
            }
            
            // The position terms cancel, so this is just the velocity; the sprite is then turned
            // 180 degrees from that heading.
            Vector3 direction = p.transform.position + (Vector3)p.GetComponent<Rigidbody2D>().velocity - p.transform.position;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            p.transform.rotation = Quaternion.Euler(new Vector3(0,0,angle - 180));
        }

        foreach (GameObject p in deletePiranhas) {
            piranhas.Remove(p);
            Destroy(p);
        }

        
        if (timerInternal <= 0f) {
            createPiranha();
            timerInternal = timer;
        }
        timerInternal -= Time.deltaTime;
    }

    void createPiranha() {
        // Thrusts are scaled here, so the defaults give an impulse of (-6, 50).
        Vector3 direction = new Vector3(thrustHorizontal * 5f, thrustVertical * 10f, 0);
        GameObject p = Instantiate(piranha, transform);
        p.transform.position = this.transform.position;        
        piranhas.Add(p);
        p.GetComponent<Rigidbody2D>().AddForce(direction, ForceMode2D.Impulse);


        if (thrustHorizontal >= 0) {
            p.GetComponent<SpriteRenderer>().flipY = true;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5F);
        Gizmos.DrawSphere(transform.position, 1);
    }
}
