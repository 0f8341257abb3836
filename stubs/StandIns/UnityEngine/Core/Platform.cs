// Stand-in for Unity's PlayerPrefs (in memory, saved as JSON in Application.persistentDataPath on Save and each Set),
// Application (paths from env LANRELIO_PERSISTENT_DATA_PATH / LANRELIO_STREAMING_ASSETS_PATH; Quit records a flag),
// Debug (printed through StandIn.Engine.LogSink), Input (+KeyCode, Touch, TouchPhase; values the host sets through
// StandIn.Engine), Screen and Cursor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using StandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> s_prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (s_prefs != null) return s_prefs;
                s_prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)))
                        s_prefs[kv.Key] = kv.Value is long l ? (int)l : kv.Value is double d ? (float)d : kv.Value;
                return s_prefs;
            }
        }
        static void Set(string key, object v) { Prefs[key] = v; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
        }
    }


    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Listeners always get an empty stack trace here, while Unity passes the captured one.
        /// </summary>
        internal static void RaiseLog(string m, LogType t) => logMessageReceived?.Invoke(m, "", t);
        public static string persistentDataPath => Environment.GetEnvironmentVariable("LANRELIO_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".lanrelio", "persistent");
        public static string streamingAssetsPath => Environment.GetEnvironmentVariable("LANRELIO_STREAMING_ASSETS_PATH")
            ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always returns false and never calls the callback, as Unity does on platforms that have
        /// no advertising id.
        /// </summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) => false;
        public static void Quit()
        {
            if (Engine.QuitRequested) return;
            Engine.QuitRequested = true;
            // Only the flag and these OnApplicationQuit calls happen here, and the host has to act
            // on Engine.QuitRequested, while a Unity player shuts down.
            foreach (var b in Engine.Behaviours.ToArray()) if (b.m_live) Engine.Call(b, "OnApplicationQuit");
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Out(LogType t, object m)
        {
            var s = m == null ? "Null" : m.ToString();
            Engine.LogSink?.Invoke(t, s);
            Application.RaiseLog(s, t);
        }
        public static void Log(object message) => Out(LogType.Log, message);
        /// <summary>
        /// The context is dropped, while Unity uses it to link the message to that object in the
        /// Editor.
        /// </summary>
        public static void Log(object message, Object context) => Out(LogType.Log, message);
        public static void LogWarning(object message) => Out(LogType.Warning, message);
        public static void LogError(object message) => Out(LogType.Error, message);
        public static void LogException(Exception exception) => Out(LogType.Exception, exception);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Comma = 44, Minus = 45,
        Period = 46, Slash = 47, Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54,
        Alpha7 = 55, Alpha8 = 56, Alpha9 = 57, A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105,
        J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118,
        W = 119, X = 120, Y = 121, Z = 122, Delete = 127, Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259,
        Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266,
        KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280,
        PageDown = 281, F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291,
        F11 = 292, F12 = 293, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307,
        LeftAlt = 308, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Vector3 s_mouse;
        internal static Vector2 s_scroll;
        internal static Touch[] s_touches = new Touch[0];
        internal static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        internal static readonly HashSet<int> s_mouseHeld = new HashSet<int>(), s_mouseDown = new HashSet<int>(), s_mouseUp = new HashSet<int>();
        internal static void EndFrame() { s_down.Clear(); s_up.Clear(); s_mouseDown.Clear(); s_mouseUp.Clear(); s_scroll = Vector2.zero; s_touches = new Touch[0]; }
        internal static void Reset() { EndFrame(); s_held.Clear(); s_mouseHeld.Clear(); s_mouse = Vector3.zero; }

        public static Vector3 mousePosition => s_mouse;
        public static Vector2 mouseScrollDelta => s_scroll;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Touch[] touches => (Touch[])s_touches.Clone();
        public static int touchCount => s_touches.Length;
        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);
        public static bool GetMouseButton(int button) => s_mouseHeld.Contains(button);
        public static bool GetMouseButtonDown(int button) => s_mouseDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => s_mouseUp.Contains(button);
    }

    public static class Screen
    {
        internal static int s_width = 1920, s_height = 1080;
        internal static void Reset() { s_width = 1920; s_height = 1080; fullScreen = true; }
        public static int width => s_width;
        public static int height => s_height;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) { s_width = width; s_height = height; fullScreen = fullscreen; }
    }

    public enum CursorMode { Auto, ForceSoftware }
    public static class Cursor
    {
        internal static Texture2D s_texture;
        internal static Vector2 s_hotspot;
        /// <summary>
        /// Only stores the texture and hotspot, and cursorMode is not used; unlike Unity, no
        /// visible cursor changes.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { s_texture = texture; s_hotspot = hotspot; }
    }
}
