/*
 * Switches a force field on and off on timers. The first switch comes after timerFieldOn +
 * startDelay. In the last second before every switch, the field flickers. When the field is active
 * it is tagged enemy with its collider enabled; when inactive it is untagged with its collider
 * disabled.
 */
using UnityEngine;

public class forceFieldScript : MonoBehaviour {

    public float startDelay = 2;
    public float timerFieldOn = 5;
    public float timerFieldOff = 5;

    float _timer;

    bool _fieldOn;
    bool _flickerOn = true;

    GameObject field;
    GameObject fieldLight;

    float _flickerTimer;

    // Use this for initialization
    void Start()
    {
        _timer = timerFieldOn + startDelay;
        field = transform.Find("ForceFieldField").gameObject;
        fieldLight = transform.Find("Light").gameObject;

    }

    // Update is called once per frame
    void Update()
    {
        // The flicker window is the final second of each phase.
        if(_timer > 0 && _timer < 1)
        {
            flickerField();
        }

        if (_timer <= 0)
        {
            _fieldOn = !_fieldOn;
            // When _fieldOn is true, the field and its light are deactivated for timerFieldOff.
            // Otherwise they are active for timerFieldOn.
            field.SetActive(!_fieldOn);
            _timer = _fieldOn ? timerFieldOff : timerFieldOn;
            fieldLight.SetActive(!_fieldOn);

            if (field.activeSelf)
            {
                field.gameObject.tag = "enemy";
                field.GetComponent<BoxCollider2D>().enabled = true;
            }
            else
            {
                field.gameObject.tag = "Untagged";
                field.GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        _timer -= Time.deltaTime;
    }

    void flickerField()
    {
        _flickerTimer -= Time.deltaTime;
        if (_flickerTimer > 0)
            return;
        // 0.05/0.75 ≈ 0.067 seconds between toggles, about 15 per second.
        _flickerTimer = 0.05f / 0.75f;

        if (_flickerOn)
        {
            field.SetActive(_flickerOn);
            _flickerOn = false;
        }
        else
        {
            field.SetActive(_flickerOn);
            _flickerOn = true;
        }
    }

}
