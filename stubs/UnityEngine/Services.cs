// Part of the plain stand-in for the Unity engine API (not Unity itself): Time, Random, Input, PlayerPrefs,
// Screen, Application and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_timeSinceLevelLoad;
        static float s_scale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)s_time;
        public static float timeSinceLevelLoad => (float)s_timeSinceLevelLoad;
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get => s_scale;
            set { if (value < 0f) { Debug.LogError("Time.timeScale can't be negative"); return; } s_scale = value; }
        }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * s_scale;
            s_time += deltaTime; s_unscaledTime += dt; s_timeSinceLevelLoad += deltaTime;
            frameCount++;
        }
        internal static void ResetAll()
        {
            s_time = s_unscaledTime = s_timeSinceLevelLoad = 0; s_scale = 1f;
            deltaTime = unscaledDeltaTime = 0f; frameCount = 0;
        }
    }

    public static class Random
    {
        static System.Random s_rng = new System.Random();
        public static void InitState(int seed) { s_rng = new System.Random(seed); }
        /// <summary>
        /// NextDouble never returns 1, so value and the float Range never reach their top. Unity's
        /// Random.value and float Range can return the maximum.
        /// </summary>
        public static float value => (float)s_rng.NextDouble();
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? s_rng.Next(min, max) : s_rng.Next(max + 1, min + 1);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default)
        { this.fingerId = fingerId; this.position = position; this.phase = phase; this.deltaPosition = deltaPosition; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Menu = 319
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_frameKeys = new HashSet<KeyCode>(), s_prevKeys = new HashSet<KeyCode>();
        static readonly bool[] s_mouse = new bool[3], s_frameMouse = new bool[3], s_prevMouse = new bool[3];
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static Touch[] s_touches = new Touch[0];

        // ---- host feed ----
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) s_keys.Add(key); else s_keys.Remove(key); }
        public static void SetMouseButton(int button, bool pressed) { if (button >= 0 && button < 3) s_mouse[button] = pressed; }
        public static void SetMousePosition(Vector3 p) { mousePosition = p; }
        public static void SetTouches(params Touch[] touches) { s_touches = touches ?? new Touch[0]; }
        public static void SetAxis(string name, float value) { s_axes[name] = value; }

        internal static void BeginFrame()
        {
            s_prevKeys.Clear(); s_prevKeys.UnionWith(s_frameKeys);
            s_frameKeys.Clear(); s_frameKeys.UnionWith(s_keys);
            for (int i = 0; i < 3; i++) { s_prevMouse[i] = s_frameMouse[i]; s_frameMouse[i] = s_mouse[i]; }
        }
        internal static void ResetAll()
        {
            s_keys.Clear(); s_frameKeys.Clear(); s_prevKeys.Clear(); s_axes.Clear(); s_touches = new Touch[0];
            for (int i = 0; i < 3; i++) s_mouse[i] = s_frameMouse[i] = s_prevMouse[i] = false;
            mousePosition = Vector3.zero;
        }

        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode k) => s_frameKeys.Contains(k) && !s_prevKeys.Contains(k);
        public static bool GetMouseButton(int b) => b >= 0 && b < 3 && s_frameMouse[b];
        public static bool GetMouseButtonDown(int b) => b >= 0 && b < 3 && s_frameMouse[b] && !s_prevMouse[b];
        public static bool GetMouseButtonUp(int b) => b >= 0 && b < 3 && !s_frameMouse[b] && s_prevMouse[b];
        public static float GetAxis(string name) => s_axes.TryGetValue(name, out var v) ? v : 0f;
        public static int touchCount => s_touches.Length;
        public static Touch[] touches => (Touch[])s_touches.Clone();
        public static Touch GetTouch(int index) => s_touches[index];
    }

    /// <summary>Kept in a plain text file (FilePath) so a restart sees the values.</summary>
    public static class PlayerPrefs
    {
        static string s_path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, (char type, string val)> s_data;
        public static string FilePath { get => s_path; set { s_path = value; s_data = null; } }

        static Dictionary<string, (char, string)> Data
        {
            get
            {
                if (s_data != null) return s_data;
                s_data = new Dictionary<string, (char, string)>();
                if (File.Exists(s_path))
                    foreach (var line in File.ReadAllLines(s_path))
                    {
                        var p = line.Split('\t');
                        if (p.Length == 3 && p[0].Length == 1) s_data[Unesc(p[1])] = (p[0][0], Unesc(p[2]));
                    }
                return s_data;
            }
        }
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unesc(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Every Set rewrites the whole file at once. Unity instead keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, char type, string val) { Data[key] = (type, val); Save(); }
        static bool TryGet(string key, char type, out string val)
        {
            val = null;
            if (key == null || !Data.TryGetValue(key, out var e) || e.Item1 != type) return false;
            val = e.Item2; return true;
        }

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static int GetInt(string key, int defaultValue = 0) => TryGet(key, 'i', out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var r) ? r : defaultValue;
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Data) sb.Append(kv.Value.Item1).Append('\t').Append(Esc(kv.Key)).Append('\t').Append(Esc(kv.Value.Item2)).Append('\n');
            var dir = Path.GetDirectoryName(Path.GetFullPath(s_path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(s_path, sb.ToString());
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 that anything may set. Unity's width and height are read-only and
        /// follow the real window.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }


    public static class Application
    {
        /// <summary>Always false: this is the player, so premium checks stay in force.</summary>
        public static bool isEditor => false;
        /// <summary>Host side: set by Quit(); the start program ends when it sees it.</summary>
        public static bool QuitRequested { get; set; }
        public static void Quit() { QuitRequested = true; }
    }

    public static class Debug
    {
        static void Write(string prefix, object m) => Console.Out.WriteLine(prefix + (m == null ? "Null" : m.ToString()));
        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception e)
        {
            string where = "";
            var st = e.StackTrace;
            if (st != null) { var first = st.Split('\n')[0].Trim(); if (first.StartsWith("at ")) where = " (" + first.Substring(3) + ")"; }
            Console.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + where);
        }
        /// <summary>
        /// Does nothing here; in Unity it pauses the Editor.
        /// </summary>
        public static void Break() { }
    }
}
