// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent / UnityEvent<T0> with
// runtime listeners (AddListener, RemoveAllListeners, Invoke) as Unity runs them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized: a copy made by Instantiate (which copies the fields)
        // still points at the original's list, whose owner then differs, so the copy starts empty.
        sealed class Calls
        {
            internal UnityEventBase owner;
            internal readonly List<Delegate> list = new List<Delegate>();
        }

        [NonSerialized] Calls m_Calls;

        List<Delegate> Listeners
        {
            get
            {
                if (m_Calls == null || !ReferenceEquals(m_Calls.owner, this)) m_Calls = new Calls { owner = this };
                return m_Calls.list;
            }
        }

        internal void AddCall(Delegate call) { if (call != null) Listeners.Add(call); }

        public void RemoveAllListeners() { Listeners.Clear(); }

        // Listeners added or removed while invoking take effect on the next Invoke, as in Unity.
        // A listener whose target is a destroyed Object is skipped.
        internal Delegate[] PrepareInvoke()
        {
            var calls = Listeners.ToArray();
            int n = 0;
            foreach (var d in calls)
                if (!(d.Target is Object o) || o) calls[n++] = d;
            Array.Resize(ref calls, n);
            return calls;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void Invoke()
        {
            foreach (var d in PrepareInvoke()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var d in PrepareInvoke()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
