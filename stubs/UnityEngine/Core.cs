// Stands in for Unity's static services: Time, Input and KeyCode, Random, Debug, Application, Screen,
// PlayerPrefs (memory, and a file when the host names one), Resources and LayerMask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static float m_Time, m_UnscaledTime, m_DeltaTime, m_UnscaledDeltaTime;
        internal static bool inFixedStep;
        static float m_TimeScale = 1f;

        public static float time { get { return inFixedStep ? fixedTime : m_Time; } }
        /// <summary>
        /// This is the sum of the unscaled frame times, so it stays the same all through a frame;
        /// Unity's reads the real clock and moves on within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return m_UnscaledTime; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : m_DeltaTime; } }
        public static float unscaledDeltaTime { get { return m_UnscaledDeltaTime; } }
        public static float fixedTime { get; internal set; }
        /// <summary>
        /// This is fixed at 0.02 with no setter; in Unity 0.02 is only the default and scripts may
        /// change it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get; internal set; }
        public static float timeScale {
            get { return m_TimeScale; }
            set {
                if (value < 0f || value > 100f) { Debug.LogError ("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
                m_TimeScale = value;
            }
        }

        internal static void Reset ()
        {
            m_Time = m_UnscaledTime = m_DeltaTime = m_UnscaledDeltaTime = 0f;
            fixedTime = 0f;
            frameCount = 0;
            m_TimeScale = 1f;
            inFixedStep = false;
        }

        internal static void BeginFrame ()
        {
            frameCount++;
            m_UnscaledDeltaTime = EngineHost.FrameTime;
            m_DeltaTime = EngineHost.FrameTime * m_TimeScale;
            m_UnscaledTime += m_UnscaledDeltaTime;
            m_Time += m_DeltaTime;
        }
    }

    public enum KeyCode
    {
        F = 102, G, H
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
        internal static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode> ();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();

        /// <summary>
        /// An axis the host never set reads 0, where Unity throws for an axis missing from its
        /// input settings.
        /// </summary>
        public static float GetAxis (string axisName)
        {
            float v;
            return axes.TryGetValue (axisName, out v) ? v : 0f;
        }
        public static bool GetKeyDown (KeyCode key) { return keysDown.Contains (key); }

        internal static void Reset () { axes.Clear (); queuedKeys.Clear (); keysDown.Clear (); }
        internal static void BeginFrame ()
        {
            keysDown.Clear ();
            keysDown.UnionWith (queuedKeys);
            queuedKeys.Clear ();
        }
        internal static void EndFrame () { keysDown.Clear (); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random ();
        public static void InitState (int seed) { rng = new System.Random (seed); }
        public static float value { get { return (float)rng.NextDouble (); } }
        // The int form leaves out max, as Unity does.
        public static int Range (int min, int max) { return max <= min ? min : rng.Next (min, max); }
        /// <summary>
        /// This and value both draw from [0, 1), so max here and 1 from value never come out,
        /// though Unity's float forms can return them.
        /// </summary>
        public static float Range (float min, float max) { return min + (max - min) * (float)rng.NextDouble (); }
    }

    public static class Debug
    {
        static void Write (string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString ();
            Console.Out.WriteLine (prefix + text.Replace ("\r", "").Replace ("\n", " | "));
        }
        public static void Log (object message) { Write ("", message); }
        public static void LogWarning (object message) { Write ("Warning: ", message); }
        public static void LogError (object message) { Write ("Error: ", message); }
        public static void LogException (Exception exception)
        {
            string where = "";
            if (exception.StackTrace != null) {
                string first = exception.StackTrace.Split ('\n') [0].Trim ();
                where = " (" + first + ")";
            }
            Write ("Exception: ", exception.GetType ().Name + ": " + exception.Message + where);
        }
        /// <summary>
        /// This draws nothing; in Unity it shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit () { EngineHost.Quit (); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// This is only stored and nothing here acts on it, while in Unity it decides whether the
        /// device screen dims.
        /// </summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
        static string file;

        internal static void Reset () { values.Clear (); file = null; }

        // The file holds each key with its type and value: { "key": ["int", "3"], ... }.
        internal static string File {
            get { return file; }
            set {
                file = value;
                values.Clear ();
                if (file == null || !System.IO.File.Exists (file)) return;
                string text = System.IO.File.ReadAllText (file);
                if (text.Trim ().Length == 0) return;
                var stored = JsonSerializer.Deserialize<Dictionary<string, string[]>> (text);
                foreach (var pair in stored) {
                    string v = pair.Value [1];
                    if (pair.Value [0] == "int") values [pair.Key] = int.Parse (v, CultureInfo.InvariantCulture);
                    else if (pair.Value [0] == "float") values [pair.Key] = float.Parse (v, CultureInfo.InvariantCulture);
                    else values [pair.Key] = v;
                }
            }
        }

        /// <summary>
        /// When a file is named, every change rewrites the whole file; Unity writes to disk only on
        /// Save or when the application quits.
        /// </summary>
        static void Set (string key, object value) { values [key] = value; Save (); }
        public static void SetInt (string key, int value) { Set (key, value); }
        public static void SetFloat (string key, float value) { Set (key, value); }
        public static void SetString (string key, string value) { Set (key, value ?? ""); }
        public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat (string key, float defaultValue = 0f) { return values.TryGetValue (key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString (string key, string defaultValue = "") { return values.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey (string key) { return values.ContainsKey (key); }
        public static void Save ()
        {
            if (file == null) return;
            var stored = new SortedDictionary<string, string[]> (StringComparer.Ordinal);
            foreach (var pair in values) {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                string text = pair.Value is float f ? f.ToString ("R", CultureInfo.InvariantCulture) : Convert.ToString (pair.Value, CultureInfo.InvariantCulture);
                stored [pair.Key] = new[] { type, text };
            }
            System.IO.File.WriteAllText (file, JsonSerializer.Serialize (stored, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>> ();
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject> ();

        internal static void Reset () { builders.Clear (); loaded.Clear (); }

        public static Object Load (string path)
        {
            if (loaded.TryGetValue (path, out GameObject asset) && asset != null) return asset;
            if (!builders.TryGetValue (path, out Func<GameObject> build)) return null;
            asset = EngineHost.Prefab (build);
            loaded [path] = asset;
            return asset;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        static readonly string[] names = new string [32];
        static LayerMask ()
        {
            names [0] = "Default"; names [1] = "TransparentFX"; names [2] = "Ignore Raycast"; names [4] = "Water"; names [5] = "UI";
            names [8] = "Player"; names [9] = "Powerup";
        }
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int (LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask (int intVal) { return new LayerMask { m_Mask = intVal }; }
        public static int NameToLayer (string layerName) { return Array.IndexOf (names, layerName); }
    }
}
