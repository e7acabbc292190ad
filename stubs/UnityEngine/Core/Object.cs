// Stand-in for UnityEngine.Object: identity, Unity's null semantics for destroyed objects,
// Instantiate (deep clone of a GameObject hierarchy with its components, references inside the
// hierarchy pointed at the clones), Destroy (deferred to the end of the frame) and DestroyImmediate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal int m_id = System.Threading.Interlocked.Increment(ref s_nextId);
        internal bool m_destroyed;
        string m_name = "";

        public string name
        {
            get { return this is Component c ? (c.m_go is null ? null : c.m_go.name) : m_name; }
            set { if (this is Component c) { if (!(c.m_go is null)) c.m_go.name = value; } else m_name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_id; }

        static bool IsNull(Object o) { return o is null || o.m_destroyed; }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_destroyed;
        }

        public override int GetHashCode() { return m_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Called by DestroyImmediate and by the deferred destroy at the end of the frame.
        internal virtual void DestroyNow() { m_destroyed = true; }

        public static void Destroy(Object obj) { if (obj) Player.ScheduleDestroy(obj); }

        public static void DestroyImmediate(Object obj) { if (obj) obj.DestroyNow(); }

        /// <summary>
        /// The body is empty in this stub. Unity marks the target, or the GameObject of a
        /// component, so that it survives a scene load. Here nothing is recorded, and Player.Reset
        /// still destroys the object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Player.LiveObjects(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Player.LiveObjects(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, position, rotation);
        }

        internal Object CloneShallow() { return (Object)MemberwiseClone(); }

        internal void NewIdentity()
        {
            m_id = System.Threading.Interlocked.Increment(ref s_nextId);
            m_destroyed = false;
        }
    }

    // The copying behind Instantiate and prefab variants.
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original is null || original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo is null)
            {
                var copy = original.CloneShallow();
                copy.NewIdentity();
                copy.name = original.name + "(Clone)";
                CopyCollections(copy);
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(srcGo, false, map);
            root.name = srcGo.name + "(Clone)";
            Transform st = srcGo.transform, rt = root.transform;
            if (parent is null || worldStays)
            {
                Vector3 wp = st.position;
                Quaternion wr = st.rotation;
                if (!(parent is null)) rt.RawSetParent(parent);
                rt.position = wp;
                rt.rotation = wr;
                if (!(parent is null)) rt.localScale = Transform.Div(st.lossyScale, parent.lossyScale);
            }
            else rt.RawSetParent(parent);
            if (pos.HasValue) rt.position = pos.Value;
            if (rot.HasValue) rt.rotation = rot.Value;
            if (root.activeInHierarchy) Player.Wake(root.CollectBehaviours());
            return original is GameObject ? root : (Object)map[original];
        }

        // Copies a hierarchy. Nothing is woken: the caller does that for live copies.
        internal static GameObject CloneTree(GameObject src, bool template, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneNode(src, null, template, map, pairs);
            foreach (var p in pairs)
            {
                if (p.Key is Transform st) ((Transform)p.Value).CopyLocal(st);
                if (p.Key is Behaviour sb) ((Behaviour)p.Value).m_enabled = sb.m_enabled;
                CopyFields(p.Key, p.Value, map, 0);
            }
            return root;
        }

        static GameObject CloneNode(GameObject src, Transform parent, bool template, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform, template);
            dst.m_active = src.m_active;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.hideFlags = src.hideFlags;
            map[src] = dst;
            map[src.transform] = dst.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, dst.transform));
            if (!(parent is null)) dst.transform.RawSetParent(parent);
            for (int i = 1; i < src.m_comps.Count; i++)
            {
                var sc = src.m_comps[i];
                var dc = Create(sc.GetType());
                dst.Attach(dc);
                map[sc] = dc;
                pairs.Add(new KeyValuePair<Component, Component>(sc, dc));
            }
            foreach (var child in src.transform.m_children)
                CloneNode(child.gameObject, dst.transform, template, map, pairs);
            return dst;
        }

        internal static Component Create(Type t)
        {
            try { return (Component)Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return (Component)RuntimeHelpers.GetUninitializedObject(t); }
        }

        static bool IsCoreBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject) || t == typeof(object);
        }

        // Instance fields of the class chain below the stand-in's core classes, minus [NonSerialized]
        // fields and delegates (Unity does not copy those: the clone keeps its constructor's values).
        static FieldInfo[] CopyableFields(Type type)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(type, out var cached)) return cached;
                var list = new List<FieldInfo>();
                // Private fields without [SerializeField] are gathered too, so Instantiate copies
                // them into the clone. Unity's Instantiate copies through its serializer, which
                // skips such fields, so in Unity the clone keeps the values its constructor gave
                // them.
                for (var t = type; t != null && !IsCoreBase(t); t = t.BaseType)
                    foreach (var f in t.GetFields(Fields))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                            list.Add(f);
                return s_fields[type] = list.ToArray();
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in CopyableFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        // Values are copied the way Unity's serializer would: Objects are remapped into the clone,
        // arrays, lists, dictionaries and [Serializable] classes are copied, other references shared.
        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            var t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth));
                return nl;
            }
            // Dictionaries are copied into the clone here. Unity's serializer does not copy
            // dictionaries, and it does not copy instances of classes that lack [Serializable]. In
            // Unity the clone keeps its own constructor's values for those fields, while this code
            // shares the original's instance of a non-Serializable class.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in (IDictionary)v) nd[CopyValue(e.Key, map, depth)] = CopyValue(e.Value, map, depth);
                return nd;
            }
            if (depth < 10 && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                object n;
                try { n = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(t); }
                map[v] = n;
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        // For Instantiate of assets (Material, Texture2D, ...): a member-wise copy whose arrays, lists
        // and dictionaries are not shared with the original.
        static void CopyCollections(Object copy)
        {
            for (var t = copy.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    var v = f.GetValue(copy);
                    if (v is Array a) f.SetValue(copy, a.Clone());
                    else if (v is IList || v is IDictionary)
                    {
                        var vt = v.GetType();
                        if (vt.IsGenericType && (vt.GetGenericTypeDefinition() == typeof(List<>) || vt.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
                            f.SetValue(copy, Activator.CreateInstance(vt, v));
                    }
                }
        }
    }
}
