using System;
using Newtonsoft.Json.Linq;

namespace Game.ColoringDraw.Data
{
    /// <summary>
    /// The first-install report; the field names are the JSON keys sent.
    /// </summary>
    [Serializable]
    public class InstallData
    {
        public string platform;
        public string channel;
        public string deviceCode;
        public string language;
        public string os;
        public string deviceType;
        public string appVersion;
        public string configVersion;
    }

    /// <summary>
    /// The server-time reply: code 200 carries the time in data as "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    [Serializable]
    public class TimeRequest
    {
        public int code;
        public string data;
    }

    public static class JsonSplit
    {
        public static bool IsJson(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return false;
            }
            try
            {
                var token = JToken.Parse(json);
                return token is JObject || token is JArray;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
