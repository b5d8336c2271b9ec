/*
 * Destroys the projectile on its first collision with anything.
 */
using UnityEngine;

public class laserProjectileScript : MonoBehaviour {

    void OnCollisionEnter2D(Collision2D coll)
    {
        Destroy(this.gameObject);
    }
}
