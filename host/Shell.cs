/*
 * Drives the build for the program's entry point and for scripted tests. The static constructor
 * sets the invariant culture and registers the scenes once. Start resets the engine and calls
 * Load, which sets the chosen level, loads the scene and runs one frame. Do parses one command per
 * line: key, mouse and gui run one frame and then clear input, while click, slide, send and spawn
 * act at once without a frame. Any exception a command throws is caught and printed, so one bad
 * line does not end the input loop.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the start and the tests: loads a scene and carries out the typed
/// commands (see README.md).
/// </summary>
public static class Shell
{
    static Shell()
    {
        // With the invariant culture, "0.5" parses the same on every machine, and Show prints
        // numbers with dots.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
    }

    /// <summary>A fresh start: empty prefs, time at 0, then the scene, with the level the menu would have chosen.</summary>
    public static bool Start(string scene, int? level = null)
    {
        Engine.Reset();
        return Load(scene, level);
    }

    public static bool Load(string scene, int? level = null)
    {
        // An unknown scene returns false, and Main then exits.
        int index = Engine.SceneIndex(scene);
        if (index < 0) return false;
        // The level is written only when one is given. Otherwise the controller keeps its current
        // value.
        if (level != null) Singleton<GameController>.Instance.SelectedLevel = level.Value;
        Engine.Load(index);
        // The first frame runs before anything can be clicked, as it does in Unity.
        Engine.Frame();
        return true;
    }

    public static void Do(string line)
    {
        // Splitting into at most two parts keeps the rest whole. For example, "send GameManager
        // Foo 3" gives the command "send" and the argument "GameManager Foo 3".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        // Blank lines and lines starting with # are ignored.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try
        {
            switch (words[0])
            {
                case "wait": Engine.Run(float.Parse(arg)); break;
                case "click": Click(arg); break;
                case "send": Send(arg.Split(' ')); break;
                case "slide": Slide(arg.Split(' ')); break;
                case "key": Input.Press(Enum.Parse<KeyCode>(arg)); Frame(); break;
                case "mouse": Input.MoveMouse(float.Parse(arg.Split(' ')[0]), float.Parse(arg.Split(' ')[1])); Frame(); break;
                case "gui": Engine.ClickGui(arg); Frame(); break;
                // A name missing from the map throws, and the error is printed below.
                case "spawn": UnityEngine.Object.Instantiate(Scenes.prefabs[arg]); break;
                case "show": Show(); break;
                case "prefs": foreach (var p in PlayerPrefs.All) Console.WriteLine("  " + p.Key + " = " + p.Value); break;
                default: Console.WriteLine("Unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Cannot read \"" + line.Trim() + "\": " + e.Message);
        }
    }

    /// <summary>
    /// Input is cleared after the frame, so a key press or mouse move counts for only that one
    /// frame.
    /// </summary>
    static void Frame()
    {
        Engine.Frame();
        Input.Clear();
    }

    public static GameObject Find(string name)
    {
        // Only active objects match, and the first one with that exact name wins.
        GameObject go = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        if (go == null) Console.WriteLine("No active object named " + name);
        return go;
    }

    static void Click(string name)
    {
        GameObject go = Find(name);
        if (go == null) return;
        if (go.GetComponent<Button>() is Button b) b.onClick.Invoke();
        else Console.WriteLine(name + " is not a button");
    }

    static void Slide(string[] words)
    {
        GameObject go = Find(words[0]);
        if (go == null) return;
        if (go.GetComponent<Slider>() is Slider s) s.value = float.Parse(words[1]);
        else Console.WriteLine(words[0] + " is not a slider");
    }

    /// <summary>
    /// SendMessage with the value, as a UI event does; a method of several parameters is called with
    /// one word each.
    /// </summary>
    static void Send(string[] words)
    {
        GameObject go = Find(words[0]);
        if (go == null) return;
        // Word 0 is the object and word 1 the method. The rest become values, so "Foo 3" passes
        // the int 3.
        object[] values = words.Skip(2).Select(Value).ToArray();
        // With no value, FirstOrDefault gives null, and SendMessage is called with that.
        if (values.Length <= 1)
        {
            go.SendMessage(words[1], values.FirstOrDefault());
            return;
        }
        // Uses the object's first MonoBehaviour and the first method matching both name and
        // argument count. If none matches, First throws and Do prints the error.
        MonoBehaviour target = go.GetComponent<MonoBehaviour>();
        MethodInfo method = target.GetType().GetMethods().First(m => m.Name == words[1] && m.GetParameters().Length == values.Length);
        // Each value is converted to its parameter's type, so an int word can fill a float
        // parameter.
        method.Invoke(target, values.Select((v, i) => Convert.ChangeType(v, method.GetParameters()[i].ParameterType)).ToArray());
    }

    static object Value(string word)
    {
        // The order matters: "3" becomes an int, "3.5" a float, "true" a bool, and anything else
        // stays a string.
        if (int.TryParse(word, out int i)) return i;
        if (float.TryParse(word, out float f)) return f;
        if (bool.TryParse(word, out bool b)) return b;
        return word;
    }

    /// <summary>The screen as text: the UI, the GUI calls of the last frame, the tagged objects and the enemy fire.</summary>
    static void Show()
    {
        Console.WriteLine($"scene {Engine.SceneName}, time {Time.time:0.00}, time scale {Time.timeScale}");
        GameObject[] active = Engine.Objects.Where(o => o.activeInHierarchy).ToArray();
        foreach (GameObject go in active)
        {
            if (go.GetComponent<Text>() is Text t) Console.WriteLine($"  text {go.name}: {t.text}");
            if (go.GetComponent<Image>() is Image i) Console.WriteLine($"  image {go.name}: sprite {i.sprite?.name ?? "none"}, fill {i.fillAmount:0.00}, alpha {i.color.a:0.00}");
            if (go.GetComponent<Button>() != null) Console.WriteLine($"  button {go.name}");
            if (go.GetComponent<Slider>() is Slider s) Console.WriteLine($"  slider {go.name}: {s.value}");
            if (go.GetComponent<CanvasGroup>() is CanvasGroup g) Console.WriteLine($"  canvas group {go.name}: alpha {g.alpha}");
        }
        foreach (string call in Engine.Gui) Console.WriteLine("  gui " + call);
        // Lists tagged objects, plus enemy bullets, which carry no tag.
        foreach (GameObject go in active.Where(o => o.tag != "Untagged" || o.GetComponent<enemy_bullet_mover>() != null))
        {
            string extra = go.GetComponent<Light>() is Light l ? (l.enabled ? ", light on" : ", light off") : "";
            if (go.GetComponent<ParticleEmitter>() is ParticleEmitter p) extra += ", emitted " + p.emitted;
            // Adds the vertex count, and the first vertex when there is one.
            if (go.GetComponent<MeshFilter>()?.mesh is Mesh m)
                extra += $", mesh of {m.vertices.Length} vertices" + (m.vertices.Length > 0 ? " from " + m.vertices[0] : "");
            Console.WriteLine($"  {go.tag} {go.name} at {go.transform.position}, facing {go.transform.eulerAngles}{extra}");
        }
    }
}
