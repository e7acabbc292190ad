// Stand-in for UnityEngine.Resources and ScriptableObject. Load reads Player.ResourcesPath
// (<app base>/Resources): .png as Texture2D or Sprite, .wav as AudioClip, .ttf as Font,
// .asset.json as a ScriptableObject ({"type": "ClassName", field: value, ...}) and .prefab.json as a
// GameObject prefab (format in DESIGN.md). Prefabs load as inactive templates: nothing runs on them
// until Instantiate. Loaded assets are cached; a path with no file gives null.
//
// Prefab node: { "name", "active", "components": [ { "type": "ClassName", field: value } ],
// "children": [ nodes ] }. Variant: { "base": "OtherPrefab", "remove": ["child/path"],
// "set": { "child/path" (or "" for the root): { "components": [ { "type", field: value } ] } } }
// where each component entry sets fields of that node's component of that type (added when missing).
// A value is a number, string, bool, enum name, [x, y] (Vector2), [r, g, b(, a)] (Color), an array,
// "@path/from/root" or "res:path".
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)Activator.CreateInstance(typeof(T), true);
            Player.Send(so, "Awake");
            Player.Send(so, "OnEnable");
            return so;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (type == typeof(GameObject))
                return Cached(path, "prefab", ".prefab.json", f => LoadPrefab(f, path));
            if (type == typeof(Sprite))
                return Cached(path, "sprite", ".png", f =>
                {
                    // The sprite builds its own texture, cached apart from Load<Texture2D> of the
                    // same path, so the two are different objects; in Unity a sprite's texture is
                    // that same texture asset.
                    var tex = LoadTexture(f, path);
                    // Each sprite covers the whole texture with a centred pivot; Unity takes the
                    // rect, pivot and pixels per unit from the texture's import settings.
                    var s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    s.name = tex.name;
                    return s;
                });
            // A request for Object, or any other base of Texture2D, lands here and finds only a
            // .png texture; Unity returns whatever asset is at the path.
            if (type.IsAssignableFrom(typeof(Texture2D)))
                return Cached(path, "texture", ".png", f => LoadTexture(f, path));
            if (type == typeof(AudioClip))
                return Cached(path, "audio", ".wav", f => AudioClip.FromWav(AssetName(path), File.ReadAllBytes(f)));
            // The .ttf file only has to exist: its bytes are never read and the Font carries just
            // the file name, unlike Unity, which loads the font data.
            if (type == typeof(Font))
                return Cached(path, "font", ".ttf", f => new Font(AssetName(path)));
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = Cached(path, "asset", ".asset.json", f => LoadAsset(f, path));
                return type.IsInstanceOfType(so) ? so : null;
            }
            // Any other requested type, such as a TextAsset or a Material, gives null here even
            // when a file of that name exists, whereas Unity loads those types.
            return null;
        }

        /// <summary>
        /// Only forgets the cached copy: the object itself is left as it is, and the next Load
        /// builds a new one. It also accepts a prefab GameObject, which Unity's UnloadAsset
        /// refuses.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var kv in new List<KeyValuePair<string, Object>>(s_cache))
                if (ReferenceEquals(kv.Value, assetToUnload)) s_cache.Remove(kv.Key);
        }

        /// <summary>
        /// Reports completion at once without unloading anything, cached assets included; Unity
        /// frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        internal static void ClearCache() { s_cache.Clear(); }

        static string AssetName(string path) { return Path.GetFileName(path); }

        static Object Cached(string path, string kind, string ext, Func<string, Object> load)
        {
            var key = kind + ":" + path;
            if (s_cache.TryGetValue(key, out var o) && o) return o;
            var file = FindFile(path + ext);
            if (file == null) return null;
            o = load(file);
            if (o != null) s_cache[key] = o;
            return o;
        }

        // Resources paths are case-insensitive in Unity; so is the lookup here.
        static string FindFile(string relative)
        {
            var root = Player.ResourcesPath;
            var exact = Path.Combine(root, relative);
            if (File.Exists(exact)) return exact;
            var dir = root;
            var parts = relative.Replace('\\', '/').Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string found = null;
                var entries = i == parts.Length - 1 ? Directory.GetFiles(dir) : Directory.GetDirectories(dir);
                foreach (var e in entries)
                    if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase)) { found = e; break; }
                if (found == null) return null;
                dir = found;
            }
            return dir;
        }

        static Texture2D LoadTexture(string file, string path)
        {
            var tex = new Texture2D(2, 2);
            tex.LoadImage(File.ReadAllBytes(file));
            tex.name = AssetName(path);
            return tex;
        }

        static Object LoadAsset(string file, string path)
        {
            var j = JObject.Parse(File.ReadAllText(file));
            var type = FindType((string)j["type"], typeof(ScriptableObject));
            if (type == null)
            {
                Debug.LogError("Resources: unknown ScriptableObject type '" + j["type"] + "' in " + file);
                return null;
            }
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = AssetName(path);
            var ctx = new PrefabContext();
            foreach (var p in j.Properties())
                if (p.Name != "type") ctx.SetMember(so, p.Name, p.Value);
            Player.Send(so, "Awake");
            Player.Send(so, "OnEnable");
            return so;
        }

        // ---- prefabs ----

        static GameObject LoadPrefab(string file, string path)
        {
            var j = JObject.Parse(File.ReadAllText(file));
            var ctx = new PrefabContext();
            GameObject root;
            if (j["base"] != null)
            {
                var basePrefab = Load<GameObject>((string)j["base"]);
                if (basePrefab == null)
                {
                    Debug.LogError("Resources: prefab variant " + path + " names a missing base " + j["base"]);
                    return null;
                }
                root = Cloner.CloneTree(basePrefab, true, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                ctx.root = root;
                if (j["remove"] is JArray remove)
                    foreach (var r in remove)
                    {
                        var t = root.transform.Find((string)r);
                        if (t != null && !ReferenceEquals(t, root.transform)) Object.DestroyImmediate(t.gameObject);
                        else Debug.LogWarning("Resources: " + path + " cannot remove missing node " + r);
                    }
                if (j["set"] is JObject set)
                    foreach (var p in set.Properties())
                    {
                        var t = p.Name.Trim('/', '.').Length == 0 ? root.transform : root.transform.Find(p.Name);
                        if (t == null) Debug.LogWarning("Resources: " + path + " sets missing node " + p.Name);
                        else ctx.ApplyNode(t.gameObject, (JObject)p.Value, false);
                    }
            }
            else
            {
                root = ctx.Build(j, null);
            }
            ctx.ApplyFields();
            root.name = AssetName(path);
            return root;
        }

        internal static Type FindType(string name, Type baseType)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_types)
            {
                var key = baseType.Name + ":" + name;
                if (s_types.TryGetValue(key, out var cached)) return cached;
                Type found = null;
                var asms = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var a in asms)
                {
                    var t = a.GetType(name, false);
                    if (t != null && baseType.IsAssignableFrom(t)) { found = t; break; }
                }
                var home = baseType.Assembly.GetName().Name;
                for (int i = 0; found == null && i < asms.Length; i++)
                {
                    // A subclass lives in the base's assembly or one referencing it; scanning the others is slow.
                    if (asms[i] != baseType.Assembly && Array.TrueForAll(asms[i].GetReferencedAssemblies(), r => r.Name != home)) continue;
                    Type[] types;
                    try { types = asms[i].GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    catch (NotSupportedException) { continue; }
                    foreach (var t in types)
                        if (t != null && t.Name == name && baseType.IsAssignableFrom(t)) { found = t; break; }
                }
                if (found != null) s_types[key] = found;
                return found;
            }
        }

        // Builds template nodes, then sets fields once every node exists (for "@path" references).
        sealed class PrefabContext
        {
            internal GameObject root;
            readonly List<KeyValuePair<object, JObject>> m_pending = new List<KeyValuePair<object, JObject>>();

            internal GameObject Build(JObject node, Transform parent)
            {
                bool rect = parent is RectTransform;
                var comps = node["components"] as JArray;
                var types = new List<Type>();
                if (comps != null)
                    foreach (JObject c in comps)
                    {
                        var t = FindType((string)c["type"], typeof(Component));
                        if (t == null) Debug.LogError("Resources: unknown component type '" + c["type"] + "'");
                        types.Add(t);
                        if (t == typeof(RectTransform) || (t != null && GameObject.NeedsRect(t))) rect = true;
                    }
                var go = new GameObject((string)node["name"] ?? "GameObject", rect, true);
                if (root == null) root = go;
                if (parent != null) go.transform.RawSetParent(parent);
                ApplyNode(go, node, true, types);
                if (node["children"] is JArray children)
                    foreach (JObject ch in children) Build(ch, go.transform);
                return go;
            }

            internal void ApplyNode(GameObject go, JObject node, bool fresh, List<Type> types = null)
            {
                if (node["active"] != null) go.m_active = (bool)node["active"];
                if (!(node["components"] is JArray comps)) return;
                var claimed = new HashSet<Component>();
                for (int i = 0; i < comps.Count; i++)
                {
                    var entry = (JObject)comps[i];
                    var t = types != null ? types[i] : FindType((string)entry["type"], typeof(Component));
                    if (t == null) continue;
                    Component c;
                    if (t == typeof(Transform) || t == typeof(RectTransform))
                        c = t == typeof(RectTransform) ? go.EnsureRect() : go.transform;
                    else
                    {
                        c = go.m_comps.Find(x => !claimed.Contains(x) && (fresh ? x.GetType() == t : t.IsInstanceOfType(x)));
                        if (c == null) c = go.AddComponent(t);
                    }
                    if (c == null) continue;
                    claimed.Add(c);
                    m_pending.Add(new KeyValuePair<object, JObject>(c, entry));
                }
            }

            internal void ApplyFields()
            {
                foreach (var p in m_pending)
                    foreach (var prop in p.Value.Properties())
                        if (prop.Name != "type") SetMember(p.Key, prop.Name, prop.Value);
                m_pending.Clear();
            }

            // A public or [SerializeField] field of the class chain, else a settable property.
            internal void SetMember(object target, string name, JToken value)
            {
                const BindingFlags all = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                try
                {
                    for (var t = target.GetType(); t != null; t = t.BaseType)
                    {
                        var f = t.GetField(name, all);
                        if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        {
                            f.SetValue(target, Convert(value, f.FieldType));
                            return;
                        }
                    }
                    foreach (var p in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (p.Name == name && p.CanWrite && p.GetIndexParameters().Length == 0)
                        {
                            p.SetValue(target, Convert(value, p.PropertyType));
                            return;
                        }
                    Debug.LogWarning("Resources: " + target.GetType().Name + " has no member '" + name + "'");
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    Debug.LogError("Resources: cannot set " + target.GetType().Name + "." + name + ": " + (e.InnerException ?? e).Message);
                }
            }

            object Convert(JToken v, Type t)
            {
                if (v.Type == JTokenType.String)
                {
                    var s = (string)v;
                    if (typeof(Object).IsAssignableFrom(t))
                    {
                        if (s.StartsWith("res:")) return Load(s.Substring(4), t);
                        if (s.StartsWith("@")) return Reference(s.Substring(1), t);
                    }
                    if (t.IsEnum) return Enum.Parse(t, s, true);
                }
                if (v is JArray a)
                {
                    if (t == typeof(Vector2)) return new Vector2(F(a, 0), F(a, 1));
                    if (t == typeof(Color)) return new Color(F(a, 0), F(a, 1), F(a, 2), a.Count > 3 ? F(a, 3) : 1f);
                    if (t.IsArray)
                    {
                        var arr = Array.CreateInstance(t.GetElementType(), a.Count);
                        for (int i = 0; i < a.Count; i++) arr.SetValue(Convert(a[i], t.GetElementType()), i);
                        return arr;
                    }
                }
                return v.ToObject(t);
            }

            static float F(JArray a, int i) { return i < a.Count ? (float)a[i] : 0f; }

            // "@path/from/root": that node's GameObject, or its component of the wanted type.
            object Reference(string path, Type t)
            {
                var node = root == null ? null : (path.Length == 0 ? root.transform : root.transform.Find(path));
                if (node == null)
                {
                    Debug.LogWarning("Resources: prefab reference @" + path + " not found");
                    return null;
                }
                if (t == typeof(GameObject) || t == typeof(Object)) return node.gameObject;
                return node.gameObject.GetComponent(t);
            }
        }
    }
}
