/*
 * Spins the blade each physics step and, when waypoints are set, moves it in a loop through them.
 * The waypoints are offsets from the position held at Start, and the editor gizmos draw that path.
 */
using UnityEngine;

public class sawbladeScript : MonoBehaviour
{

    public float speed = 10f; //Drehgeschwindigkeit
    public float movingSpeed = 5f; //Bewegungsgeschwindigkeit
    public Vector2[] waypoints; // Position (die auch in Bewegung sind)

    Vector3 originPosition = Vector3.zero;
    Vector2 currentWaypoint;
    int waypointPointer;

    // Start is called before the first frame update
    void Start()
    {
        originPosition = transform.position;
        if (waypoints.Length > 0) {
            // E.g. with origin (2,1) and waypoints (0,0) and (4,0), the blade heads to (2,1), then
            // to (6,1), then back again.
            currentWaypoint = (Vector3) waypoints[0] + originPosition;
        }
    }
    
    void Update() {
        //Movement Update
        if (waypoints.Length > 0) {
            transform.position = Vector2.MoveTowards(transform.position, currentWaypoint, movingSpeed * Time.deltaTime);
            // MoveTowards returns the target exactly once it is within one step, so the exact
            // comparison can succeed; assigning the Vector2 result also sets z to 0.
            if(transform.position.x == currentWaypoint.x && transform.position.y == currentWaypoint.y) {
                waypointPointer++;
                if (waypoints.Length <= waypointPointer) {
                    waypointPointer = 0;
                }
                currentWaypoint = (Vector3) waypoints[waypointPointer] + originPosition;
            }
        }
    }

    void FixedUpdate()
    {
        // Adds speed degrees per fixed step, so the spin rate follows the fixed timestep, not the
        // frame rate.
        transform.localEulerAngles += new Vector3(0, 0, speed);
    }

    void OnDrawGizmos()
    {

        if (!Application.isPlaying) originPosition = transform.position; //while playing, keep the origin Start set

        Vector2 originLocal = Vector3.zero;
        Gizmos.color = new Color(1, 1, 0, 0.3F);
        if (waypoints.Length > 0) {
            
            foreach (Vector2 waypointLocal in waypoints) {

                Debug.DrawLine((Vector3)originLocal + originPosition, (Vector3)waypointLocal + originPosition, Color.yellow);
                Gizmos.DrawSphere(new Vector3(originPosition.x + waypointLocal.x, originPosition.y + waypointLocal.y, originPosition.z), 0.7f);
                originLocal = waypointLocal;
            }            


            // Closing segment from the last waypoint back to the first, drawn fainter.
            Debug.DrawLine((Vector3)originLocal + originPosition, (Vector3)waypoints[0] + originPosition, new Color(1, 1, 0, 0.1F));
        }
    }
}
