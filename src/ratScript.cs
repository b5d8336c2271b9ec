/*
 * Runs a rat from the spawn hole toward the target hole in repeated trips, with a random pause
 * between them. Update moves it along +x at 6 units per second while it is out. Once its x reaches
 * the target's, Update marks it in the hole, sets the animator flag, stops the sound and schedules
 * the next trip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ratScript : MonoBehaviour
{
    GameObject rat, targetHole, spawnHole;
    soundsScript soundScript;
    bool inHole = true;

    // Start is called before the first frame update
    void Start()
    {
        rat = transform.Find("RatContainer").gameObject;
        targetHole = transform.Find("DecoRathole1").gameObject;
        spawnHole = transform.Find("DecoRathole2").gameObject;
        // soundScript is assigned after this call, which works because the coroutine yields on its
        // wait before it plays a sound.
        StartCoroutine(restartRat(3f, 8f));

        soundScript = transform.Find("RatContainer").Find("Sounds").GetComponent<soundsScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (rat.transform.position.x < targetHole.transform.position.x && !inHole) {
            rat.transform.position += new Vector3(6f, 0, 0) * Time.deltaTime;
        } else if (!inHole) {
            inHole = true;
            rat.transform.Find("DecoRat").GetComponent<Animator>().SetBool("to hole", true);
            StartCoroutine(restartRat(1f, 5f));
            soundScript.stop();
        }
    }

    IEnumerator restartRat(float waitMin, float waitMax) {
        yield return new WaitForSeconds(Random.Range(waitMin, waitMax));
        inHole = false;
        rat.transform.position = spawnHole.transform.position;
        rat.transform.Find("DecoRat").GetComponent<Animator>().SetBool("to hole", false);

        soundScript.play("squeak", 0.5f);
    }
}
