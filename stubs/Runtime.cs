// Stand-in for Unity's runtime services: simulated Time, Input set by the host, Debug to standard
// error, Application, Screen, PlayerPrefs (a file under persistentDataPath), Cursor, QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>String.Split(string), which Unity's class library has and .NET Framework lacks.</summary>
public static class StringSplitExtension
{
    /// <summary>
    /// Static classes hold all state for the process. Time counts frames, Input keeps held, pressed
    /// and released sets whose pressed and released parts EndFrame clears, and PlayerPrefs loads
    /// its file into a dictionary on first use. Screen reads its starting size from PlayerPrefs, so
    /// the preferences file is read when Screen is first touched.
    /// </summary>
    public static string[] Split(this string s, string separator, StringSplitOptions options = StringSplitOptions.None) =>
        s.Split(new[] { separator }, options);
}

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>One frame is 1/60 s of simulated time.</summary>
        public const float FrameLength = 1f / 60f;
        public static float time { get; private set; }
        public static float deltaTime => FrameLength;
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; time = frameCount * FrameLength; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    /// <summary>What the player does in the current frame, set by the host before Engine.Step.</summary>
    public static class Input
    {
        static readonly HashSet<string> s_held = new HashSet<string>(), s_down = new HashSet<string>(), s_up = new HashSet<string>();
        static readonly bool[] s_mouseHeld = new bool[3], s_mouseDown = new bool[3], s_mouseUp = new bool[3];
        public static Vector3 mousePosition;
        /// <summary>The wheel's movement in this frame.</summary>
        public static float scrollWheel;

        /// <summary>Unity's name of a key ("a", "return", "left ctrl", "up", …).</summary>
        public static string KeyName(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.LeftShift: return "left shift";
                case KeyCode.RightShift: return "right shift";
                case KeyCode.LeftControl: return "left ctrl";
                case KeyCode.RightControl: return "right ctrl";
                default: return key.ToString().ToLowerInvariant();
            }
        }

        public static void SetKey(string name, bool held)
        {
            if (held && s_held.Add(name)) s_down.Add(name);
            if (!held && s_held.Remove(name)) s_up.Add(name);
        }
        public static void SetMouseButton(int button, bool held)
        {
            if (held && !s_mouseHeld[button]) s_mouseDown[button] = true;
            if (!held && s_mouseHeld[button]) s_mouseUp[button] = true;
            s_mouseHeld[button] = held;
        }
        internal static void EndFrame()
        {
            s_down.Clear(); s_up.Clear(); scrollWheel = 0;
            for (int i = 0; i < 3; i++) s_mouseDown[i] = s_mouseUp[i] = false;
        }

        public static bool GetKey(KeyCode key) => s_held.Contains(KeyName(key));
        public static bool GetKey(string name) => s_held.Contains(name);
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(KeyName(key));
        public static bool GetKeyDown(string name) => s_down.Contains(name);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(KeyName(key));
        public static bool GetKeyUp(string name) => s_up.Contains(name);
        public static bool GetMouseButtonDown(int button) => s_mouseDown[button];
        public static bool GetMouseButtonUp(int button) => s_mouseUp[button];
        public static bool anyKey => s_held.Count > 0 || s_mouseHeld.Any(b => b);
        public static bool anyKeyDown => s_down.Count > 0 || s_mouseDown.Any(b => b);
        /// <summary>
        /// Every other axis name gives 0 here, while Unity reads configured axes such as Horizontal
        /// and throws for a name it doesn't know.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scrollWheel : 0f;
    }

    /// <summary>The player's log: standard error, never the screen output.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        /// <summary>The game's data folder, set by the host.</summary>
        public static string dataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
        public static string persistentDataPath => Path.Combine(dataPath, "persistent");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string productName = "Game";
        public static bool runInBackground;
        public static int targetFrameRate = -1;
        static bool s_cancel, s_quitting;
        /// <summary>Sends OnApplicationQuit once and ends the host's loop unless a receiver called CancelQuit;
        /// a Quit called by a receiver belongs to the quit under way.</summary>
        public static void Quit()
        {
            if (s_quitting) return;
            s_quitting = true;
            s_cancel = false;
            Engine.Broadcast("OnApplicationQuit");
            s_quitting = false;
            if (!s_cancel) Engine.QuitRequested = true;
        }
        public static void CancelQuit() => s_cancel = true;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>A 1920x1080 display; the window starts in the size and mode it last had, kept in PlayerPrefs.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = PlayerPrefs.GetInt("Screenmanager Resolution Width", 1920);
        public static int height { get; private set; } = PlayerPrefs.GetInt("Screenmanager Resolution Height", 1080);
        public static bool fullScreen { get; set; } = PlayerPrefs.GetInt("Screenmanager Fullscreen mode") == 1;
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static void SetResolution(int w, int h, bool full)
        {
            width = w; height = h; fullScreen = full;
            PlayerPrefs.SetInt("Screenmanager Resolution Width", w);
            PlayerPrefs.SetInt("Screenmanager Resolution Height", h);
            PlayerPrefs.SetInt("Screenmanager Fullscreen mode", full ? 1 : 0);
        }
        /// <summary>
        /// The refresh rate is ignored, unlike Unity.
        /// </summary>
        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) => SetResolution(w, h, full);
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    /// <summary>Preferences kept in a file under persistentDataPath, one "key\ttype\tvalue" a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values()
        {
            if (s_values != null) return s_values;
            s_values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var parts = line.Split(new[] { '\t' }, 2);
                    if (parts.Length == 2) s_values[parts[0]] = parts[1];
                }
            return s_values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Each Set rewrites the whole file at once, while Unity keeps changes in memory until
            // Save or quit.
            File.WriteAllLines(FilePath, s_values.Select(p => p.Key + "\t" + p.Value));
        }

        static string Get(string key) => Values().TryGetValue(key, out var v) ? v : null;
        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        /// <summary>
        /// Newlines become spaces here, unlike Unity, which stores the string as given; a newline
        /// would otherwise split the entry across lines of the file.
        /// </summary>
        public static void SetString(string key, string value) => Set(key, value.Replace("\n", " "));
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
    }
}
