// Stand-in for the game engine's services and plain components: Time, Input, PlayerPrefs (kept in
// a file), Application, Screen, QualitySettings, Resources, Debug, Gizmos and AudioSource (both
// print instead of drawing or playing), Animator, Canvas, 2D circle colliders and named placeholder
// assets (clips, sprites, materials).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Time
    {
        static float scaled, fixedTime, unscaled, frameDelta;
        internal static bool inFixedStep;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        /// <summary>Scaled seconds since the start; inside a fixed step, the time of that step.</summary>
        public static float time { get { return inFixedStep ? fixedTime : scaled; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        /// <summary>
        /// Unity smooths the frame delta over recent frames. Here this is plain deltaTime with no
        /// smoothing.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledTime { get { return unscaled; } }

        internal static void Reset()
        {
            scaled = fixedTime = unscaled = frameDelta = 0f;
            timeScale = 1f;
            inFixedStep = false;
        }

        internal static void Advance(float unscaledDelta)
        {
            unscaled += unscaledDelta;
            frameDelta = unscaledDelta * timeScale;
            scaled += frameDelta;
        }

        internal static bool NextFixedStep()
        {
            if (fixedTime + fixedDeltaTime > scaled + 1e-5f) return false;
            fixedTime += fixedDeltaTime;
            inFixedStep = true;
            return true;
        }
    }

    public enum KeyCode { None, G, UpArrow, DownArrow, Escape, LeftAlt, Alpha1, Alpha2, Alpha3, Alpha4 }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static int downFrame = -1;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && Engine.frame == downFrame; }

        /// <summary>For the host: the keys go down on the next frame and stay held until Release.</summary>
        public static void Hold(IEnumerable<KeyCode> keys)
        {
            held = new HashSet<KeyCode>(keys);
            downFrame = Engine.frame + 1;
        }

        public static void Release() { held.Clear(); }
    }

    /// <summary>Ints and strings, read from the PLAYERPREFS file (default PlayerPrefs.txt) at the first use
    /// and written back at each change, one "kind TAB key TAB value" line each.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt"; } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string[] f in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                        values[f[1]] = f[0] == "int" ? (object)int.Parse(f[2]) : f[2];
                return values;
            }
        }

        internal static void Reset() { values = null; }

        static void Set(string key, object value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, values.Select(kv => (kv.Value is int ? "int" : "string") + "\t" + kv.Key + "\t" + kv.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            values = new Dictionary<string, object>();
            File.Delete(FilePath);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// This is always false here. Unity gives true when the game runs inside the Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.Broadcast("OnApplicationQuit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed starting values that any code may overwrite. In Unity, Screen.height and
        /// Screen.dpi are read-only and report the actual display.
        /// </summary>
        public static int height = 1920;
        public static float dpi = 420f;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Resources
    {
        /// <summary>The scene object or prefab of that name, or its component of type T.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Unity loads only assets stored under a Resources folder, looked up by path. Here the
            // path is compared with object names, and the first named object that yields a result
            // wins.
            foreach (GameObject o in Engine.Objects.Where(o => o.name == path))
            {
                object found = typeof(T) == typeof(GameObject) ? o : o.GetComponent(typeof(T));
                if (found != null) return (T)found;
            }
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Prints each shape that it is asked to draw.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
            Console.WriteLine("Gizmos: ray from {0} to {1} in {2}", from, from + direction, color);
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Console.WriteLine("Gizmos: wire sphere at {0}, radius {1:F2} in {2}", center, radius, color);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    /// <summary>Prints what it plays and stops; plays its clip when it wakes, unless playOnAwake is off.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;

        public void Play() { Console.WriteLine("{0} plays {1}", gameObject.name, clip == null ? "nothing" : clip.name); }
        public void Stop() { Console.WriteLine("{0} stops {1}", gameObject.name, clip == null ? "nothing" : clip.name); }
    }

    /// <summary>Keeps the last state played and the last trigger set.</summary>
    public class Animator : Behaviour
    {
        public string lastState;
        public string lastTrigger;

        public void Play(string stateName) { lastState = stateName; }
        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class SpriteRenderer : Component { }

    public class Canvas : Behaviour { }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        internal static bool Ignored(int layer1, int layer2) { return ignored.Contains((layer1, layer2)); }
    }
}
