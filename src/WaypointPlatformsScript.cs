using UnityEngine;

/*
 * Simple "code" that moves the object along waypoints
 */
public class WaypointPlatformsScript : MonoBehaviour
{
    public float movingSpeed = 5; //how fast should the platform move?
    public Vector2[]waypoints; //a list of points the platform is going to move on

    private Vector2 currentWaypoint; //current waypoint
    private int waypointPointer; //current position in the array

    private Vector3 originPosition = Vector3.zero;

    //set the first waypoint
    void Start()
    {
        originPosition = transform.position;
        if (waypoints.Length>0)
        {
            currentWaypoint = new Vector2(waypoints[0].x + originPosition.x, waypoints[0].y + originPosition.y);
        }
    }

    //move platform towards current waypoint, until origin is reached
    void Update()
    {
        if (waypoints.Length>0)
        {
            transform.position = Vector2.MoveTowards(transform.position, currentWaypoint, movingSpeed*Time.deltaTime);
            if (transform.position.x==currentWaypoint.x && transform.position.y==currentWaypoint.y)
            {
                waypointPointer++;
                if (waypoints.Length <= waypointPointer)
                {
                    waypointPointer = 0;
                }
                currentWaypoint = new Vector2(waypoints[waypointPointer].x + originPosition.x, waypoints[waypointPointer].y + originPosition.y);
            }
        }
    }

    //plot the platforms route in the scene view
    void OnDrawGizmos()
    {
        if (!Application.isPlaying) originPosition = transform.position; //while playing, keep the origin Start set
        Gizmos.color = new Color(1, 1, 0, .3f);
        Vector2 previousWaypoint = Vector3.zero;
        if (waypoints.Length > 0)
        {
            foreach (Vector2 waypoint in waypoints)
            {
                Debug.DrawLine((Vector3)previousWaypoint + originPosition, (Vector3)waypoint + originPosition, Color.yellow);
                Gizmos.DrawSphere(new Vector3(originPosition.x + waypoint.x, originPosition.y + waypoint.y, originPosition.z), 0.7f);
                previousWaypoint = waypoint;
            }
            Debug.DrawLine((Vector3)previousWaypoint + originPosition, (Vector3)waypoints[0] + originPosition, new Color(1, 1, 0, .1f));
        }
    }
}
