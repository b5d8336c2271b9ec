using UnityEngine;

public class officeFloorNumberScript : MonoBehaviour
{
    public int floorOffset = 0;
    // Start is called before the first frame update
    void Start()
    {
        int number = GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>().LevelNumber;
        
        GetComponentInChildren<TextMesh>().text = (number + floorOffset) + string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
