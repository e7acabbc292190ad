// Stand-in for UnityEngine's Application, Screen, Debug, SystemInfo and Random, with the enums the
// scripts name (their member names and numbers are Unity's, as they are sent to servers as text).
// Paths live under Player.DataRoot; the screen and network state come from Player's settings.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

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
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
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

        public static string version
        {
            get
            {
                var v = Environment.GetEnvironmentVariable("UNITY_STUB_VERSION");
                return string.IsNullOrEmpty(v) ? "1.0.0" : v;
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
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
        public static bool isDebugBuild { get { return false; } }

        static void Write(LogType type, object message, string trace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (Player.LogToConsole)
                Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            Application.RaiseLog(text, trace ?? "", type);
        }

        static string Trace() { return new StackTrace(2, true).ToString(); }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, Trace()); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, message, Trace()); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), Trace()); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), Trace()); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void Assert(bool condition)
        {
            if (!condition) Write(LogType.Assert, "Assertion failed", Trace());
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) Write(LogType.Assert, message, Trace());
        }
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string deviceModel { get { return "Stub Device"; } }
        public static string operatingSystem { get { return "Android OS 10 / API-29"; } }

        public static string deviceUniqueIdentifier
        {
            get
            {
                var v = Environment.GetEnvironmentVariable("UNITY_STUB_DEVICE_ID");
                return string.IsNullOrEmpty(v) ? "00000000-0000-0000-0000-000000000001" : v;
            }
        }
    }

    public static class Random
    {
        static System.Random s_rng = new System.Random();

        public static void InitState(int seed) { s_rng = new System.Random(seed); }

        // Max exclusive; min when the range is empty.
        public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }

        // Both ends inclusive.
        public static float Range(float min, float max) { return min + (float)s_rng.NextDouble() * (max - min); }

        public static float value { get { return (float)s_rng.NextDouble(); } }
    }

    // Unity's input/GUI event; only named as a return type here.
    public sealed class Event { }
}
