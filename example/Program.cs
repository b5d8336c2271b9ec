// The host's part that Unity does: starts the game like Unity (build list, scene 0, frames) and delivers
// what a player would do, read as typed commands from standard input, one per line; prints what the game shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Sets the invariant culture for this thread and for new threads, so numbers in replies, such as
// Time.time and vectors, print with a dot on any machine.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// Must run before the load: it fills the build list, where index 0 is the main menu, and attaches
// the scene builder to sceneLoaded.
GameScenes.Register();
SceneManager.LoadScene(0);
Engine.Frame();
Engine.Frame();   // the scene's first frame: its scripts start
Console.WriteLine("started: scene " + SceneManager.GetActiveScene().name);

string line;
// End of input, quit and a game quit all leave the loop and reach the PlayerPrefs save.
while ((line = Console.ReadLine()) != null)
{
    // At most two parts, so the argument keeps its inner spaces, e.g. "input Field some text"; a
    // blank line gives no parts.
    string[] a = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (a.Length == 0 || a[0].StartsWith("#")) continue;
    string arg = a.Length > 1 ? a[1] : "";
    Console.WriteLine("> " + line.Trim());
    if (a[0] == "quit") break;
    // A failing command is reported and the session goes on; when the exception wraps another, the
    // inner one is shown.
    try { Console.WriteLine(Run(a[0], arg)); }
    catch (Exception e) { e = e.InnerException ?? e; Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message); }
    // Checked after every command, so any command that sets quitRequested ends the session.
    if (Application.quitRequested) { Console.WriteLine("the game quit"); break; }
}
PlayerPrefs.Save();   // as Unity does on quit

static string Run(string cmd, string arg)
{
    // Arguments for the numeric commands; a missing one throws IndexOutOfRange and a non-number
    // FormatException, both reported by the loop.
    string[] p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float F(int i) => float.Parse(p[i], CultureInfo.InvariantCulture);
    switch (cmd)
    {
        case "wait": Engine.Frames(F(0)); return "time " + Time.time.ToString("0.00");
        case "mouse":
            // The two numbers are world x and y at z 0, turned into screen coordinates through the
            // active scene's main camera.
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(F(0), F(1), 0));
            return "mouse at screen " + Input.mousePosition;
        // Each input change is followed by one frame, so the game runs a frame with it before the
        // reply.
        case "press": Input.PressMouse(int.Parse(p[0])); Engine.Frame(); return "pressed " + p[0];
        case "release": Input.ReleaseMouse(int.Parse(p[0])); Engine.Frame(); return "released " + p[0];
        case "key":
            KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), p[0], true);
            // Press and release fall on separate frames; Enum.Parse ignores case and throws for an
            // unknown key name.
            Input.PressKey(k); Engine.Frame(); Input.ReleaseKey(k); Engine.Frame();
            return "key " + k;
        case "click":
            Button b = Find(arg).GetComponent<Button>();
            // A missing Button, an inactive object or a non-interactable button gives a refusal
            // instead of an invoke.
            if (!b || !b.gameObject.activeInHierarchy || !b.interactable) return arg + " is not clickable";
            EventSystem.current?.SetSelectedGameObject(b.gameObject);
            b.onClick.Invoke();
            Engine.Frame();
            return "clicked " + arg;
        case "slider":
            // The path is everything before the last space and the value after it, so paths may
            // contain spaces; with no space Substring throws.
            int cut = arg.LastIndexOf(' ');
            Find(arg.Substring(0, cut)).GetComponent<Slider>().value = float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture);
            Engine.Frame();
            return "slider " + arg;
        case "input":
            string[] pt = arg.Split(' ', 2);
            Find(pt[0]).GetComponent<InputField>().text = pt.Length > 1 ? pt[1] : "";
            return "input " + arg;
        case "contact": return Contact(arg);
        case "text":
            Transform t = Find(arg);
            return "\"" + t.GetComponent<Text>().text + "\"" + (t.gameObject.activeInHierarchy ? "" : " (inactive)");
        case "active": return arg + (Find(arg).gameObject.activeInHierarchy ? " is active" : " is inactive");
        case "scene": return "scene " + SceneManager.GetActiveScene().name + " (build index " + SceneManager.GetActiveScene().buildIndex + ")";
        case "ball":
            GameObject ball = GameObject.FindGameObjectWithTag("Player");
            if (!ball) return "no ball";
            ballScript bs = ball.GetComponent<ballScript>();
            object air = typeof(ballScript).GetField("airCurrent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bs);
            return $"ball {bs.currentBall} position {ball.transform.position} velocity {ball.GetComponent<Rigidbody2D>().velocity} hittable {bs.hittable} air {air}";
        case "swings":
            controllerScript cs = GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>();
            if (!cs.data) return "no player data";
            string saved = string.Join(", ", cs.data.swings.OrderBy(e => e.Key).Select(e => $"level {e.Key} = {e.Value} ({cs.data.getStarsOfLevel(e.Key)} stars)"));
            return $"swings {cs.swings}" + (cs.LevelName != "" ? $" (level {cs.LevelNumber} {cs.LevelName})" : "") + $"; saved ({cs.data.currentMode}): " + (saved != "" ? saved : "none");
    }
    return "unknown command " + cmd;
}

// A UI or scene object by its path from a named object, e.g. Canvas/MenuMain/UIButtonStart.
static Transform Find(string path)
{
    // Splits at the first slash: "Canvas/MenuMain/UIButtonStart" finds Canvas with
    // GameObject.Find, which sees only active objects, then "MenuMain/UIButtonStart" with
    // Transform.Find, which also reaches inactive children such as closed menus.
    string[] p = path.Split('/', 2);
    GameObject root = GameObject.Find(p[0]) ?? throw new Exception("no object " + p[0]);
    return (p.Length > 1 ? root.transform.Find(p[1]) : root.transform) ?? throw new Exception("no object " + path);
}

// A contact the plain physics can't bring about: trigger messages for a trigger, else a collision, to both sides.
static string Contact(string name)
{
    GameObject ball = GameObject.FindGameObjectWithTag("Player"), other = GameObject.Find(name);
    if (!ball || !other) return "no " + (ball ? name : "ball");
    Collider2D bc = ball.GetComponent<Collider2D>(), oc = other.GetComponent<Collider2D>();
    // For a trigger both sides get Enter then Stay, each with the other side's collider.
    if (oc && oc.isTrigger)
    {
        foreach (string m in new[] { "OnTriggerEnter2D", "OnTriggerStay2D" })
        {
            ball.SendMessage(m, oc, SendMessageOptions.DontRequireReceiver);
            other.SendMessage(m, bc, SendMessageOptions.DontRequireReceiver);
        }
        Engine.Frame();
        return "trigger contact of ball and " + name;
    }
    Rigidbody2D brb = ball.GetComponent<Rigidbody2D>(), orb = oc ? oc.attachedRigidbody : null;
    // Each side gets a Collision2D from its own view: collider and rigidbody are the other side's,
    // otherCollider and otherRigidbody its own.
    ball.SendMessage("OnCollisionEnter2D", new Collision2D { collider = oc, otherCollider = bc, rigidbody = orb, otherRigidbody = brb, gameObject = other }, SendMessageOptions.DontRequireReceiver);
    other.SendMessage("OnCollisionEnter2D", new Collision2D { collider = bc, otherCollider = oc, rigidbody = brb, otherRigidbody = orb }, SendMessageOptions.DontRequireReceiver);
    Engine.Frame();
    return "collision of ball and " + name;
}
