// Stand-in for the game engine: Time, Input, Application, PlayerPrefs, Resources, Debug and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Engine services kept in static state: Input returns whatever mouse state Input.Set last
    /// stored, PlayerPrefs keeps key-tab-value lines in a file read on first use and forgotten by
    /// Unload, and Resources reads text files only.
    /// </summary>
    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float realtimeSinceStartup { get { return Engine.realtime; } }
    }

    public static class Input
    {
        static Vector3 position;
        static bool down, held, up;

        public static Vector3 mousePosition { get { return position; } }
        /// <summary>
        /// Only button 0 is reported in this stub, so buttons 1 and 2 always give false; Unity
        /// answers for them too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        internal static void Set(Vector3 screenPosition, bool isDown, bool isHeld, bool isUp)
        {
            position = screenPosition;
            down = isDown;
            held = isHeld;
            up = isUp;
        }
    }

    public static class Application
    {
        // Takes effect at the end of the frame.
        public static void LoadLevel(string name) { Engine.pendingLoad = name; }
        public static void Quit() { Engine.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    // Plain file at PLAYERPREFS_PATH, else PlayerPrefs.txt in the current folder; read at first use.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                return string.IsNullOrEmpty(p) ? "PlayerPrefs.txt" : p;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
                return values;
            }
        }

        internal static void Unload() { values = null; }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;
        }

        public static string GetString(string key) { return Values.TryGetValue(key, out string s) ? s : ""; }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // Resources/<path>.txt beside the program.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Any type other than TextAsset gives null in this stub, while Unity's Resources.Load
            // loads other asset types too.
            if (systemTypeInstance != typeof(TextAsset) || !File.Exists(file)) return null;
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
