// Stand-in for DOTween's core (DG.Tweening): Tween / Tweener / TweenerCore, eases, loop types,
// DOTween.To and the settings/control extensions. Tweens are advanced by UnityEngine.Player.FrameUpdate:
// after the delay the start value is read, then the value goes from start to end over the duration
// with the ease, looping (Restart/Yoyo) as set; OnComplete runs after the last loop and an
// auto-killed tween is then dropped. A tween whose target was destroyed, or whose getter/setter
// throws, is killed (DOTween's safe mode).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// These option structs are empty here, while DOTween's own ones carry settings such as
    /// snapping; here they only fill the TPlugOptions slot of TweenerCore.
    /// </summary>
    public struct VectorOptions { }
    public struct QuaternionOptions { }
    public struct ColorOptions { }
    public struct FloatOptions { }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Value tween: T1 is the property type, T2 the type the start/end values are kept in.
    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal Func<T1, T2> toStart;
        internal Func<T2, T2, float, T1> lerp;
        internal Func<T2, T2, T2> adjustEnd;
        internal T2 startValue, endValue;

        internal TweenerCore(object target, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<T1, T2> toStart, Func<T2, T2, float, T1> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.toStart = toStart;
            this.lerp = lerp;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            startValue = toStart(getter());
            if (adjustEnd != null) endValue = adjustEnd(startValue, endValue);
        }

        internal override void Apply(float t) { setter(lerp(startValue, endValue, t)); }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only ten eases exist here, and Linear is the first value, while DOTween's Ease has many more
    /// (the Sine, Quad, Cubic, Expo, Circ, Elastic, Back and Bounce families and others) and begins
    /// with Unset, so numeric ease values differ.
    /// </summary>
    public enum Ease { Linear, InOutSine, OutQuad, InCubic, OutCubic, OutExpo, InBack, OutBack, InOutBack, OutBounce }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd; only Fast and FastBeyond360
    /// exist here, and nothing in this file reads them.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, delayDone, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal bool autoKill = true, playing = true, started, complete, active = true;
        internal TweenCallback onComplete;

        internal abstract void Startup();

        // t: the eased 0..1 progress inside the current loop (may overshoot for Back eases).
        internal abstract void Apply(float t);

        internal void Step(float dt)
        {
            if (!active || !playing || complete) return;
            if (target is UnityEngine.Object o && !o)
            {
                Kill(false);
                return;
            }
            try
            {
                if (delayDone < delay)
                {
                    delayDone += dt;
                    if (delayDone < delay) return;
                    dt = delayDone - delay;
                    delayDone = delay;
                }
                if (!started)
                {
                    started = true;
                    Startup();
                }
                position += dt;
                while (position >= duration)
                {
                    if (loops >= 0 && completedLoops + 1 >= loops)
                    {
                        Finish();
                        return;
                    }
                    completedLoops++;
                    position = duration > 0 ? position - duration : 0;
                    if (duration <= 0) break;
                }
                Render(position, completedLoops);
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween safe mode: tween killed after " + e.GetType().Name + ": " + e.Message);
                Kill(false);
            }
        }

        void Render(float pos, int loopIndex)
        {
            float p = duration > 0 ? pos / duration : 1f;
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) p = 1f - p;
            Apply(Eases.Evaluate(ease, p));
        }

        // Jumps to the end of the last loop, then OnComplete; an auto-killed tween is dropped.
        internal void Finish()
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            completedLoops = loops;
            position = duration;
            Render(duration, loops - 1);
            complete = true;
            if (autoKill) active = false;
            onComplete?.Invoke();
        }

        internal void Kill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst && !complete && loops >= 0) Finish(); // an infinite tween cannot complete
            active = false;
        }
    }

    public abstract class Tweener : Tween { }

    internal static class Eases
    {
        const float S = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InBack: return t * t * ((S + 1f) * t - S);
                case Ease.OutBack: t -= 1f; return t * t * ((S + 1f) * t + S) + 1f;
                case Ease.InOutBack:
                {
                    const float s2 = S * 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
                    t -= 2f;
                    return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
                }
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return -t * (t - 2f); // OutQuad
            }
        }
    }

    // Holds every live tween; advanced once per player frame, emptied on Player.Reset.
    internal static class TweenManager
    {
        static readonly List<Tween> s_tweens = new List<Tween>();

        static TweenManager()
        {
            Player.FrameUpdate += Update;
            Player.Resetting += () =>
            {
                foreach (var t in s_tweens) t.active = false;
                s_tweens.Clear();
            };
        }

        internal static void Add(Tween t) { s_tweens.Add(t); }

        static void Update(float dt)
        {
            foreach (var t in s_tweens.ToArray()) t.Step(dt);
            s_tweens.RemoveAll(t => !t.active);
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (var t in s_tweens.ToArray())
            {
                if (t.active && target != null && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            s_tweens.RemoveAll(t => !t.active);
            return n;
        }
    }

    public static class DOTween
    {
        /// <summary>
        /// Only the float overload of DOTween.To exists here; DOTween also has overloads for
        /// vectors, colours, quaternions and other value types.
        /// </summary>
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(null, getter, setter, endValue, duration, v => v, Mathf.LerpUnclamped);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        // -1 (or any negative) loops forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (!t.started)
            {
                t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started) t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Resumes a paused tween (a completed one stays completed, as in DOTween).
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static YieldInstruction WaitForCompletion(this Tween t) { return new WaitForTween(t); }
    }

    // Keeps a coroutine waiting until the tween completes or is killed.
    internal sealed class WaitForTween : YieldInstruction
    {
        readonly Tween m_tween;
        internal WaitForTween(Tween t) { m_tween = t; }
        internal override bool KeepWaiting => m_tween.active && !m_tween.complete;
    }
}
