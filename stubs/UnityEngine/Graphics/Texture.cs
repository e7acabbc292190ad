// Stand-in for UnityEngine's Texture base class and the texture enums. Every texture here keeps
// its pixels on the CPU as a Color[] with row 0 at the bottom, as Unity's pixel API sees them;
// 8-bit formats store values rounded to 1/255, formats without alpha read back alpha 1.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGBAFloat = 20,
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7,
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;
        internal Color[] m_Pixels = new Color[0];
        // Set by the subclasses from their format.
        internal bool m_Quantize = true;
        internal bool m_NoAlpha;

        protected Texture()
        {
        }

        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        internal void Allocate(int w, int h)
        {
            if (w < 0 || h < 0)
            {
                throw new ArgumentException("Texture size must not be negative");
            }
            m_Width = w;
            m_Height = h;
            m_Pixels = new Color[w * h];
        }

        // The value the texture really holds after a write of c.
        internal Color Store(Color c)
        {
            if (m_Quantize)
            {
                c = (Color)(Color32)c;
            }
            if (m_NoAlpha)
            {
                c.a = 1f;
            }
            return c;
        }

        private static int Wrap(int i, int size, TextureWrapMode mode)
        {
            if (mode == TextureWrapMode.Clamp || size <= 0)
            {
                return i < 0 ? 0 : (i >= size ? size - 1 : i);
            }
            int r = i % size;
            return r < 0 ? r + size : r;
        }

        // A texel with the wrap mode applied to out-of-range coordinates.
        internal Color Texel(int x, int y, TextureWrapMode mode)
        {
            if (m_Width == 0 || m_Height == 0)
            {
                return Color.clear;
            }
            return m_Pixels[Wrap(y, m_Height, mode) * m_Width + Wrap(x, m_Width, mode)];
        }

        internal Color SampleBilinear(float u, float v, TextureWrapMode mode)
        {
            float fx = u * m_Width - 0.5f;
            float fy = v * m_Height - 0.5f;
            int x0 = Mathf.FloorToInt(fx);
            int y0 = Mathf.FloorToInt(fy);
            float tx = fx - x0;
            float ty = fy - y0;
            Color bottom = Color.LerpUnclamped(Texel(x0, y0, mode), Texel(x0 + 1, y0, mode), tx);
            Color top = Color.LerpUnclamped(Texel(x0, y0 + 1, mode), Texel(x0 + 1, y0 + 1, mode), tx);
            return Color.LerpUnclamped(bottom, top, ty);
        }

        // Sampling as the GPU does it, following filterMode.
        internal Color Sample(float u, float v, TextureWrapMode mode)
        {
            if (filterMode == FilterMode.Point)
            {
                return Texel(Mathf.FloorToInt(u * m_Width), Mathf.FloorToInt(v * m_Height), mode);
            }
            return SampleBilinear(u, v, mode);
        }
    }
}
