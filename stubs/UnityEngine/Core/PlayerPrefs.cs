// Stand-in for UnityEngine.PlayerPrefs: int and string values kept in a JSON file,
// persistentDataPath/playerprefs.json, read on first use (again after Player.DataRoot changes)
// and written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object s_lock = new object();
        static Dictionary<string, object> s_values;
        static string s_file;

        static Dictionary<string, object> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (s_values != null && file == s_file) return s_values;
                s_file = file;
                s_values = new Dictionary<string, object>();
                if (File.Exists(file))
                {
                    try
                    {
                        foreach (var p in JObject.Parse(File.ReadAllText(file)).Properties())
                        {
                            var v = p.Value;
                            // Only integer and string tokens are kept, so any other value in the
                            // file reads as missing and is dropped at the next write; Unity's
                            // PlayerPrefs also stores floats, which this stub does not.
                            if (v.Type == JTokenType.Integer) s_values[p.Name] = (int)v;
                            else if (v.Type == JTokenType.String) s_values[p.Name] = (string)v;
                        }
                    }
                    catch (JsonException e) { Debug.LogWarning("PlayerPrefs: unreadable " + file + ": " + e.Message); }
                }
                return s_values;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (s_lock) return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        }

        static void Set(string key, object value)
        {
            lock (s_lock)
            {
                Values[key] = value;
                Write();
            }
        }

        static void Write()
        {
            var o = new JObject();
            foreach (var kv in s_values) o[kv.Key] = JToken.FromObject(kv.Value);
            File.WriteAllText(s_file, o.ToString(Formatting.Indented));
        }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static void DeleteKey(string key)
        {
            lock (s_lock)
                if (Values.Remove(key)) Write();
        }

        // Every change is written at once, so Save has nothing left to do.
        public static void Save() { }
    }
}
