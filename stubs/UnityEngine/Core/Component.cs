// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: component lookups, enabled
// state, the message lifecycle (Awake, OnEnable, Start, OnDisable, OnDestroy found by reflection),
// coroutines and Invoke timers (run by Player).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_go;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go is null ? null : m_go.transform; } }
        /// <summary>
        /// Any string is stored as the tag; Unity throws when a tag that is not defined in the
        /// project's tag list is set.
        /// </summary>
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }

        public T GetComponent<T>() { return m_go is null ? default(T) : m_go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_go?.GetComponent(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_go.GetComponentsInChildren<T>(includeInactive); }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (this is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (this is MonoBehaviour mb)
            {
                mb.Disable();
                mb.CallOnDestroy();
                Player.Unregister(mb);
            }
            m_go?.m_comps.Remove(this);
            m_destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                (this as MonoBehaviour)?.UpdateEnabledState();
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && !(m_go is null) && m_go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_onEnabled, m_started, m_startQueued, m_destroyCalled;

        public MonoBehaviour() { }

        internal void CallAwake()
        {
            if (m_awoken || m_destroyed || !m_go.activeInHierarchy) return;
            m_awoken = true;
            Player.Send(this, "Awake");
        }

        // Runs OnEnable or OnDisable when the component's active state changed.
        internal void UpdateEnabledState()
        {
            bool should = m_awoken && !m_destroyed && m_enabled && m_go.activeInHierarchy;
            if (should && !m_onEnabled)
            {
                m_onEnabled = true;
                Player.Send(this, "OnEnable");
                if (!m_started && !m_startQueued) Player.QueueStart(this);
            }
            else if (!should && m_onEnabled) Disable();
        }

        internal void Disable()
        {
            if (!m_onEnabled) return;
            m_onEnabled = false;
            Player.Send(this, "OnDisable");
        }

        internal void CallOnDestroy()
        {
            Player.StopCoroutines(this, null);
            Player.CancelInvokes(this);
            if (!m_awoken || m_destroyCalled) return;
            m_destroyCalled = true;
            Player.Send(this, "OnDestroy");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_go is null || !m_go.activeInHierarchy || m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Player.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) Player.StopCoroutines(this, routine); }

        public void Invoke(string methodName, float time) { Player.AddInvoke(this, methodName, time); }

        public void CancelInvoke() { Player.CancelInvokes(this); }

        public static void print(object message) { Debug.Log(message); }
    }
}
