// Stand-in for UnityEngine's Texture2D and ImageConversion (as instance methods): a CPU pixel buffer (row 0 at the
// bottom) with Unity's Get/SetPixel(s) API, ReadPixels from RenderTexture.active, and PNG/JPG
// decoding (StbImageSharp) and PNG encoding (StbImageWriteSharp).
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        private TextureFormat m_Format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

        /// <summary>
        /// mipChain and linear are ignored: a single level is kept and no colour-space handling
        /// takes place, where Unity builds a mip chain when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            SetFormat(textureFormat);
            Allocate(width, height);
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                m_Pixels[i] = Store(Color.clear);
            }
        }

        public TextureFormat format { get { return m_Format; } }

        private void SetFormat(TextureFormat f)
        {
            m_Format = f;
            m_Quantize = f != TextureFormat.RGBAFloat;
            m_NoAlpha = f == TextureFormat.RGB24;
        }

        private void CheckBlock(int x, int y, int w, int h)
        {
            if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > m_Width || y + h > m_Height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + "," + y + "," + w + "," + h + ") for " + m_Width + "x" + m_Height);
            }
        }

        public Color GetPixel(int x, int y) { return Texel(x, y, wrapMode); }

        public Color GetPixelBilinear(float u, float v) { return SampleBilinear(u, v, wrapMode); }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                m_Pixels[y * m_Width + x] = Store(color);
            }
        }

        public Color[] GetPixels() { return GetPixels(0, 0, m_Width, m_Height); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                Array.Copy(m_Pixels, (y + j) * m_Width + x, result, j * blockWidth, blockWidth);
            }
            return result;
        }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    m_Pixels[(y + j) * m_Width + x + i] = Store(colors[j * blockWidth + i]);
                }
            }
        }

        public Color32[] GetPixels32()
        {
            var result = new Color32[m_Pixels.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = m_Pixels[i];
            }
            return result;
        }

        public void SetPixels32(Color32[] colors) { SetPixels32(0, 0, m_Width, m_Height, colors); }

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            if (colors == null)
            {
                throw new ArgumentException("SetPixels32 called with a null array");
            }
            var c = new Color[colors.Length];
            for (int i = 0; i < c.Length; i++)
            {
                c[i] = colors[i];
            }
            SetPixels(x, y, blockWidth, blockHeight, c);
        }

        // The pixels live on the CPU only, so there is nothing to upload.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // Copies a block of RenderTexture.active (bottom-left origin) to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture src = RenderTexture.active;
            // When no RenderTexture is active, this stub logs an error and copies nothing, whereas
            // Unity reads from the screen instead.
            if (src == null)
            {
                Debug.LogError("ReadPixels called with no active RenderTexture");
                return;
            }
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            for (int j = 0; j < sh; j++)
            {
                int ry = sy + j, dy = destY + j;
                // Rows and columns that fall outside either texture are skipped silently, whereas
                // Unity reports an error when the read rectangle lies outside the source.
                if (ry < 0 || ry >= src.m_Height || dy < 0 || dy >= m_Height)
                {
                    continue;
                }
                for (int i = 0; i < sw; i++)
                {
                    int rx = sx + i, dx = destX + i;
                    if (rx >= 0 && rx < src.m_Width && dx >= 0 && dx < m_Width)
                    {
                        m_Pixels[dy * m_Width + dx] = Store(src.m_Pixels[ry * src.m_Width + rx]);
                    }
                }
            }
        }

        // PNG/JPG/BMP/TGA... (what stb decodes); PNG becomes ARGB32, JPG RGB24, as in Unity.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            StbImageSharp.ImageResult img;
            try
            {
                img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (img == null || img.Data == null)
            {
                return false;
            }
            bool jpg = data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8;
            SetFormat(jpg ? TextureFormat.RGB24 : TextureFormat.ARGB32);
            Allocate(img.Width, img.Height);
            byte[] d = img.Data;
            for (int y = 0; y < m_Height; y++)
            {
                // stb rows run top to bottom.
                int srcRow = (m_Height - 1 - y) * m_Width * 4;
                for (int x = 0; x < m_Width; x++)
                {
                    int o = srcRow + x * 4;
                    m_Pixels[y * m_Width + x] = Store(new Color32(d[o], d[o + 1], d[o + 2], d[o + 3]));
                }
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            int comp = m_NoAlpha ? 3 : 4;
            var bytes = new byte[m_Width * m_Height * comp];
            for (int y = 0; y < m_Height; y++)
            {
                int dstRow = (m_Height - 1 - y) * m_Width * comp;
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = m_Pixels[y * m_Width + x];
                    int o = dstRow + x * comp;
                    bytes[o] = c.r;
                    bytes[o + 1] = c.g;
                    bytes[o + 2] = c.b;
                    if (comp == 4)
                    {
                        bytes[o + 3] = c.a;
                    }
                }
            }
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(bytes, m_Width, m_Height,
                    m_NoAlpha ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
    }
}
