// Test base: every test starts from an empty stand-in scene, its own PlayerPrefs file and fresh
// game statics (tests share them, so they run one at a time).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid() + ".playerprefs");

    protected GameTest()
    {
        Engine.Reset();
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a comma-decimal locale: the data files must read the same
        PlayerPrefs.path = prefs;
        Achievements.achievements.Clear();
        typeof(BodyParts).GetField("_parts", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        EventSystem.current = null;
        Application.quitRequested = false;
        Application.openedURL = null;
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Engine.Reset();
        File.Delete(prefs);
    }

    /// <summary>Loads a scene of the example's build list as the game does; the load happens at the end of that frame.</summary>
    public static void LoadScene(object scene)
    {
        GameScenes.Register();
        if (scene is int index) SceneManager.LoadScene(index); else SceneManager.LoadScene((string)scene);
        Engine.Frame();
    }

    /// <summary>Runs frames of 0.02 s for the given time.</summary>
    protected static void Run(float seconds) => Engine.Frames(seconds);

    /// <summary>The errors the game's scripts logged (an exception in a script is logged, as in Unity).</summary>
    protected static string[] Errors() => Debug.logs.FindAll(l => l.StartsWith("Error")).ToArray();
}
