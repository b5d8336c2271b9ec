/*
 * Fades the screen on the controller object: fadeOutTexture is drawn over the whole screen in
 * OnGUI with an alpha that moves by fadeSpeed per second. Each scene starts with a fade in.
 */
using UnityEngine;

public class Fading : MonoBehaviour {

    public Texture2D fadeOutTexture;
    public float fadeSpeed = 0.8f; // alpha per second

    private int drawDepth = -1000; // drawn on top of the other GUI
    private float alpha = 1.0f;
    private int fadeDir = -1; // -1 fades in, 1 fades out

    // Use this for initialization
    void Start () {
        BeginFade(-1);
    }

    // Update is called once per frame
    void Update () {
        alpha = Mathf.Clamp01(alpha + fadeDir * fadeSpeed * Time.deltaTime);
    }

    void OnGUI () {
        if (!fadeOutTexture) {
            return;
        }

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }

    // Starts a fade out (1) or in (-1); returns the seconds it takes
    public float BeginFade (int direction) {
        fadeDir = direction;
        return (direction > 0 ? 1.0f - alpha : alpha) / fadeSpeed;
    }
}
