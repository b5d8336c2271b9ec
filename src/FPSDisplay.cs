/*
 * Smooths the frame time with a moving average in Update and draws it in OnGUI as milliseconds and
 * frames per second in the top-left corner of the screen.
 */
using UnityEngine;
using System.Collections;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    int showFPSLog = 0;

    void Update()
    {
        // Each frame moves the average 10% toward the latest delta; for example, 0.02 with a new
        // 0.03 gives 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // Font size and label height are 2% of the screen height in integer maths; for example,
        // 1080 gives 21.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }

    public void currentFPS() // Log player current FPS
    {

        // Runs the end-of-frame FPSLog step 10 times in a row, one per frame.
        showFPSLog = 10;
        StartCoroutine(FPSLog());
    }

    void showFPS()
    {
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        Debug.Log(text);
    }

    IEnumerator FPSLog()
    {
        yield return new WaitForEndOfFrame();
        showFPS();
        showFPSLog -= 1;
        if (showFPSLog > 0)
            StartCoroutine(FPSLog());
    }
}
