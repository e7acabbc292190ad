// Stand-in for UnityEngine's Gradient (blend mode): colour keys and alpha keys are interpolated
// separately and linearly, time clamped to the first and last key.
namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Gradient
    {
        // Unity's default gradient: white, opaque.
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        // Keys are kept sorted by time, as Unity does.
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = colorKeys != null ? (GradientColorKey[])colorKeys.Clone() : new GradientColorKey[0];
            System.Array.Sort(m_ColorKeys, (p, q) => p.time.CompareTo(q.time));
            m_AlphaKeys = alphaKeys != null ? (GradientAlphaKey[])alphaKeys.Clone() : new GradientAlphaKey[0];
            System.Array.Sort(m_AlphaKeys, (p, q) => p.time.CompareTo(q.time));
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            var ck = m_ColorKeys;
            if (ck.Length > 0)
            {
                int i = Segment(ck.Length, k => ck[k].time, time);
                if (i < 0) c = ck[0].color;
                else if (i >= ck.Length - 1) c = ck[ck.Length - 1].color;
                else c = Color.Lerp(ck[i].color, ck[i + 1].color, Fraction(ck[i].time, ck[i + 1].time, time));
            }
            var ak = m_AlphaKeys;
            if (ak.Length > 0)
            {
                int i = Segment(ak.Length, k => ak[k].time, time);
                if (i < 0) c.a = ak[0].alpha;
                else if (i >= ak.Length - 1) c.a = ak[ak.Length - 1].alpha;
                else c.a = Mathf.Lerp(ak[i].alpha, ak[i + 1].alpha, Fraction(ak[i].time, ak[i + 1].time, time));
            }
            return c;
        }

        // Index of the last key at or before time (keys sorted by time); -1 before the first.
        private static int Segment(int count, System.Func<int, float> keyTime, float time)
        {
            int i = -1;
            while (i + 1 < count && keyTime(i + 1) <= time)
            {
                i++;
            }
            return i;
        }

        private static float Fraction(float t0, float t1, float t)
        {
            return t1 > t0 ? (t - t0) / (t1 - t0) : 0f;
        }
    }
}
