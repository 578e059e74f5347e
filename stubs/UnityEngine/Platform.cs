// Stand-in for the Unity engine, not Unity: platform, assets and small value types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; }

        public static string persistentDataPath
        {
            get
            {
                // Unity builds this path per platform; this stub reads IDLECOMBAT_DATA and
                // otherwise uses an idlecombat folder under local application data.
                string path = Environment.GetEnvironmentVariable("IDLECOMBAT_DATA");
                return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "idlecombat") : path;
            }
        }

        public static string version { get { return typeof(Application).Assembly.GetName().Version.ToString(); } }

        /// <summary>
        /// This only sets a flag, whereas Unity ends the player.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }

        public static void OpenURL(string url) { Console.WriteLine(url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            path = path.Replace('\\', '/');
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite { name = name };
            if (typeof(T) == typeof(AudioClip)) return (T)(Object)new AudioClip { name = name };
            GameObject prefab;
            // Unlike Unity, which returns null for a missing asset, every path yields an object
            // here: a new sprite or clip on each call, or an empty prefab cached by path.
            if (!prefabs.TryGetValue(path, out prefab) || prefab == null) prefabs[path] = prefab = new GameObject(name, false);
            return prefab as T;
        }

        public static T[] FindObjectsOfTypeAll<T>() { return World.all.OfType<T>().ToArray(); }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Animator : Behaviour
    {
        public string lastState { get; private set; }
        public string lastTrigger { get; private set; }

        /// <summary>
        /// This records the state name only and ignores layer and time, whereas Unity plays the
        /// state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { lastState = stateName; }

        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip lastClip { get; private set; }
        public bool mute { get; set; }

        public void PlayOneShot(AudioClip clip) { lastClip = clip; }
    }

    public enum TextAnchor { MiddleLeft, MiddleCenter }

    public static class Mathf
    {
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color operator *(Color a, float b) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); }

        public static Color cyan { get { return new Color(0, 1, 1); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
    }
}
