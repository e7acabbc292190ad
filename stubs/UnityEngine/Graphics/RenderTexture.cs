// Stand-in for UnityEngine's RenderTexture: a render target whose pixels are kept on the CPU
// (row 0 at the bottom), drawn by the software Graphics/GL stand-in and read back by
// Texture2D.ReadPixels.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private static RenderTexture s_Active;

        static RenderTexture()
        {
            Player.Resetting += () => s_Active = null;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Quantize = format == RenderTextureFormat.ARGB32 || format == RenderTextureFormat.Default;
            Allocate(width, height);
        }

        public static RenderTexture active
        {
            get { return s_Active; }
            set { s_Active = value; }
        }

        public bool useMipMap { get; set; }

        // The contents are lost, as when Unity frees the GPU memory.
        public void Release()
        {
            m_Pixels = new Color[m_Width * m_Height];
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return new RenderTexture(width, height, depthBuffer, RenderTextureFormat.Default);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null)
            {
                temp.Release();
            }
        }
    }
}
