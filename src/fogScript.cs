using UnityEngine;

public class fogScript : MonoBehaviour {

    float _speed;

	// Use this for initialization
	void Start () {
        _speed = Random.Range(0.8f, 4);
	}
	
	// Update is called once per frame
	void Update () {

        transform.Translate(new Vector3(Time.deltaTime * -_speed, 0, 0));

	}
}
