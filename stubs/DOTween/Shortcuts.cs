// Stand-in for DOTween's shortcut extensions (ShortcutExtensions on Transform/Component) and the UI
// module (DOTweenModuleUI on Graphic/RectTransform). Each tween's target is the receiver, so
// DOKill on a component kills only the tweens started on that exact object, as in DOTween.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3, Vector3, VectorOptions> V3(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, g, s, end, duration, v => v, Vector3.LerpUnclamped);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.position, x => target.position = x, endValue, duration);
        }

        // Fast takes the shortest way per axis; FastBeyond360 goes the full angle difference (0 -> 360 = one turn).
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, () => target.localRotation, x => target.localRotation = x,
                endValue, duration, q => q.eulerAngles, (a, b, t) => Quaternion.Euler(Vector3.LerpUnclamped(a, b, t)))
            {
                adjustEnd = mode == RotateMode.Fast ? (Func<Vector3, Vector3, Vector3>)ShortestEnd : null,
            };
        }

        static Vector3 ShortestEnd(Vector3 start, Vector3 end)
        {
            return new Vector3(start.x + Delta(start.x, end.x), start.y + Delta(start.y, end.y), start.z + Delta(start.z, end.z));
        }

        static float Delta(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return new ShakeTweener(target, () => target.localScale, x => target.localScale = x, duration,
                new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        // Kills the tweens whose target is exactly this object; returns how many.
        public static int DOKill(this Component target, bool complete = false) { return TweenManager.Kill(target, complete); }
    }

    // Shake: random offsets around the start value, decaying when fadeOut, ending exactly at the start.
    internal sealed class ShakeTweener : Tweener
    {
        /// <summary>
        /// This stub seeds the generator with a fixed number and reseeds it on every Player reset,
        /// so a shake takes the same path on each run. DOTween's shake draws from Unity's random
        /// generator instead.
        /// </summary>
        static System.Random s_random = new System.Random(12345);
        readonly DOGetter<Vector3> m_getter;
        readonly DOSetter<Vector3> m_setter;
        readonly Vector3 m_strength;
        readonly int m_vibrato;
        readonly float m_randomness;
        readonly bool m_fadeOut;
        Vector3 m_start;
        Vector3[] m_points;
        static ShakeTweener() { Player.Resetting += () => s_random = new System.Random(12345); }

        internal ShakeTweener(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength,
            int vibrato, float randomness, bool fadeOut)
        {
            this.target = target;
            this.duration = duration;
            m_getter = getter;
            m_setter = setter;
            m_strength = strength;
            m_vibrato = vibrato;
            m_randomness = randomness;
            m_fadeOut = fadeOut;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            m_start = m_getter();
            int n = Math.Max(2, (int)(m_vibrato * duration));
            m_points = new Vector3[n + 1];
            // In this stub randomness blends a sign that alternates per point with noise: 90 gives
            // jitter 0.5, so each axis is sign*0.5 plus 0.5 times noise in [-1, 1]. In DOTween
            // randomness is instead an angle in degrees by which each shake direction may turn.
            float jitter = Mathf.Clamp01(m_randomness / 180f);
            for (int i = 1; i < n; i++)
            {
                float decay = m_fadeOut ? 1f - (float)i / n : 1f;
                float sign = i % 2 == 1 ? 1f : -1f;
                var d = new Vector3(R(sign, jitter), R(sign, jitter), R(sign, jitter));
                m_points[i] = Vector3.Scale(m_strength, d) * decay;
            }
        }

        float R(float sign, float jitter) { return sign * (1f - jitter) + jitter * ((float)s_random.NextDouble() * 2f - 1f); }

        internal override void Apply(float t)
        {
            t = Mathf.Clamp01(t);
            float f = t * (m_points.Length - 1);
            int i = Math.Min((int)f, m_points.Length - 2);
            m_setter(m_start + Vector3.LerpUnclamped(m_points[i], m_points[i + 1], f - i));
        }
    }

    public static class DOTweenModuleUI
    {
        // Only the alpha moves; the colour's other channels are kept as they are at each step.
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, x => target.color = x,
                new Color(0f, 0f, 0f, endValue), duration, c => c,
                (a, b, t) => { var c = target.color; c.a = Mathf.LerpUnclamped(a.a, b.a, t); return c; });
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, x => target.color = x,
                endValue, duration, c => c, Color.LerpUnclamped);
        }

        static TweenerCore<Vector2, Vector2, VectorOptions> V2(object target, DOGetter<Vector2> g, DOSetter<Vector2> s, Vector2 end, float duration,
            Func<Vector2, Vector2, float, Vector2> lerp)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, g, s, end, duration, v => v, lerp);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return V2(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, Vector2.LerpUnclamped);
        }

        // Only y moves; x is kept as it is at each step.
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return V2(target, () => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(0f, endValue), duration,
                (a, b, t) =>
                {
                    float y = Mathf.LerpUnclamped(a.y, b.y, t);
                    return new Vector2(target.anchoredPosition.x, snapping ? Mathf.Round(y) : y);
                });
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return V2(target, () => target.sizeDelta, x => target.sizeDelta = x, endValue, duration, Vector2.LerpUnclamped);
        }
    }
}
