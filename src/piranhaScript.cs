using UnityEngine;

public class piranhaScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag == "platform") {
            this.transform.localScale = new Vector3(0, 0, 0);
        }
    }
}
