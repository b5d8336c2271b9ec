using UnityEngine;

public class UILevelButtonScript : MonoBehaviour {
    public string levelName = "";
    public Sprite starsBackground;
    public Sprite lockedBackground;
    public int levelNumber;
    public int starsNeeded;

	 // Use this for initialization
	void Start () {
		
	}
	
	 // Update is called once per frame
	void Update () {
		
	}
	
}
