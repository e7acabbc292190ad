// Stand-in for the SimpleJson library (namespace SimpleJson, class SimpleJson): public fields and
// properties to and from JSON, handed on to Newtonsoft.Json. Bad or empty JSON throws, as SimpleJson
// does (callers catch and log).
using System;

namespace SimpleJson
{
    public static class SimpleJson
    {
        public static string SerializeObject(object json)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(json);
        }

        public static T DeserializeObject<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) throw new FormatException("Invalid JSON string");
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        }
    }
}
