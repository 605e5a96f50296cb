// Stand-in for the Unity engine: time, input, the application and the debug log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Frames run at a fixed step of 1/60 s; deltaTime is scaled by timeScale, realtime is not.
    /// </summary>
    public static class Time
    {
        public const float fixedStep = 1f / 60f;
        static double scaled;
        static double real;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; }
        public static float time => (float)scaled;
        public static float realtimeSinceStartup => (float)real;

        internal static void Advance()
        {
            deltaTime = fixedStep * timeScale;
            scaled += (double)fixedStep * timeScale;
            // Here realtimeSinceStartup advances by the fixed step each frame, whereas in Unity it
            // follows the wall clock.
            real += fixedStep;
        }
    }

    public enum KeyCode
    {
        Backspace = 8,
        Escape = 27,
    }

    /// <summary>
    /// The pointer, the buttons and the keys; the Player and tests set them, and the edges last
    /// one frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<int> buttonsDown = new HashSet<int>();
        static readonly HashSet<int> buttonsUp = new HashSet<int>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void PressMouseButton(int button) => buttonsDown.Add(button);

        public static void ReleaseMouseButton(int button) => buttonsUp.Add(button);

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            buttonsUp.Clear();
            keysDown.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Clear()
        {
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Ends the Player after this frame.
        /// </summary>
        public static void Quit() => Runtime.Quit();
    }

    public static class Debug
    {
        /// <summary>
        /// This writes only the message, to standard error; Unity records it as an error entry in
        /// its console and log.
        /// </summary>
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// Kept in a text file read at first use and written on Save: the PLAYERPREFS_FILE path, else
    /// playerprefs.txt in the working directory.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p.Length > 0 ? p : "playerprefs.txt";

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null)
                    return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(Path))
                {
                    foreach (var line in System.IO.File.ReadAllLines(Path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0)
                            values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
                return values;
            }
        }

        static string Invariant(float f) => f.ToString("R", System.Globalization.CultureInfo.InvariantCulture);

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public static void SetFloat(string key, float value) => Values[key] = Invariant(value);

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
                lines.Add(pair.Key + "\t" + pair.Value);
            // Nothing is written until Save is called; Unity also writes the preferences by itself
            // when the application quits.
            System.IO.File.WriteAllLines(Path, lines);
        }
    }
}
