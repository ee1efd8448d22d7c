// Stand-in for the Unity engine, not Unity: time, input fed by the host, logging, the
// application and screen, quality levels and saved data, with the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Time
    {
        public static float time { get { return (float)EngineHost.time; } }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>Reads the keys, buttons and axes the host sets; a "Down" holds for one frame.</summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return GetButton("key:" + key); }
        public static bool GetKeyDown(KeyCode key) { return GetButtonDown("key:" + key); }
        public static bool GetButton(string buttonName) { return EngineHost.held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return EngineHost.down.Contains(buttonName); }
        public static float GetAxis(string axisName) { return EngineHost.axes.TryGetValue(axisName, out float v) ? v : 0f; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.WriteLine(exception); }
        /// <summary>
        /// Both draw calls do nothing here, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Points under the working directory here, while Unity gives a per-platform user data
        /// folder.
        /// </summary>
        public static string persistentDataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "persistentData"); } }

        public static void LoadLevel(string name) { EngineHost.LoadScene(name); }

        /// <summary>The host answers at once: only what it granted is allowed.</summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation(); }
        public static bool HasUserAuthorization(UserAuthorization mode) { return EngineHost.granted.Contains(mode); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// The fullscreen argument is ignored here, unlike Unity, which also switches the window
        /// mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class QualitySettings
    {
        internal static int level;
        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Math.Max(0, Math.Min(index, names.Length - 1));
        }
    }

    /// <summary>Saved ints, kept in one file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.LastIndexOf('\t');
                        if (tab > 0 && int.TryParse(line.Substring(tab + 1), out int v)) values[line.Substring(0, tab)] = v;
                    }
                return values;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
        /// <summary>
        /// Writes the file on every SetInt here, while Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
