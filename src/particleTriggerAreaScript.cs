/*
 * When anything enters this object's 2D trigger, with no check on what it was, this starts the
 * particles of each of up to five assigned objects through their particleTriggerScript.
 */
using UnityEngine;

public class particleTriggerAreaScript : MonoBehaviour {

    public GameObject particleSystem1;
    public GameObject particleSystem2;
    public GameObject particleSystem3;
    public GameObject particleSystem4;
    public GameObject particleSystem5;

    /// <summary>
    /// Slots left empty are skipped. Each assigned object must carry a particleTriggerScript, since
    /// its PlayParticles is called directly.
    /// </summary>
    void OnTriggerEnter2D() {
        if (particleSystem1) {
            particleSystem1.GetComponent<particleTriggerScript>().PlayParticles();
        }

        if (particleSystem2) {
            particleSystem2.GetComponent<particleTriggerScript>().PlayParticles();
        }

        if (particleSystem3) {
            particleSystem3.GetComponent<particleTriggerScript>().PlayParticles();
        }

        if (particleSystem4) {
            particleSystem4.GetComponent<particleTriggerScript>().PlayParticles();
        }

        if (particleSystem5) {
            particleSystem5.GetComponent<particleTriggerScript>().PlayParticles();
        }
    }

}
