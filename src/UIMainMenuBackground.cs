/*
 * Scrolls the main-menu backdrop left at one unit per second to make an endless loop. Four
 * background layers and four towers each move along their local x-axis every frame. Each jumps
 * back to the right once its world x passes a limit: backgrounds wrap from below -67 to 67, and
 * towers from below -20 to 20.
 */
using UnityEngine;

public class UIMainMenuBackground : MonoBehaviour
{

    /// <summary>
    /// Found by name in Start; Update uses all eight, and Transform.Find returns null for a missing
    /// child.
    /// </summary>
    Transform background1;
    Transform background2;
    Transform background1Front;
    Transform background2Front;
    Transform tower1,tower2,tower3,tower4;

    // Use this for initialization
    void Start()
    {
        background1 = transform.Find("background1");
        background2 = transform.Find("background2");
        background1Front = transform.Find("background1Front");
        background2Front = transform.Find("background2Front");

        tower1 = transform.Find("Tower1");
        tower2 = transform.Find("Tower2");
        tower3 = transform.Find("Tower3");
        tower4 = transform.Find("Tower4");
    }

    // Update is called once per frame
    void Update()
    {
        // Translate moves in local space by default, while the wrap checks below compare world
        // positions.
        background1.Translate(new Vector3(-1 * Time.deltaTime, 0, 0));
        background1Front.Translate(new Vector3(-1 * Time.deltaTime, 0, 0));
        background2.Translate(new Vector3(-1 * Time.deltaTime, 0, 0));
        background2Front.Translate(new Vector3(-1 * Time.deltaTime, 0, 0));

        tower1.Translate(new Vector3(-1 * Time.deltaTime, 0, 0));
        tower2.Translate(new Vector3(-1 * Time.deltaTime, 0, 0));
        tower3.Translate(new Vector3(-1 * Time.deltaTime, 0, 0));
        tower4.Translate(new Vector3(-1 * Time.deltaTime, 0, 0));

        // Wrapping sets x to exactly 67 and drops any overshoot, so a layer at -67.02 restarts at
        // 67 and the layers can drift slightly apart over many loops.
        if (background1.position.x < -67)
        {
            background1.position = new Vector3(67, background1.position.y, background1.position.z);
        }
        if (background2.position.x < -67)
        {
            background2.position = new Vector3(67, background2.position.y, background2.position.z);
        }
        if (background1Front.position.x < -67)
        {
            background1Front.position = new Vector3(67, background1Front.position.y, background1Front.position.z);
        }
        if (background2Front.position.x < -67)
        {
            background2Front.position = new Vector3(67, background2Front.position.y, background2Front.position.z);
        }

        // Towers loop over a 40-unit span, so when local and world axes match, each returns about
        // every 40 seconds, compared with 134 seconds for the backgrounds.
        if (tower1.position.x < -20)
        {
            tower1.position = new Vector3(20, tower1.position.y, tower1.position.z);
        }
        if (tower2.position.x < -20)
        {
            tower2.position = new Vector3(20, tower2.position.y, tower2.position.z);
        }
        if (tower3.position.x < -20)
        {
            tower3.position = new Vector3(20, tower3.position.y, tower3.position.z);
        }
        if (tower4.position.x < -20)
        {
            tower4.position = new Vector3(20, tower4.position.y, tower4.position.z);
        }
    }
}
