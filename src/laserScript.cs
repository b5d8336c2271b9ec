/*
 * Turret that aims its child laser at the Player-tagged object every frame. After an initial
 * 0.5-second delay, it fires a laserbeam copy from laserProjectileStart every 3 seconds. Each
 * projectile takes the laser's rotation and an impulse of 35 toward the ball.
 */
using UnityEngine;

public class laserScript : MonoBehaviour {

    GameObject ball;
    GameObject laser;
    GameObject laserProjectileStart;
    public GameObject laserbeam;
    LineRenderer lr;

    void Start () {
        ball = GameObject.FindGameObjectWithTag("Player");
        laser = transform.Find("laser").gameObject;
        laserProjectileStart = transform.Find("laser").Find("laserProjectileStart").gameObject;
        lr = laser.GetComponent<LineRenderer>();
        // Invoked by method name, so renaming shoot would silently stop the firing.
        InvokeRepeating("shoot", 0.5f, 3);
    }
	
	// Update is called once per frame
	void Update () {
        
        Vector3 toBall = ball.transform.position - laser.transform.position;
        // The +90 turns the laser's local -y toward the ball. For example, with the ball directly
        // to the right, Atan2 gives 0, so the rotation is 90 degrees, which maps local down onto
        // world right.
        laser.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(toBall.y, toBall.x) * Mathf.Rad2Deg + 90);
    }

    void showLoadingLine()
    {
        lr.SetPosition(0, laser.transform.position);
        // Draws a fixed 4-unit line straight down in world space, independent of the laser's
        // rotation.
        lr.SetPosition(1, laser.transform.position + new Vector3(0, -4, 0));
    }

    void shoot()
    {
        GameObject laserbeamClone = Instantiate(laserbeam);
        laserbeamClone.name = "laserProjectile";
        laserbeamClone.transform.position = laserProjectileStart.transform.position;
        laserbeamClone.transform.rotation = laser.transform.rotation;

        // Direction is measured from the laser pivot, not the muzzle, then normalized so only the
        // 35 sets the strength.
        Vector2 force = (ball.transform.position - laser.transform.position).normalized;
        laserbeamClone.GetComponent<Rigidbody2D>().AddForce(force * 35, ForceMode2D.Impulse);
    }
}
