// Stand-in for the Unity engine: time, the old Input class, Debug, Application and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static double now;
        /// <summary>A fixed frame (1/60 s) times timeScale.</summary>
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)now; } }
        internal static double timeAsDouble { get { return now; } }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;

        internal static void Advance()
        {
            deltaTime = Engine.FrameTime * timeScale;
            now += deltaTime;
        }

        internal static void Reset()
        {
            now = 0;
            deltaTime = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode { None, F12 }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetButtonDown(string button) { return buttonsDown.Contains(button); }
        public static float GetAxis(string axis) { return axes.TryGetValue(axis, out float v) ? v : 0; }

        /// <summary>Host call: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        /// <summary>Host call: the button is down during the next frame.</summary>
        public static void PressButton(string button) { buttonsDown.Add(button); }
        /// <summary>Host call: the axis keeps this value until set again.</summary>
        public static void SetAxis(string axis, float value) { axes[axis] = value; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message?.ToString()); }
        public static void LogWarning(object message) { Engine.Print("[warning] " + message); }
        public static void LogError(object message) { Engine.Print("[error] " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");

        /// <summary>The host may point it elsewhere; it is created if missing.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void Quit()
        {
            Engine.Print("[application] quit");
            Engine.quit = true;
        }
    }

    /// <summary>Kept in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        static T Get<T>(string key, T fallback) { return prefs.TryGetValue(key, out object v) && v is T t ? t : fallback; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }
}
