// Stand-in for Unity's player loop and its static services (UnityEngine): the frame driver Engine
// (stand-in only: a host or test runs frames with Engine.Frame), Time, Input, Screen, Cursor,
// Application, Debug, coroutines and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static int pendingScene = -1;
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The build settings' scene names; the index is the build index.</summary>
        public static List<string> scenes = new List<string>();

        internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

        internal static IEnumerable<GameObject> Live() => objects.ToList().Where(g => !g.destroyed && g.Live);

        /// <summary>A GameObject that is an asset (a prefab): it and its children run no script and are not in the scene.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        /// <summary>Runs frames until the given time has passed.</summary>
        public static void Frames(float seconds, float step = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += step) Frame(step);
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float seconds = 0.02f)
        {
            Time.frameCount++;
            // Time.timeScale is ignored: time, deltaTime and WaitForSeconds advance by the full
            // frame length, whereas Unity scales them by it and stops FixedUpdate at zero.
            Time.time += seconds;
            Time.deltaTime = seconds;
            for (var fresh = Scripts().Where(b => !b.started).ToList(); fresh.Count > 0; fresh = Scripts().Where(b => !b.started).ToList())
                foreach (Behaviour b in fresh) { b.started = true; Call(b, "Start", null, false); }  // also those made by a Start
            // A long frame runs as many fixed steps as fit, with no cap like Unity's
            // Time.maximumDeltaTime.
            for (fixedAccumulator += seconds; fixedAccumulator >= Time.fixedDeltaTime - 1e-5f; fixedAccumulator -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (Behaviour b in Scripts().Where(b => b.started)) Call(b, "FixedUpdate", null, false);
                Physics2D.Simulate(Time.fixedDeltaTime);
                Resume(c => c.wait is WaitForFixedUpdate);
                Time.deltaTime = seconds;
            }
            foreach (Behaviour b in Scripts().Where(b => b.started)) Call(b, "Update", null, false);
            Resume(c => c.frame < Time.frameCount && (c.wait == null || c.wait is WaitForSeconds w && Time.time >= c.due - 1e-5f
                || c.wait is Coroutine n && n.done));
            foreach (Invocation i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.due - 1e-5f || !i.owner.gameObject.Live) continue;
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                Call(i.owner, i.method, null, false);
            }
            foreach (Behaviour b in Scripts().Where(b => b.started)) Call(b, "LateUpdate", null, false);
            // OnGUI runs once per frame here, whereas Unity calls it once per GUI event, several
            // times in a frame.
            foreach (Behaviour b in Scripts().Where(b => b.started)) Call(b, "OnGUI", null, false);
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (var d in destroyQueue.Where(d => d.due <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(d);
                Object.DestroyImmediate(d.obj);
            }
            if (pendingScene >= 0) LoadScene();
            Input.EndFrame();
        }

        /// <summary>Destroys everything and starts time, input and the scene list again.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) g.DestroyNow();
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); scenes.Clear();
            pendingScene = -1; fixedAccumulator = 0;
            Time.time = 0; Time.frameCount = 0; Time.deltaTime = 0;
            Input.Clear();
            GUI.labels.Clear(); Gizmos.calls.Clear(); Debug.logs.Clear();
            SceneManager.active = -1;
            SceneManager.sceneLoaded = null;
        }

        static List<Behaviour> Scripts() =>
            Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awake).Cast<Behaviour>().ToList();

        static void LoadScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in objects.ToList())
                if (!g.destroyed && !g.transform.root.gameObject.keep)
                {
                    if (g.IsAsset) objects.Remove(g);
                    else if (g.transform.parent == null) g.DestroyNow();
                }
            // The new scene starts empty: only trees marked by DontDestroyOnLoad survive, and
            // nothing is loaded in place of the rest.
            SceneManager.active = index;
            SceneManager.sceneLoaded?.Invoke(SceneManager.GetActiveScene(), LoadSceneMode.Single);
        }

        // Calls a Unity message (public or private, with no or one parameter) on a script.
        internal static bool Call(Behaviour b, string name, object arg, bool withArg)
        {
            if (b.destroyed) return false;
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                        .OrderByDescending(x => x.GetParameters().Length == 1 && arg != null && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                        .FirstOrDefault();
                methods[(type, name)] = m;
            }
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(object owner) =>
            coroutines.RemoveAll(c => ReferenceEquals(c.owner, owner) || owner is GameObject g && c.owner.gameObject == g);

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
                if (coroutines.Contains(c) && ready(c)) Step(c);
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            object y = c.routine.Current;
            c.frame = Time.frameCount;
            c.wait = y is IEnumerator nested ? Start(c.owner, nested) : y;
            if (y is WaitForSeconds w) c.due = Time.time + w.seconds;
            if (c.wait is Coroutine n && n.done) c.wait = null;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner; internal IEnumerator routine; internal object wait; internal float due; internal int frame; internal bool done;
    }

    public static class Time
    {
        public static float time, deltaTime, fixedDeltaTime = 0.02f, timeScale = 1f;
        public static int frameCount;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetKey(string name) => GetKey(Key(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Key(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Key(name));
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        /// <summary>
        /// Names are parsed as KeyCode member names, so Unity's own key names such as "left shift"
        /// or "up" throw ArgumentException here.
        /// </summary>
        static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

        /// <summary>Stand-in: a key goes down; GetKeyDown sees it during the next frame.</summary>
        public static void PressKey(KeyCode k) { held.Add(k); down.Add(k); }
        public static void ReleaseKey(KeyCode k) { held.Remove(k); up.Add(k); }
        public static void PressMouse(int b) => PressKey(KeyCode.Mouse0 + b);
        public static void ReleaseMouse(int b) => ReleaseKey(KeyCode.Mouse0 + b);
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Cursor { public static bool visible { get; set; } = true; }

    public static class Application
    {
        public static bool quitRequested;
        public static string openedURL;
        public static bool isPlaying => true;
        /// <summary>
        /// Only sets quitRequested; frames go on running.
        /// </summary>
        public static void Quit() => quitRequested = true;
        public static void OpenURL(string url) => openedURL = url;
    }

    public static class Debug
    {
        /// <summary>Stand-in: what was logged, errors prefixed "Error: ".</summary>
        public static List<string> logs = new List<string>();
        public static void Log(object message) => logs.Add(message + "");
        public static void LogWarning(object message) => logs.Add("Warning: " + message);
        public static void LogError(object message) { logs.Add("Error: " + message); Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) => LogError(e);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => buildIndex >= 0 && buildIndex < Engine.scenes.Count ? Engine.scenes[buildIndex] : "";
        public bool IsValid() => buildIndex >= 0;
    }

    public static class SceneManager
    {
        internal static int active = -1;
        public static UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings => Engine.scenes.Count;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static void LoadScene(string name)
        {
            if (Engine.scenes.Contains(name)) LoadScene(Engine.scenes.IndexOf(name));
            else Debug.LogError("Scene '" + name + "' couldn't be loaded: not in the build settings");
        }
        public static void LoadScene(int index)
        {
            if (index >= 0 && index < Engine.scenes.Count) Engine.pendingScene = index;
            else Debug.LogError("Scene with build index " + index + " couldn't be loaded");
        }
    }
}
