// Stand-in for UnityEngine's Application, Screen, Debug, SystemInfo and Random, with the enums the
// scripts name (their member names and numbers are Unity's, as they are sent to servers as text).
// Paths live under Player.DataRoot; the screen and network state come from Player's settings.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public enum DeviceType { Handheld = 1 }

    public enum RuntimePlatform { Android = 11 }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    [Flags]
    public enum HideFlags { DontSaveInEditor = 4, DontSaveInBuild = 16, HideAndDontSave = 61 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        static string Dir(string sub)
        {
            var p = Path.Combine(Player.DataRoot, sub);
            Directory.CreateDirectory(p);
            return p;
        }

        public static string persistentDataPath { get { return Dir("persistent"); } }
        public static string temporaryCachePath { get { return Dir("cache"); } }
        public static string streamingAssetsPath { get { return Dir("streaming"); } }

        /// <summary>
        /// Read from an environment variable with a fixed fallback, where Unity gives the version
        /// set in the player settings.
        /// </summary>
        public static string version
        {
            get
            {
                var v = Environment.GetEnvironmentVariable("UNITY_STUB_VERSION");
                return string.IsNullOrEmpty(v) ? "1.0.0" : v;
            }
        }

        /// <summary>
        /// Fixed values: platform is always Android and isEditor is always false, whatever the
        /// host, unlike Unity, which reports where the player really runs.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static NetworkReachability internetReachability { get { return Player.Reachability; } }

        // Logged and recorded in Player.OpenedUrls; nothing is opened.
        public static void OpenURL(string url)
        {
            Player.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class Screen
    {
        public static int width { get { return (int)Player.ScreenSize.x; } }
        public static int height { get { return (int)Player.ScreenSize.y; } }
        public static Rect safeArea { get { return Player.SafeArea; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here, while in Unity it is true in development builds and in the Editor.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        static void Write(LogType type, object message, string trace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            Application.RaiseLog(text, trace ?? "", type);
        }

        static string Trace() { return new StackTrace(2, true).ToString(); }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, Trace()); }
        public static void LogError(object message) { Write(LogType.Error, message, Trace()); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
    }

    public static class Random
    {
        static readonly System.Random s_rng = new System.Random();

        // Max exclusive; min when the range is empty.
        public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
    }

    // Unity's input/GUI event; only named as a return type here.
    public sealed class Event { }
}
