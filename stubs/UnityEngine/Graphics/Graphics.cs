// Stand-in for UnityEngine's Graphics and GL: a small software renderer over the CPU pixels of
// RenderTexture.active. No shaders run: DrawTexture stamps the texture into the rect, tinted by
// the material's colour ("_Color") and alpha blended over the target (src over dst); Blit is a
// scaled copy; GL.Clear fills the target. Coordinates follow GL.LoadPixelMatrix.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GL
    {
        // Pixel matrix as (left, right, bottom, top); null means the target's own pixels, y up.
        internal static float[] s_Ortho;
        private static readonly Stack<float[]> s_Stack = new Stack<float[]>();

        static GL()
        {
            Player.Resetting += () =>
            {
                s_Ortho = null;
                s_Stack.Clear();
            };
        }

        public static void PushMatrix() { s_Stack.Push(s_Ortho); }

        public static void PopMatrix()
        {
            if (s_Stack.Count > 0)
            {
                s_Ortho = s_Stack.Pop();
            }
        }

        public static void LoadPixelMatrix(float left, float right, float bottom, float top)
        {
            s_Ortho = new[] { left, right, bottom, top };
        }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f)
        {
            RenderTexture rt = RenderTexture.active;
            if (!clearColor || rt == null)
            {
                return;
            }
            Color c = rt.Store(backgroundColor);
            for (int i = 0; i < rt.m_Pixels.Length; i++)
            {
                rt.m_Pixels[i] = c;
            }
        }
    }

    public static class Graphics
    {
        public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }

        // Scaled copy of source into dest (bilinear or point after source.filterMode); dest
        // becomes the active target, as in Unity.
        public static void Blit(Texture source, RenderTexture dest)
        {
            RenderTexture.active = dest;
            if (dest == null || source == null)
            {
                return;
            }
            var pixels = new Color[dest.m_Pixels.Length];
            for (int y = 0; y < dest.m_Height; y++)
            {
                for (int x = 0; x < dest.m_Width; x++)
                {
                    Color c = source.Sample((x + 0.5f) / dest.m_Width, (y + 0.5f) / dest.m_Height, TextureWrapMode.Clamp);
                    pixels[y * dest.m_Width + x] = dest.Store(c);
                }
            }
            dest.m_Pixels = pixels;
        }

        public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
        {
            RenderTexture rt = RenderTexture.active;
            if (rt == null || texture == null || screenRect.width == 0f || screenRect.height == 0f)
            {
                return;
            }
            int w = rt.m_Width, h = rt.m_Height;
            float[] o = GL.s_Ortho ?? new float[] { 0f, w, 0f, h };
            // The rect's edges in target pixels (row 0 at the bottom).
            float xa = (screenRect.xMin - o[0]) / (o[1] - o[0]) * w;
            float xb = (screenRect.xMax - o[0]) / (o[1] - o[0]) * w;
            float ya = (screenRect.yMin - o[2]) / (o[3] - o[2]) * h;
            float yb = (screenRect.yMax - o[2]) / (o[3] - o[2]) * h;
            int x0 = System.Math.Max(0, Mathf.CeilToInt(System.Math.Min(xa, xb) - 0.5f));
            int x1 = System.Math.Min(w, Mathf.CeilToInt(System.Math.Max(xa, xb) - 0.5f));
            int y0 = System.Math.Max(0, Mathf.CeilToInt(System.Math.Min(ya, yb) - 0.5f));
            int y1 = System.Math.Min(h, Mathf.CeilToInt(System.Math.Max(ya, yb) - 0.5f));
            Color tint = mat != null ? mat.color : Color.white;
            for (int y = y0; y < y1; y++)
            {
                // The rect's yMin edge shows the texture's top row, as Unity's DrawTexture does, so
                // with a top-down pixel matrix the texture is upright.
                float v = 1f - (y + 0.5f - ya) / (yb - ya);
                for (int x = x0; x < x1; x++)
                {
                    float u = (x + 0.5f - xa) / (xb - xa);
                    Color src = texture.Sample(u, v, TextureWrapMode.Clamp) * tint;
                    int i = y * w + x;
                    Color dst = rt.m_Pixels[i];
                    float sa = Mathf.Clamp01(src.a);
                    var outc = new Color(
                        src.r * sa + dst.r * (1f - sa),
                        src.g * sa + dst.g * (1f - sa),
                        src.b * sa + dst.b * (1f - sa),
                        sa + dst.a * (1f - sa));
                    rt.m_Pixels[i] = rt.Store(outc);
                }
            }
        }
    }
}
