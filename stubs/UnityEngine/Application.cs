// Stand-in for UnityEngine (Unity engine): Application, Screen, Debug (console plus a log list) and PlayerPrefs (in memory).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static string version { get; set; } = "1.0.0";
        public static string identifier { get; set; } = "com.DefaultCompany.Games";
        // The device the app runs on; the host sets it.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url) => openedURLs.Add(url);

        internal static void Reset()
        {
            version = "1.0.0";
            identifier = "com.DefaultCompany.Games";
            platform = RuntimePlatform.Android;
            openedURLs.Clear();
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Debug
    {
        static readonly List<string> _logs = new List<string>();

        // A copy of every message logged since the last Engine.Reset, prefixed by its level (messages may come from other threads).
        public static List<string> logs { get { lock (_logs) return new List<string>(_logs); } }

        internal static void Clear() { lock (_logs) _logs.Clear(); }

        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);

        static void Write(string level, object message)
        {
            var line = level + ": " + message;
            lock (_logs) _logs.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => _values[key] = value;
        public static void DeleteAll() => _values.Clear();
    }
}
