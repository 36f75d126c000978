using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives a scene through the start's own commands and reads what a player would see.
/// </summary>
static class Play
{
    static StringWriter log = new StringWriter();

    public static string Log => log.ToString();

    /// <summary>A fresh start, with these PlayerPrefs set before the scene loads.</summary>
    public static void Start(string scene, int? level = null, params (string key, int value)[] prefs)
    {
        Console.SetOut(log = new StringWriter());
        Engine.Reset();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Assert.True(Shell.Load(scene, level));
    }

    /// <summary>A fresh start of the scene with the object NAME taken out before the first frame.</summary>
    public static void StartWithout(string name, string scene, int level)
    {
        Console.SetOut(log = new StringWriter());
        Engine.Reset();
        Singleton<GameController>.Instance.SelectedLevel = level;
        Engine.Load(Engine.SceneIndex(scene));
        Find(name).SetActive(false);
        Engine.Frame();
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Shell.Do(command);
    }

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    public static bool Shown(string name) => Find(name) != null;

    public static string Text(string name) => Find(name).GetComponent<Text>().text;

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    public static int Count(string name) => Engine.Objects.Count(o => o.name == name && o.activeInHierarchy);

    public static bool Drawn(string texture) => Engine.Gui.Any(call => call.StartsWith("DrawTexture") && call.EndsWith(" " + texture));

    /// <summary>Whether the crosshair, plain or red, was drawn in the last frame.</summary>
    public static bool Crosshair => Drawn("crosshair") || Drawn("red_crosshair");
}
