/*
 * Kicks a plank with upward forces applied off-centre during its first physics steps, which sets
 * the seesaw tilting.
 */
using UnityEngine;

public class seesawScript : MonoBehaviour
{
    public bool startDirectionLeft = false;
    public bool startDirectionRight = false;
    private int started = 0;

    void FixedUpdate() {
        // Both flags share the counter, so one set flag pushes for ten steps and two set flags
        // push for five steps each.
        if (started < 10 && startDirectionLeft) {
            transform.Find("cs_2d_plank1").GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(0, 300f), transform.position + new Vector3(5, -5, 0));
            started += 1;
        }
        if (started < 10 && startDirectionRight) {
            transform.Find("cs_2d_plank1").GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(0, 300f), transform.position + new Vector3(-5, -5, 0));
            started += 1;
        }
    }
}
