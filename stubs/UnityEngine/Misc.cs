// Stand-in for the rest of UnityEngine that the scripts call: time, input, the GUI calls (recorded,
// not drawn), PlayerPrefs in memory, logging, scene loading, the camera, animation clips, and
// placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public enum KeyCode { F, G }

    /// <summary>Keys and mouse axes, set by the start for one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void Press(KeyCode key) => keys.Add(key);

        public static void MoveMouse(float dx, float dy) { axes["Mouse X"] = dx; axes["Mouse Y"] = dy; }

        public static void Clear() { keys.Clear(); axes.Clear(); }

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        /// <summary>
        /// This reads the same set as GetKey, so a key counts as just pressed on every frame it is
        /// in the set, unlike Unity, where GetKeyDown is true only on the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        /// <summary>
        /// A name with no value gives 0 here, where Unity throws for an axis that is not set up in
        /// its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture2D image) => Engine.Gui.Add("DrawTexture " + position + " " + image?.name);
    }

    public static class GUILayout
    {
        public static void Label(string text) => Engine.Gui.Add("Label \"" + text + "\"");

        /// <summary>True on the frame after the start clicks this label.</summary>
        public static bool Button(string text)
        {
            Engine.Gui.Add("Button \"" + text + "\"");
            return Engine.guiClick == text;
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> data = new SortedDictionary<string, object>();

        public static IEnumerable<KeyValuePair<string, object>> All => data;

        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => data.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => data[key] = value;
        public static void SetFloat(string key, float value) => data[key] = value;
        public static bool HasKey(string key) => data.ContainsKey(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static int loadedLevel => Engine.level;

        public static void LoadLevel(int index) => Engine.nextLevel = index;

        public static void LoadLevel(string name)
        {
            int index = Engine.SceneIndex(name);
            if (index >= 0) LoadLevel(index);
        }
    }

    public class AsyncOperation
    {
        internal int level;

        public float progress { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes, where Unity reports the real window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This is a fixed 60-degree vertical field of view (twice this half angle), where Unity's
        /// ray follows the camera's own fieldOfView.
        /// </summary>
        const float HalfFieldOfView = 30 * Mathf.Deg2Rad;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c && c.enabled) return c;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float scale = MathF.Tan(HalfFieldOfView) / (Screen.height / 2f);
            Vector3 local = new Vector3((pos.x - Screen.width / 2f) * scale, (pos.y - Screen.height / 2f) * scale, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    /// <summary>Clips are blank placeholders: each plays for one second at its speed.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        float played;

        /// <summary>
        /// An unknown name gets a new state with speed 1 here, where Unity gives null for a name
        /// with no clip.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();

        public bool Play(string animation)
        {
            playing = animation;
            played = 0;
            return true;
        }

        /// <summary>
        /// This switches at once with no blending, and fadeLength is ignored.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) => Play(animation);

        public void Stop() => playing = null;

        public bool IsPlaying(string name) => playing != null && playing == name;

        void Update()
        {
            if (playing == null) return;
            played += Time.deltaTime * this[playing].speed;
            if (played >= 1) playing = null;
        }
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, where Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) => name = shader.name;
    }

    public class Texture2D : Object { }

    public class Sprite : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }

    public class Light : Behaviour { }

    public class ParticleEmitter : Component
    {
        public int emitted;

        public void Emit() => emitted++;
    }

    public class GUITexture : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("AudioSource: plays " + clip?.name);
    }
}
