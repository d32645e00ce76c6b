// Stand-in for the Unity engine's platform services: screen, input, log, URL opening, quality,
// player preferences and colliders. The host sets the screen and feeds the input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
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
        None = 0,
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

    /// <summary>Preferences of this run, kept in memory.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { }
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
