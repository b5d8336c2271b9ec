/*
 * Moves a bullet along originalDirection at 200 units per second, facing that way, and destroys it
 * on its first collision or after three seconds.
 */
using UnityEngine;

public partial class NetworkSpaceshipBullet : MonoBehaviour
{
    public NetworkSpaceship owner = null;
    public Vector3 originalDirection;

    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, 3);
        GetComponent<Rigidbody>().velocity = originalDirection * 200f;
        transform.forward = originalDirection;
    }

    void OnCollisionEnter()
    {
        Destroy(gameObject);
    }
}
