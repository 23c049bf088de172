// Stand-in for the Unity engine (namespace UnityEngine): maths, time, application, input, device and
// stored values, as src/ calls them. It is not Unity; the host sets the input and the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        /// <summary>Equal within a tiny distance, so the scripts' slide loops end on their target.</summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
        /// <summary>
        /// Every vector hashes to 0 here, unlike Unity, which hashes the components.
        /// </summary>
        public override int GetHashCode() { return 0; }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return a + (b - a) * t;
        }

        public override string ToString() { return string.Format("({0:0.###}, {1:0.###}, {2:0.###})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        public static bool operator ==(Color p, Color q)
        {
            float dr = p.r - q.r, dg = p.g - q.g, db = p.b - q.b, da = p.a - q.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color p, Color q) { return !(p == q); }
        public override bool Equals(object o) { return o is Color && this == (Color)o; }
        public override int GetHashCode() { return 0; }
        public override string ToString() { return string.Format("RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
    }

    public struct Quaternion
    {
        /// <summary>
        /// This quaternion holds no components, whereas Unity's identity is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();

        public static int seed { set { s_random = new System.Random(value); } }

        /// <summary>From min up to max, max excluded.</summary>
        public static int Range(int min, int max) { return s_random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Engine.deltaTime; } }
        /// <summary>
        /// Starts at 0 in this stub until something sets it, whereas Unity starts at 1.
        /// </summary>
        public static float timeScale { get; set; }
    }

    public enum RuntimePlatform { WindowsPlayer, Android }

    public enum DeviceType { Unknown, Handheld, Desktop }

    public static class SystemInfo
    {
        public static DeviceType deviceType { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; }
        public static int loadedLevel { get { return Engine.LoadedLevel; } }

        /// <summary>The scene is replaced at the end of the frame.</summary>
        public static void LoadLevel(int index) { Engine.pendingLoad = index; }
        public static void LoadLevel(string name) { Engine.pendingLoad = Engine.SceneIndex(name); }

        /// <summary>At the end of the frame: OnApplicationQuit, then the run ends.</summary>
        public static void Quit() { Engine.quitRequested = true; }

        /// <summary>
        /// Only prints the address here, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The host sets these before each frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static bool mouseButtonHeld;
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

        public static int touchCount { get { return touches.Length; } }
        /// <summary>
        /// Any button other than 0 always reads as released here, whereas Unity reports the right
        /// and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseButtonHeld; }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
    }

    /// <summary>Integers by key, written to the file that the host names on Save and read back at the next start.</summary>
    public sealed class PlayerPrefs
    {
        /// <summary>
        /// Only integers are kept, whereas Unity's store also holds floats and strings.
        /// </summary>
        static readonly Dictionary<string, int> s_values = new Dictionary<string, int>();
        static string s_sFile;

        public static void Open(string file)
        {
            s_sFile = file;
            s_values.Clear();
            if (File.Exists(file))
                foreach (string[] kv in File.ReadAllLines(file).Select(l => l.Split('=')).Where(kv => kv.Length == 2))
                    s_values[kv[0]] = int.Parse(kv[1]);
        }

        public static int GetInt(string key)
        {
            int value;
            return s_values.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value) { s_values[key] = value; }

        public static void Save()
        {
            if (s_sFile != null) File.WriteAllLines(s_sFile, s_values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }
}
