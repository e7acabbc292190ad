/*
 * Static texture helpers for reading and writing PNG files, copying render textures into Texture2D
 * objects, scaling, clipping, and bleeding colour into transparent pixels. Textures produced by
 * LoadTexture2DByIO, RenderTextureToTexture2D and ZoomTexture2D are kept in a shared dictionary.
 * Clear destroys every one of them, including any still held by callers.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
public static class Texture2DIO
{
    /// <summary>
    /// FixTransparency treats this alpha as transparent, and it also writes this alpha into the
    /// pixels it fills.
    /// </summary>
    const int LOW_ALPHA = 0;
    /// <summary>
    /// Loaded textures are keyed by file path, and generated ones by name plus a timestamp to the
    /// second.
    /// </summary>
    static Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();

    #region TextureCache

    public static void Clear()
    {
        foreach (var t in cache.Values)
        {
            if (t != null)
            {
                // Entries may already be destroyed, and Unity's null comparison reports those as
                // null.
                Object.DestroyImmediate(t);
            }
        }
        cache.Clear();
    }

    /// <summary>
    /// If the key already holds a live texture, a "_" prefix is added repeatedly until a free key
    /// is found. A key holding a destroyed texture is reused.
    /// </summary>
    static void AddToCache(string key, Texture2D texture2D)
    {
        if (cache.ContainsKey(key) && cache[key] != null)
        {
            AddToCache("_" + key, texture2D);
        }
        else
        {
            cache[key] = texture2D;
        }
    }

	#endregion

	#region IO method

	public static void SaveTexture(Texture2D texture, string url)
    {
        // url must contain a '/', because everything before the last one is taken as the
        // directory.
        var directory = url.Substring(0, url.LastIndexOf('/'));
        if (!Directory.Exists(directory))
            Directory.CreateDirectory(directory);

        if(!Directory.Exists(directory))
            throw new DirectoryNotFoundException("Create " + directory + " fail!!");

        // The file is replaced whole, since FileMode.Create truncates an existing file.
        var data = texture.EncodeToPNG();
        var fs = File.Open(url, FileMode.Create);
        var writer = new BinaryWriter(fs);
        writer.Write(data);
        fs.Close();
        // A texture cached for this file moves to another key, so the next load reads the new file.
        Texture2D old;
        if (cache.TryGetValue(url, out old))
        {
            cache.Remove(url);
            AddToCache("_" + url, old);
        }
    }

    /// <summary>
    /// Loaded textures are cached under their url, so a second load of the same path returns the
    /// cached texture while it is not destroyed.
    /// </summary>
    public static Texture2D LoadTexture2DByIO(string url)
    {
        if (cache.ContainsKey(url) && cache[url] != null)
        {
            return cache[url];
        }

        if (!File.Exists(url))
        {
            Debug.Log("Load " + url + " fail!");
            return null;
        }

        FileStream fileStream = new FileStream(url, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        byte[] buffer = new byte[fileStream.Length];
        fileStream.Read(buffer, 0, (int)fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        // Starts as a 1 by 1 linear RGBA32 texture, which LoadImage resizes to the image. A result
        // that still has one pixel is treated as a failed load and destroyed, so genuine 1 by 1
        // images are rejected too.
        Texture2D t2d = new Texture2D(1, 1, TextureFormat.RGBA32, false, true);
        t2d.wrapMode = TextureWrapMode.Clamp;
        if (t2d.LoadImage(buffer) && t2d.width * t2d.height > 1)
        {
            AddToCache(url, t2d);
            return t2d;
        }
        else
        {
            Object.DestroyImmediate(t2d);
            return null;
        }
    }


	#endregion

	#region Texture Method

	/// <summary>
	/// 把RenderTexture转换为Texture2D
	/// </summary>
	public static Texture2D RenderTextureToTexture2D(RenderTexture rt, TextureFormat format = TextureFormat.RGBA32)
    {
        if (rt == null)
            return null;

        // ReadPixels copies from the active render texture, so rt is made active for the read and
        // the previous one is restored afterwards.
        var prevActive = RenderTexture.active;
        RenderTexture.active = rt;
        Texture2D t2d = new Texture2D(rt.width, rt.height, format, false);

        t2d.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        t2d.Apply();
        RenderTexture.active = prevActive;
        // Two copies of the same render texture within one second share a key; AddToCache then
        // adds '_' prefixes so both are kept.
        AddToCache(rt.name + System.DateTime.Now.ToString("yyyyMMddHHmmss"), t2d);
        return t2d;
    }

	/// <summary>
	/// 把Texture2D渲染到RenderTexture
	/// </summary>
	public static void RenderingTexture2D(this Texture2D t, RenderTexture rt)
    {
        Graphics.Blit(t, rt);
    }

    /// <summary>
    /// 缩放处理
    /// </summary>
    public static Texture2D ZoomTexture2D(Texture2D src, float scale = 1)
    {
        if (src == null)
            return null;

        Texture2D zoomed;
        // A scale within 1e-5 of 1 copies the pixels unchanged instead of resampling.
        if (System.Math.Abs(scale - 1) > 1e-05f)
        {
            // Sizes are truncated. A 100 by 60 source at scale 0.5 gives 50 by 30, and incX = 1/50
            // samples u at 0, 0.02 and so on up to 0.98.
            zoomed = new Texture2D((int)(src.width * scale), (int)(src.height * scale), src.format, false);
            float incX = 1.0f / (src.width * scale);
            float incY = 1.0f / (src.height * scale);
            for (int py = 0; py < zoomed.height; ++py)
            {
                for (int px = 0; px < zoomed.width; ++px)
                {
                    Color c = src.GetPixelBilinear(px * incX, py * incY);
                    zoomed.SetPixel(px, py, c);
                }
            }
            zoomed.Apply();
        }
        else
        {
            zoomed = new Texture2D(src.width, src.height, src.format, false);
            var cList = src.GetPixels32();
            zoomed.SetPixels32(cList);
            zoomed.Apply();
        }
        AddToCache(src.name + System.DateTime.Now.ToString("yyyyMMddHHmmss"), zoomed);
        return zoomed;
    }

    /// <summary>
    /// 修复Texture2D的透明像素。把透明像素设置为周围绘制的有内容的像素的平均值
    /// </summary>
    public static Texture2D FixTransparency(this Texture2D tex)
    {
        int w = tex.width;
        int h = tex.height;
        int len = w * h;
        var colors = tex.GetPixels32();
        var newColors = new Color32[len];

        //透明像素置0
        bool[] oldOpaque = new bool[len];
        bool[] opaque = new bool[len];
        // Pixels whose alpha is not LOW_ALPHA are copied through and marked opaque. The rest start
        // as zero in newColors.
        for (int i = 0; i < len; i++)
        {
            if (colors[i].a != LOW_ALPHA)
            {
                oldOpaque[i] = true;
                opaque[i] = true;
                newColors[i] = colors[i];
            }
        }
        // Runs four passes. Each pass fills pixels next to those that are opaque or were filled by
        // an earlier pass, so colour spreads up to four pixels from painted areas.
        for (int passes = 4, pass = 0; pass < passes; ++pass)
        {
            //第二、三 ...次查找时，获得上一次操作的结果
            for (int i = 0; i < len; i++)
            {
                if (!oldOpaque[i])  //oldOpaque为上一次操作的结果, 为T时认为此像素是有绘制过的
                {
                    // Neighbours are found in the row-major array. i % w > 0 excludes the first
                    // column and (i + 1) % w > 0 the last, while i >= w and i < len - w exclude
                    // the first and last rows.
                    int r = 0, g = 0, b = 0;
                    int count = 0;
                    //四邻接像素
                    //left
                    if (i % w > 0 && oldOpaque[i - 1])
                    {
                        var c = colors[i - 1];
                        g += c.g;
                        b += c.b;
                        r += c.r;
                        count++;
                    }
                    //right
                    if ((i + 1) % w > 0 && oldOpaque[i + 1])
                    {
                        var c = colors[i + 1];
                        g += c.g;
                        b += c.b;
                        r += c.r;
                        count++;
                    }
                    //top
                    if (i >= w && oldOpaque[i - w])
                    {
                        var c = colors[i - w];
                        g += c.g;
                        b += c.b;
                        r += c.r;
                        count++;
                    }
                    //bottom
                    if (i < len - w && oldOpaque[i + w])
                    {
                        var c = colors[i + w];
                        g += c.g;
                        b += c.b;
                        r += c.r;
                        count++;
                    }
                    if (count > 0)
                    {
                        // RGB is the average of the counted neighbours while alpha stays
                        // LOW_ALPHA. For example, left (200, 0, 0) and top (0, 100, 0) give (100,
                        // 50, 0, 0).
                        newColors[i] = new Color32((byte)(r / count), (byte)(g / count), (byte)(b / count), LOW_ALPHA);
                        opaque[i] = true;
                    }
                }
            }
            //用上次操作的结果替换, 进行下次操作
            for (int i = 0; i < len; i++)
            {
                // Results are applied only after the full pass, so a pixel filled in this pass is
                // not used as a source until the next one.
                colors[i] = newColors[i];
                oldOpaque[i] = opaque[i];
            }
        }

        // The result is a new, uncached texture with the source's name, and tex itself is left
        // unchanged.
        Texture2D result = new Texture2D(w, h);
        result.name = tex.name;
        result.SetPixels32(colors);
        result.Apply();
        return result;
    }

    /// <summary>
    /// 剪裁RenderTexture到Texture2D
    /// </summary>
    /// <param name="renderTexture">裁剪的RenderTexture</param>
    /// <param name="rect">裁剪的区域</param>
    public static Texture2D ClipRenderTextureToTexture2D(RenderTexture renderTexture, Rect rect, bool isTransparent = false)
    {
        if (renderTexture == null)
        {
            Debug.LogError("Clip RenderTexture: Texture is Null!");
            return null;
        };
        // isTransparent picks ARGB32 to keep alpha; otherwise RGB24 drops it. The new texture is
        // not cached.
        Texture2D newTexture = new Texture2D((int)rect.width, (int)rect.height, isTransparent ? TextureFormat.ARGB32 : TextureFormat.RGB24, false);
        RenderTexture.active = renderTexture;
        // Reads rect from the active render texture. Afterwards no render texture is left active.
        newTexture.ReadPixels(rect, 0, 0);
        newTexture.Apply();
        RenderTexture.active = null;
        return newTexture;
    }

	#endregion
}
