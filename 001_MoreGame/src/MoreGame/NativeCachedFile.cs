/*
 * Loads an image for a URL from a file cache under the app's temporary cache path. Each file is
 * named by the lowercased CryptUtils.Md5 result over the URL's UTF-8 text plus a ".1" suffix. The
 * key for each URL is kept in a static dictionary for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DG.Tweening;
using TORVILOR;
using MoreGame;
using UnityEngine;

namespace MoreGame
{
    public class NativeCachedFile
    {
        private static string PICASSO_ROOT = Application.temporaryCachePath + "/cache/picasso-cache/";
        private static Dictionary<string, string> mCachedKey = new Dictionary<string, string>();
        public static Texture2D GetPicassoTexture(string url)
        {
            if (String.IsNullOrEmpty(url))
            {
                return null;
            }
            var key = String.Empty;
            if (!mCachedKey.ContainsKey(url))
            {
                key = GetPicassoKey(url);
                mCachedKey[url] = key;
            }
            else
            {
                key = mCachedKey[url];
            }

            var path = PICASSO_ROOT + key + ".1";
            // A missing file logs the URL and returns null; nothing is fetched here.
            if (!File.Exists(path))
            {
                Debug.Log("File not in picasso cache: " + url);
                return null;
            }

            var bytes = File.ReadAllBytes(path);
            // LoadImage replaces the 2x2 size with the decoded image's size. A new texture is made
            // on every call, even for a URL read before; only the key is cached.
            var texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            texture.LoadImage(bytes);
            texture.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
            // Named by its instance ID so that each loaded texture has a distinct name.
            texture.name = "" + texture.GetInstanceID();
            return texture;
        }

        public static string GetPicassoKey(string url)
        {
            return CryptUtils.Md5(url, Encoding.UTF8).ToLower();
        }

    }
}
