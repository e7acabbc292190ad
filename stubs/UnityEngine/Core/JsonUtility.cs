// Stand-in for UnityEngine.JsonUtility, handed on to Newtonsoft.Json with Unity's rules: only
// fields (public or [SerializeField], not [NonSerialized], not readonly) of the object and of nested
// [Serializable] classes, structs, lists and arrays; no properties, dictionaries or Object references.
// Null strings and lists are written as "" and []. Bad JSON throws ArgumentException.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            // Unity skips values of the wrong kind instead of failing.
            Error = (sender, args) => args.ErrorContext.Handled = true,
        };

        public static string ToJson(object obj)
        {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, Formatting.None, s_settings);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default(T);
            // Any T is created here with its constructor run, even a non-public one, and this
            // includes MonoBehaviour and ScriptableObject types. Unity's FromJson throws
            // ArgumentException for those types and leaves them to FromJsonOverwrite. A T with no
            // parameterless constructor makes CreateInstance throw.
            var obj = Activator.CreateInstance(typeof(T), true);
            Populate(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (!string.IsNullOrWhiteSpace(json)) Populate(json, objectToOverwrite);
        }

        static void Populate(string json, object target)
        {
            JToken token;
            try { token = JToken.Parse(json); }
            catch (JsonReaderException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            if (!(token is JObject)) throw new ArgumentException("JSON must represent an object type.");
            using (var reader = token.CreateReader())
                JsonSerializer.Create(s_settings).Populate(reader, target);
        }

        internal static bool IsSerializableType(Type t, bool element = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.IsArray) return !element && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), true);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return !element && IsSerializableType(t.GetGenericArguments()[0], true);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>)) return false;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                    && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    var level = new List<MemberInfo>();
                    foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && IsSerializableType(f.FieldType))
                            level.Add(f);
                    list.InsertRange(0, level);   // base class fields first, as Unity writes them
                }
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.Ignored = false;
                var type = ((FieldInfo)member).FieldType;
                if (type == typeof(string) || type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
                    p.ValueProvider = new NotNull(p.ValueProvider, type);
                return p;
            }
        }

        // Writes "" and [] where Unity would, for null strings, arrays and lists.
        sealed class NotNull : IValueProvider
        {
            readonly IValueProvider m_inner;
            readonly Type m_type;

            public NotNull(IValueProvider inner, Type type) { m_inner = inner; m_type = type; }

            public void SetValue(object target, object value) { m_inner.SetValue(target, value); }

            public object GetValue(object target)
            {
                var v = m_inner.GetValue(target);
                if (v != null) return v;
                if (m_type == typeof(string)) return "";
                return m_type.IsArray ? Array.CreateInstance(m_type.GetElementType(), 0) : Activator.CreateInstance(m_type);
            }
        }
    }
}
