/*
 * Links this portal to a partner. When the player enters, the player is moved to the partner at a
 * matching offset, particles play at both ends, and the partner is switched off for
 * teleporterDelay seconds so it does not send the player straight back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class teleporterScript : MonoBehaviour
{
    public GameObject teleporter;
    public float teleporterDelay = 0.5f;

    Transform portalDeco;

    public bool invertExit = true;

    public bool teleporterActive = true;

    // Start is called before the first frame update
    void Start()
    {
        portalDeco = transform.Find("PortalDeco");
    }

    // Update is called once per frame
    void Update()
    {
        portalDeco.Rotate(new Vector3(0, 15, 0));
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Player" && teleporter && teleporterActive) {
            GameObject go = coll.gameObject;
            // E.g. portal at (0,0) and player at (-1,0.5) give a diff of (1,-0.5). A partner at
            // (10,0) with invertExit places the player at (9,0.5) and flips its x velocity;
            // otherwise the player lands at (11,0.5).
            Vector3 diff = transform.position - go.transform.position;

            if (teleporter.GetComponent<teleporterScript>().invertExit) {
                Vector2 vel = go.GetComponent<Rigidbody2D>().velocity;
                go.GetComponent<Rigidbody2D>().velocity = new Vector2(vel.x * -1, vel.y);
            } else {
                diff = new Vector3(diff.x * -1, diff.y, diff.z);
            }
            playParticleAt(go);
            go.gameObject.transform.position = teleporter.transform.position - diff;
            teleporter.GetComponent<teleporterScript>().playParticleAt(go);
            teleporter.GetComponent<teleporterScript>().disableTeleporter();
        }
    }

    public void disableTeleporter() {
        // Starting the coroutine only when active means a second call during the delay starts no
        // second coroutine.
        if (teleporterActive) {
            StartCoroutine(disableTP());
        }
    }

    IEnumerator disableTP() {
        teleporterActive = false;
        yield return new WaitForSeconds(teleporterDelay);
        teleporterActive = true;
    }

    public void playParticleAt(GameObject player) {
        Transform particle = transform.Find("particles");
        Vector2 velocity = player.GetComponent<Rigidbody2D>().velocity;

        particle.position = player.transform.position;
        particle.LookAt(player.transform.position + (Vector3) velocity);
        // Emission points along the player's velocity, with a start speed of a third of its
        // magnitude, e.g. 12 gives 4.
        particle.GetComponent<ParticleSystem>().startSpeed = velocity.magnitude / 3;
        particle.GetComponent<ParticleSystem>().Play();
    }
}
