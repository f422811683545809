// Stand-in for UnityEngine.Debug, Application, PlayerPrefs, Screen, SystemInfo and Input:
// logging to the console, the program's paths and quit flag, preferences kept in a file, no devices (keys read
// from a set nothing fills).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; } // a release player unless the player's --debug-build sets it
        static void Write(LogType type, string text)
        {
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            Application.RaiseLog(text, type == LogType.Exception ? Environment.StackTrace : "", type);
        }
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.ToString());
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string c, string s, LogType t) => logMessageReceived?.Invoke(c, s, t);

        // The player sets these from its command line; by default they lie under the working folder.
        // The persistent folder exists whenever the game asks for it, as Unity makes it (the game writes its saves there).
        static string _persistent_data_path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
        static bool _persistent_made;
        public static string persistentDataPath
        {
            get { if (!_persistent_made) { Directory.CreateDirectory(_persistent_data_path); _persistent_made = true; } return _persistent_data_path; }
            set { _persistent_data_path = value; _persistent_made = false; }
        }
        public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static string version { get; set; } = "1.0.0";
        public static bool runInBackground { get; set; }
        public static bool isQuitting { get; internal set; }
        public static void Quit() { isQuitting = true; PlayerPrefs.Save(); }
    }

    // Kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static string _loaded_from;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null || _loaded_from != FilePath)
                {
                    _loaded_from = FilePath;
                    _values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                }
                return _values;
            }
        }
        static void Set(string key, object v) { Values[key] = v; Save(); }
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is double d ? (float)d : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save()
        {
            if (_values == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(_values));
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    // No display: a fixed-size window that remembers what the game sets.
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo
    {
        public static string deviceModel => "StandIn";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    // No input devices: no axis is ever pressed; the keys held are those in _held (a keyboard would fill it, none
    // does here). A key is down on the first frame it is read held and up on the first frame it is read released.
    public static class Input
    {
        static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        static HashSet<KeyCode> _last = new HashSet<KeyCode>(), _now = new HashSet<KeyCode>();
        static int _frame = -1;

        static HashSet<KeyCode> Sample()
        {
            if (_frame != Time.frameCount)
            {
                _frame = Time.frameCount;
                _last = _now;
                _now = new HashSet<KeyCode>(_held);
            }
            return _now;
        }

        public static bool GetKeyDown(KeyCode key) => Sample().Contains(key) && !_last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !Sample().Contains(key) && _last.Contains(key);
        public static bool GetKey(KeyCode key) => Sample().Contains(key);
        public static bool GetMouseButtonDown(int button) => false;
        public static float GetAxisRaw(string axisName) => 0f;
        public static Vector3 mousePosition => Vector3.zero;
    }
}
