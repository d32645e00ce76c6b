// Stand-in for the Unity engine's platform services: screen, input, log, URL opening, quality,
// player preferences and colliders. The host sets the screen and feeds the input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Screen
    {
        private static int _width = 1024;
        private static int _height = 768;

        public static int width
        {
            get { return _width; }
            set { _width = value; }
        }

        public static int height
        {
            get { return _height; }
            set { _height = value; }
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>Touches and keys of the current frame. Began/Moved become Stationary and Ended is dropped when the frame ends.</summary>
    public static class Input
    {
        private static readonly List<Touch> Touches = new List<Touch>();
        private static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

        public static Touch[] touches { get { return Touches.ToArray(); } }
        public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }

        /// <summary>Host side: a finger goes down, moves or lifts at a screen position (origin bottom-left).</summary>
        public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            Touches.RemoveAll(t => t.fingerId == fingerId);
            Touches.Add(new Touch { fingerId = fingerId, phase = phase, position = position });
        }

        /// <summary>Host side: a key goes down for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            KeysDown.Add(key);
        }

        internal static void EndFrame()
        {
            Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < Touches.Count; i++)
            {
                var touch = Touches[i];
                touch.phase = TouchPhase.Stationary;
                Touches[i] = touch;
            }
            KeysDown.Clear();
        }

        internal static void Clear()
        {
            Touches.Clear();
            KeysDown.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>No browser or store here: prints what the device would open.</summary>
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
    }

    public static class QualitySettings
    {
        private static int _level = 5;

        public static int GetQualityLevel() { return _level; }

        public static void DecreaseLevel()
        {
            _level = Math.Max(0, _level - 1);
        }
    }

    /// <summary>
    /// Preferences kept in memory; once the host has opened the program's file, each Save writes them to it,
    /// as the engine keeps them between starts.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values = new Dictionary<string, string>();
        private static string _file;

        public static string GetString(string key, string defaultValue = "") { return _values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { _values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return _values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { _values[key] = value.ToString(); }
        public static void DeleteAll() { _values.Clear(); }

        public static void Save()
        {
            if (_file != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                File.WriteAllText(_file, JsonSerializer.Serialize(_values));
            }
        }

        /// <summary>Host side: reads the program's file, unity3d/PROGRAM/prefs in the user's application-data folder (made if missing), where Save writes.</summary>
        public static void Open(string program)
        {
            _file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "unity3d", program, "prefs");
            _values = File.Exists(_file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_file)) : new Dictionary<string, string>();
        }
    }

    public class BoxCollider : Component
    {
        [SerializeField] private bool _enabled = true;
        public Vector3 size;
        public Vector3 center;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }
}
