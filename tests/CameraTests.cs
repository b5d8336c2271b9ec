/*
 * Tests the two camera scripts on the example level. Lv builds the scene without running it
 * further, so a test can give HollywoodCameraScript an xmlActions asset made from Act strings
 * before the next frame. Go then runs that frame and returns the controller, and Next does the
 * same for the scene that replaces the old one after a reload. The tests watch the camera's
 * position and orthographic size, and they read ballScript's private isActivated flag to see when
 * control passes to the ball.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

static class Lv
{
    // The example's level, built but not started; xml becomes the camera's xmlActions.
    public static void Scene(string name = "OfficeLevel1", string xml = null)
    {
        GameTest.LoadScene(name);
        Xml(xml);
    }
    static void Xml(string xml)
    {
        // Wraps the fragments in a CameraActions root; null keeps the camera's own asset.
        if (xml != null) Camera.main.GetComponent<HollywoodCameraScript>().xmlActions = new TextAsset("<CameraActions>" + xml + "</CameraActions>");
    }
    public static controllerScript Go() { Engine.Frame(); return Object.FindObjectOfType<controllerScript>(); }
    public static controllerScript Load(string xml = null, string name = "OfficeLevel1") { Scene(name, xml); return Go(); }
    /// <summary>
    /// kv holds key, value pairs in turn: Act("position", 1, "x", "60") gives one Parameter with
    /// key x and value 60. The time is formatted in the current culture, which GameTest sets to
    /// de-DE, so only whole times are written without a comma.
    /// </summary>
    public static string Act(string action, float time, params string[] kv)
    {
        string s = $"<CameraAction action=\"{action}\" time=\"{time}\">";
        for (int i = 0; i < kv.Length; i += 2) s += $"<Parameter key=\"{kv[i]}\">{kv[i + 1]}</Parameter>";
        return s + "</CameraAction>";
    }
    /// <summary>
    /// Reads the field by reflection; if no such field exists, GetField returns null and the call
    /// throws.
    /// </summary>
    public static bool Active(ballScript b) => (bool)typeof(ballScript).GetField("isActivated", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b);
    public static void Key(KeyCode k) { Input.PressKey(k); Input.ReleaseKey(k); Engine.Frame(); }
    // Runs frames until the scene changes; xml goes to the new camera.
    public static controllerScript Next(string xml = null)
    {
        // The condition uses UnityEngine.Object's bool conversion, which turns false once the
        // reload destroys the old controller; the loop has no frame limit.
        for (controllerScript old = Object.FindObjectOfType<controllerScript>(); old;) Engine.Frame();
        Xml(xml);
        return Go();
    }
    public static string Txt(controllerScript cs, string path) => cs.ui.transform.Find(path).GetComponent<Text>().text;
    public static bool On(controllerScript cs, string path) => cs.ui.transform.Find(path).gameObject.activeSelf;
    public static void Click(controllerScript cs, string path) => cs.ui.transform.Find(path).GetComponent<Button>().onClick.Invoke();
    // A gentle kick up and to the right; the ball lands and rests again within 3 s.
    public static void Kick(controllerScript cs)
    {
        // Puts the mouse 10 px left of and 40 px below the ball on screen, then releases the left
        // button.
        Input.mousePosition = Camera.main.WorldToScreenPoint(cs.activeBall.transform.position) + new Vector3(-10, -40);
        Input.ReleaseMouse(0); Engine.Frame();
    }
    // The ball rests in the hole after the given swings.
    public static void Hole(controllerScript cs, int swings)
    {
        cs.swings = swings;
        cs.activeBall.transform.position = GameObject.Find("Hole").transform.position;
        Engine.Frames(0.1f);
    }
    public static Vector3 Cam => Camera.main.transform.position;
}

public class CameraTests : GameTest
{
    [Fact]
    public void HollywoodCameraRunsItsActionsInOrderThenFollowsTheBall()
    {
        // The hole is at x = 20, so the first action parks the camera at (20, 0.5, -25). The
        // second moves it to (60, 30) with size 20 and the ball inactive, and the third returns it
        // to the hole with a 0.3 s shake.
        controllerScript cs = Lv.Load(Lv.Act("follow", 1, "gameObject", "Hole", "damp", "0", "ballActive", "true")
            + Lv.Act("position", 1, "x", "60", "y", "30", "ballActive", "false", "orthoSize", "20")
            + Lv.Act("follow", 1, "gameObjectTag", "hole", "damp", "0", "shake", "0.3", "shakeMagnitude", "2"));
        ballScript bs = cs.bs;
        Run(0.9f);
        Assert.Equal(new Vector3(20, 0.5f, -25), Lv.Cam);
        Run(1);
        Assert.Equal(60, Lv.Cam.x, 0);
        Assert.Equal(30, Lv.Cam.y, 0);
        Assert.Equal(20, Camera.main.orthographicSize);
        Assert.False(Lv.Active(bs));
        Run(0.2f);
        Assert.NotEqual(new Vector3(20, 0.5f, -25), Lv.Cam);
        Assert.InRange(Lv.Cam.x, 18, 22);
        Run(0.4f);
        // Once the shake ends the camera rests exactly on the hole; after all actions it follows
        // the ball and reactivates it.
        Assert.Equal(new Vector3(20, 0.5f, -25), Lv.Cam);
        Run(1.5f);
        Assert.Equal(bs.transform.position.x, Lv.Cam.x, 0);
        Assert.True(Lv.Active(bs));
        Assert.Empty(Errors());
    }

    [Fact]
    public void HollywoodCameraStaysInBoundsAndZoomsWithZOnlyWhenAllowedAndHittable()
    {
        controllerScript cs = Lv.Load(Lv.Act("position", 1, "x", "500", "y", "500"));
        Run(0.9f);
        // Asked for (500, 500), the camera is clamped. Size 25 on a 1920 by 1080 screen gives a
        // half-width of 25 · 1920 / 1080 ≈ 44.44, so x stops at 100 − 44.44 ≈ 55.56 and y at 70 −
        // 25 = 45.
        Assert.Equal(100 - 25 * 1920 / 1080f, Lv.Cam.x, 2);
        Assert.Equal(70 - 25, Lv.Cam.y, 2);
        Run(1);
        Lv.Kick(cs);
        // Z pressed right after a kick is ignored, and the size is still 25 after 3 s. Once the
        // ball rests, Z zooms out to 40..46 and deactivates the ball, and the next Z zooms back
        // and reactivates it.
        Lv.Key(KeyCode.Z);
        Run(3);
        Assert.Equal(25, Camera.main.orthographicSize);
        Lv.Key(KeyCode.Z);
        Run(0.5f);
        Assert.False(Lv.Active(cs.bs));
        Run(1);
        Assert.InRange(Camera.main.orthographicSize, 40, 46);
        Lv.Key(KeyCode.Z);
        Run(1.5f);
        Assert.InRange(Camera.main.orthographicSize, 24, 26.5f);
        Assert.True(Lv.Active(cs.bs));
        // The first O makes Z do nothing; a second O lets Z zoom again.
        Lv.Key(KeyCode.O);
        Lv.Key(KeyCode.Z);
        Run(1);
        Assert.InRange(Camera.main.orthographicSize, 24, 26.5f);
        Lv.Key(KeyCode.O);
        Lv.Key(KeyCode.Z);
        Run(1);
        Assert.InRange(Camera.main.orthographicSize, 40, 46);
        Assert.Empty(Errors());
    }

    [Fact]
    public void HollywoodCameraOnAReloadedLevelDropsTheIntroForTheBall()
    {
        string intro = Lv.Act("position", 3, "x", "40", "y", "30");
        Lv.Load(intro);
        Run(1);
        Assert.Equal(40, Lv.Cam.x, 0);
        // R reloads the level. The new camera gets the same 3 s intro, yet it follows the ball
        // within 1 s.
        Lv.Key(KeyCode.R);
        controllerScript cs = Lv.Next(intro);
        Run(1);
        Assert.Equal(cs.activeBall.transform.position.x, Lv.Cam.x, 0);
        Assert.Empty(Errors());
    }

    [Fact]
    public void CameraScriptOpensAtItsObjectThenFollowsTheBallInsideTheBounds()
    {
        Lv.Scene();
        GameObject cam = Camera.main.gameObject;
        // cameraScript replaces the Hollywood camera before the first frame. It opens on the hole
        // at x = 20 with the ball inactive, pans to the ball at -20 and activates it, and stops at
        // x = -56 when the ball is at -90.
        Object.DestroyImmediate(cam.GetComponent<HollywoodCameraScript>());
        cameraScript c = cam.AddComponent<cameraScript>();
        c.ball = GameObject.FindGameObjectWithTag("Player");
        c.openingObject = GameObject.Find("Hole");
        Engine.Frame();
        Assert.Equal(20, Lv.Cam.x, 0);
        Assert.False(Lv.Active(c.ball.GetComponent<ballScript>()));
        Run(1);
        Assert.InRange(Lv.Cam.x, 0, 19);
        Run(3);
        Assert.Equal(-20, Lv.Cam.x, 0);
        Assert.True(Lv.Active(c.ball.GetComponent<ballScript>()));
        c.ball.transform.position = new Vector3(-90, 0.5f, 0);
        Run(2);
        Assert.Equal(-100 + 44, Lv.Cam.x, 2);
        // toggleZoom zooms out past 40 with the ball inactive, and back under 21 with it active.
        c.toggleZoom(); Run(2);
        Assert.True(Camera.main.orthographicSize > 40 && !Lv.Active(c.ball.GetComponent<ballScript>()));
        c.toggleZoom(); Run(2);
        Assert.True(Camera.main.orthographicSize < 21 && Lv.Active(c.ball.GetComponent<ballScript>()));
        Assert.Empty(Errors());
    }
}
