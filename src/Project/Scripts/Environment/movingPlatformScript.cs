/*
 * Moves a platform back and forth along transform.right. It pushes its Rigidbody2D when it has one
 * and translates the transform otherwise. Direction changes from 1 to -1 once world x exceeds
 * pos1.x, and back once x drops below pos2.x; only the x of each bound is used. toggle pauses or
 * resumes motion, and Start calls it when startActive is false.
 */
using Project.Scripts.Common;
using Project.Scripts.Environment.LeverAndGlowStick;
using UnityEngine;

namespace Project.Scripts.Environment{
public partial class movingPlatformScript : MonoBehaviour, IToggleable {
        
    public Vector2 pos1;
    public Vector2 pos2;


    [HideInInspector]
    public Vector2 velocity;
    public float speed = 2;

    Rigidbody2D rb;
    /// <summary>
    /// 1 or -1; it multiplies the speed and selects which bound is checked.
    /// </summary>
    int direction = 1;
    Vector3 lastPos;
    Vector3 positionChange;

    bool active = true;
    public bool startActive = true;
    public bool rotateIntoDirection = false;
    
    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody2D>();
        lastPos = transform.position;

        if (!startActive)
        {
            toggle();
        }
    }

    void FixedUpdate()
    {
        if (active)
        {
            // Stores old minus new position, which is the last step's displacement with its sign
            // reversed.
            positionChange = lastPos - transform.position;
            lastPos = transform.position; 

            if (rb)     //moving platform has a rigidbody on it
            {
                // Scaling by mass makes the acceleration equal speed times direction, whatever the
                // body's mass.
                rb.AddForce(transform.right * speed * direction * rb.mass);
            }

            else        // moving platforms doesnt have a rigidbody
            {
                // Translate works in local space, so the platform moves speed units per second
                // along its own x axis.
                transform.Translate(new Vector3(speed * Time.deltaTime * direction, 0,0));
            }
            
            if (transform.position.x > pos1.x && direction == 1)
            {
                if (rotateIntoDirection)
                {
                    // Sprite flipping is tied to the reversal: flipX is false while heading in
                    // direction -1 and true while heading in direction 1.
                    GetComponent<SpriteRenderer>().flipX = false;
                }
                direction = -1;
            }
            if (transform.position.x < pos2.x && direction == -1)
            {
                direction = 1;
                if (rotateIntoDirection)
                {
                    GetComponent<SpriteRenderer>().flipX = true;
                }
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(transform.position, pos1);
        Gizmos.DrawLine(transform.position, pos2);
    }


    //enable/disable platform with lever/glowstick
    public void toggle()
    {
        active = !active;
    }
    }
}
