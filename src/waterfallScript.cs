/*
 * Switches both waterfall particle systems on for timerOn seconds and off for timerOff seconds in
 * turn, beginning with a timerOn countdown.
 */
using UnityEngine;

public class waterfallScript : MonoBehaviour
{
    public float timerOn = 3f;
    public float timerOff = 3f;
    float _timer = 0;

    ParticleSystem wf, wf2;

    // Start is called before the first frame update
    void Start()
    {
        _timer = timerOn;
        wf = transform.Find("particles").GetComponent<ParticleSystem>();
        wf2 = transform.Find("particles2").GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_timer <= 0) {
            // The first system's state decides which way both systems are switched.
            if (wf.isPlaying) {
                wf.Stop();
                wf2.Stop();
                _timer = timerOff;
            } else {
                wf.Play();
                wf2.Play();
                _timer = timerOn;
            }
        }
        _timer -= Time.deltaTime;
    }
}
