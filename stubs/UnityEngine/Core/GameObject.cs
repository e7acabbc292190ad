// Stand-in for UnityEngine.GameObject: components (Transform or RectTransform first), activation
// through the hierarchy (Awake/OnEnable/OnDisable run as in Unity), lookup of components and objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_comps = new List<Component>();
        internal bool m_active = true;
        internal bool m_template;   // part of a Resources prefab: never active, not in the scene
        bool m_dying;

        /// <summary>
        /// Any string is accepted as a tag, while Unity throws when a tag that is not defined in
        /// the project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, false) { }

        public GameObject(string name, params Type[] components)
            : this(name, components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0, false)
        {
            if (components == null) return;
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool rect, bool template)
        {
            this.name = name;
            m_template = template;
            var t = rect ? new RectTransform() : new Transform();
            t.m_go = this;
            m_comps.Add(t);
            if (!template) Player.Register(this);
        }

        public Transform transform { get { return (Transform)m_comps[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy { get { return !m_template && !m_destroyed && ActiveChain; } }

        // activeSelf of this object and all its parents (also for prefab templates).
        internal bool ActiveChain
        {
            get
            {
                for (var t = transform; !(t is null); t = t.m_parent)
                    if (!t.gameObject.m_active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_active == value || m_destroyed) return;
            bool before = activeInHierarchy;
            m_active = value;
            if (before != activeInHierarchy) Player.HierarchyActiveChanged(this, !before);
        }

        internal void Attach(Component c)
        {
            c.m_go = this;
            m_comps.Add(c);
            if (!m_template && c is MonoBehaviour mb) Player.Register(mb);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (m_destroyed || componentType == null) return null;
            if (componentType == typeof(Transform)) return transform;
            if (componentType == typeof(RectTransform)) return EnsureRect();
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType.FullName);
                return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var r in rc.m_Types)
                    if (r != null && !r.IsAbstract && GetComponent(r) == null) AddComponent(r);
            if (NeedsRect(componentType)) EnsureRect();
            var c = Cloner.Create(componentType);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Player.Wake(new List<MonoBehaviour> { mb });
            return c;
        }

        // UI components live on RectTransforms (Unity's Graphic and Canvas require one).
        internal static bool NeedsRect(Type t)
        {
            if (t == typeof(Canvas)) return true;
            for (; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.UI") return true;
            return false;
        }

        // Replaces a plain Transform by a RectTransform, keeping parent, children and local values.
        internal RectTransform EnsureRect()
        {
            if (transform is RectTransform have) return have;
            var old = transform;
            var rt = new RectTransform();
            rt.m_go = this;
            m_comps[0] = rt;
            rt.m_rot = old.m_rot;
            rt.m_scale = old.m_scale;
            rt.m_parent = old.m_parent;
            if (!(old.m_parent is null)) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            foreach (var ch in old.m_children) { ch.m_parent = rt; rt.m_children.Add(ch); }
            old.m_children.Clear();
            rt.localPosition = old.m_pos;
            old.m_destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_comps) if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_comps) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || ActiveChain) CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            foreach (var c in m_comps) if (c is T t) list.Add(t);
            foreach (var ch in transform.m_children)
                if (includeInactive || ch.gameObject.m_active) ch.gameObject.CollectInChildren(list, includeInactive);
        }

        // MonoBehaviours of this object and its children, in hierarchy order.
        internal List<MonoBehaviour> CollectBehaviours()
        {
            var list = new List<MonoBehaviour>();
            CollectInChildren(list, true);
            return list;
        }

        /// <summary>
        /// Matches the whole name only. Unity's Find also treats a name containing '/' as a path
        /// through the hierarchy, which here finds nothing unless an object carries that exact
        /// name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Player.LiveGameObjects()) if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_destroyed || m_dying) return;
            m_dying = true;
            var mbs = CollectBehaviours();
            foreach (var mb in mbs) mb.Disable();
            foreach (var mb in mbs) mb.CallOnDestroy();
            if (!(transform.m_parent is null)) transform.RawSetParent(null);
            MarkDestroyed();
        }

        void MarkDestroyed()
        {
            foreach (var ch in transform.m_children.ToArray()) ch.gameObject.MarkDestroyed();
            foreach (var c in m_comps)
            {
                c.m_destroyed = true;
                if (c is MonoBehaviour mb) Player.Unregister(mb);
            }
            m_destroyed = true;
            Player.Unregister(this);
        }
    }
}
