// Stand-in for Unity's player loop, driven by the host (stand-in only API: UnityEngine.Player).
// Tick(dt) runs one frame: Time, Start, Update, Invoke timers, coroutines, FrameUpdate (tweens,
// animation), LateUpdate, end-of-frame waits, deferred destroys. Also Time and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public static event Action<float> FrameUpdate;
        public static event Action Resetting;

        static readonly Vector2 DefaultScreen = new Vector2(1920f, 1080f);
        static Rect? s_safeArea;
        static string s_dataRoot;

        public static Vector2 ScreenSize { get; set; } = DefaultScreen;
        public static Rect SafeArea
        {
            get { return s_safeArea ?? new Rect(0f, 0f, ScreenSize.x, ScreenSize.y); }
            set { s_safeArea = value; }
        }
        public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Returned by Camera.main when set (and alive); otherwise the enabled camera tagged MainCamera.
        public static Camera MainCamera { get; set; }
        public static readonly List<string> OpenedUrls = new List<string>();
        // Exceptions thrown by scripts in messages, coroutines and Invoke (Unity logs and goes on).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Root of Application's data paths: set here, else env UNITY_STUB_DATA, else <temp>/unity-stub.
        public static string DataRoot
        {
            get
            {
                if (!string.IsNullOrEmpty(s_dataRoot)) return s_dataRoot;
                var env = Environment.GetEnvironmentVariable("UNITY_STUB_DATA");
                return string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "unity-stub") : env;
            }
            set { s_dataRoot = value; }
        }

        // Folder Resources.Load reads.
        internal static string ResourcesPath { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        // ---- frame loop ----

        static readonly List<GameObject> s_live = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<Object> s_destroys = new List<Object>();

        public static void Tick(float dt = 1f / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = dt;
            Time.s_time += dt;

            foreach (var mb in s_startQueue.ToArray())
            {
                if (mb.m_destroyed) { s_startQueue.Remove(mb); continue; }
                if (!mb.m_onEnabled) continue;
                s_startQueue.Remove(mb);
                mb.m_startQueued = false;
                mb.m_started = true;
                if (Send(mb, "Start") is IEnumerator routine && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
            }
            SendAll("Update");
            RunInvokes();
            ResumeCoroutines(false);
            if (FrameUpdate != null)
                foreach (Action<float> h in FrameUpdate.GetInvocationList())
                {
                    try { h(dt); }
                    catch (Exception e) { Report(e); }
                }
            SendAll("LateUpdate");
            ResumeCoroutines(true);
            foreach (var d in s_destroys.ToArray())
            {
                s_destroys.Remove(d);
                Object.DestroyImmediate(d);
            }
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Tick(dt);
        }

        // Ticks until the condition holds (true) or the time runs out (false).
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float dt = 1f / 60f)
        {
            for (double t = 0; !condition(); t += dt)
            {
                if (t >= maxSeconds - 1e-6) return false;
                Tick(dt);
            }
            return true;
        }

        // Destroys every object, drops coroutines and timers, resets Time and the settings (except
        // DataRoot), clears the recorded lists, then raises Resetting.
        public static void Reset()
        {
            foreach (var go in s_live.ToArray())
                if (go.transform.m_parent is null) Object.DestroyImmediate(go);
            s_live.Clear();
            s_behaviours.Clear();
            s_startQueue.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            Time.s_time = 0;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            ScreenSize = DefaultScreen;
            s_safeArea = null;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            MainCamera = null;
            OpenedUrls.Clear();
            Exceptions.Clear();
            AudioSource.Played.Clear();
            AudioListener.volume = 1f;
            Resources.ClearCache();
            Resetting?.Invoke();
        }

        // Raises OnApplicationPause(paused) on every live MonoBehaviour.
        public static void Pause(bool paused)
        {
            foreach (var mb in s_behaviours.ToArray())
            {
                var m = FindMessage(mb.GetType(), "OnApplicationPause", 1);
                if (m != null && !mb.m_destroyed) Call(mb, m, new object[] { paused });
            }
        }

        // ---- registry ----

        internal static void Register(GameObject go) { s_live.Add(go); }
        internal static void Unregister(GameObject go) { s_live.Remove(go); }
        internal static void Register(MonoBehaviour mb) { s_behaviours.Add(mb); }
        internal static void Unregister(MonoBehaviour mb) { s_behaviours.Remove(mb); s_startQueue.Remove(mb); }
        internal static IEnumerable<GameObject> LiveGameObjects() { return s_live.ToArray(); }

        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            foreach (var go in s_live.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_comps.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void ScheduleDestroy(Object obj) { s_destroys.Add(obj); }

        // ---- messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> s_messages = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived declaration of a message in the script's class chain, whatever its access.
        internal static MethodInfo FindMessage(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            lock (s_messages)
            {
                if (s_messages.TryGetValue(key, out var m)) return m;
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (mi.Name == name && mi.GetParameters().Length == argc && !mi.ContainsGenericParameters) { m = mi; break; }
                return s_messages[key] = m;
            }
        }

        internal static object Send(object target, string message)
        {
            var m = FindMessage(target.GetType(), message, 0);
            return m == null ? null : Call(target, m, null);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static void SendAll(string message)
        {
            foreach (var mb in s_behaviours.ToArray())
            {
                if (!mb.m_started || !mb.m_onEnabled || mb.m_destroyed) continue;
                var m = FindMessage(mb.GetType(), message, 0);
                if (m != null) Call(mb, m, null);
            }
        }

        internal static void QueueStart(MonoBehaviour mb)
        {
            mb.m_startQueued = true;
            s_startQueue.Add(mb);
        }

        // Awake for all, then OnEnable for all (hierarchy order).
        internal static void Wake(List<MonoBehaviour> list)
        {
            foreach (var mb in list) mb.CallAwake();
            foreach (var mb in list) if (mb.m_awoken) mb.UpdateEnabledState();
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            var list = go.CollectBehaviours();
            if (nowActive) { Wake(list); return; }
            foreach (var mb in list)
            {
                mb.UpdateEnabledState();
                if (!mb.m_go.activeInHierarchy) StopCoroutines(mb, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine which)
        {
            foreach (var c in s_coroutines)
                if (ReferenceEquals(c.owner, owner) && (which == null || ReferenceEquals(which, c)))
                    Finish(c);
            s_coroutines.RemoveAll(c => c.done);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            c.stack.Clear();
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Report(ex); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                if (Wait(c, e.Current)) return;
            }
        }

        // Sets what the coroutine waits for; false when it can go on at once.
        static bool Wait(Coroutine c, object y)
        {
            c.yieldFrame = Time.frameCount;
            c.condition = null;
            c.kind = WaitKind.Frame;
            switch (y)
            {
                case WaitForSeconds w:
                    c.kind = WaitKind.Time;
                    c.resumeAt = Time.s_time + w.m_Seconds;
                    return true;
                case WaitForEndOfFrame _:
                    c.kind = WaitKind.EndOfFrame;
                    return true;
                case Coroutine other:
                    if (other.done) return false;
                    c.kind = WaitKind.Condition;
                    c.condition = () => !other.done;
                    return true;
                case CustomYieldInstruction cy:
                    if (!cy.keepWaiting) return false;
                    c.kind = WaitKind.Condition;
                    c.condition = () => cy.keepWaiting;
                    return true;
                case YieldInstruction yi:
                    if (yi.KeepWaiting)
                    {
                        c.kind = WaitKind.Condition;
                        c.condition = () => yi.KeepWaiting;
                    }
                    return true;
                case IEnumerator nested:
                    c.stack.Push(nested);
                    return false;
                default:
                    return true;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.m_destroyed || !c.owner.m_go.activeInHierarchy) { Finish(c); continue; }
                bool ready;
                if (endOfFrame) ready = c.kind == WaitKind.EndOfFrame;
                else if (c.kind == WaitKind.Frame) ready = Time.frameCount > c.yieldFrame;
                else if (c.kind == WaitKind.Time) ready = Time.frameCount > c.yieldFrame && Time.s_time >= c.resumeAt - 1e-5;
                else if (c.kind == WaitKind.Condition)
                {
                    try { ready = !c.condition(); }
                    catch (Exception e) { Report(e); ready = true; }
                }
                else ready = false;
                if (ready) Step(c);
            }
            s_coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ----

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public double at;
            public bool cancelled;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, name = name, at = Time.s_time + Math.Max(0f, delay) });
        }

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            foreach (var i in s_invokes)
                if (ReferenceEquals(i.owner, owner)) i.cancelled = true;
            s_invokes.RemoveAll(i => i.cancelled);
        }

        static void RunInvokes()
        {
            foreach (var i in s_invokes.ToArray())
            {
                if (i.cancelled || i.at > Time.s_time + 1e-5) continue;
                if (i.owner.m_destroyed) { i.cancelled = true; continue; }
                if (!i.owner.m_go.activeInHierarchy) continue;
                i.cancelled = true;
                var m = FindMessage(i.owner.GetType(), i.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                else Call(i.owner, m, null);
            }
            s_invokes.RemoveAll(i => i.cancelled);
        }
    }

    internal enum WaitKind { Frame, Time, EndOfFrame, Condition }

    /// <summary>
    /// Only time, deltaTime and frameCount are given in this stub, and Player.Tick sets them rather
    /// than an engine clock. time comes from a double that grows by each tick's dt. There is no
    /// timeScale or unscaled time, unlike Unity.
    /// </summary>
    public static class Time
    {
        internal static double s_time;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction
    {
        // The coroutine runner keeps a coroutine waiting while this is true.
        internal virtual bool KeepWaiting => false;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unity's CustomYieldInstruction implements IEnumerator, with MoveNext returning keepWaiting.
    /// This one does not implement it, so it cannot be iterated by hand. It works only when
    /// yielded, and the coroutine runner then polls keepWaiting once per frame.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>
    /// Only isDone is given in this stub, and only internal code sets it. Unity's AsyncOperation
    /// also has progress, allowSceneActivation, priority and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        internal override bool KeepWaiting => !isDone;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal WaitKind kind;
        internal int yieldFrame;
        internal double resumeAt;
        internal Func<bool> condition;

        internal Coroutine() { }
        internal override bool KeepWaiting => !done;
    }
}
