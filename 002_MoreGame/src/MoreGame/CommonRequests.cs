/*
 * Coroutines for the two kinds of HTTP call the modules make: an image GET decoded into a texture,
 * and a JSON POST whose reply is parsed into a given type. Both are iterator methods meant to be
 * driven as Unity coroutines, and each disposes its request when it ends. On failure they end
 * without calling back, logging network, HTTP and parse errors, so a caller learns only of
 * success.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace MoreGame
{
    public static class CommonRequests
    {
        /// <summary>
        /// Downloads an image; the callback gets the texture and the url, and only on success.
        /// </summary>
        public static IEnumerator RequestImage(string url, Action<Texture2D, string> callback)
        {
            using (var request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();
                if (request.isNetworkError || request.isHttpError)
                {
                    Debug.LogError(request.error + " " + url);
                    yield break;
                }
                // The 2x2 size is only a start; LoadImage resizes the texture to the decoded
                // image.
                var t = new Texture2D(2, 2);
                if (t.LoadImage(request.downloadHandler.data))
                {
                    callback?.Invoke(t, url);
                }
            }
        }

        /// <summary>
        /// POSTs data as JSON, with the sign as a header when given, and calls back with the reply
        /// parsed by JsonUtility.
        /// </summary>
        public static IEnumerator RequestInfo<T>(string url, string data, string signKey, string signKeyValue, Action<UnityWebRequest, T> callback)
        {
            using (var request = new UnityWebRequest(url, "POST"))
            {
                request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(data));
                request.downloadHandler = new DownloadHandlerBuffer();
                request.SetRequestHeader("Content-Type", "application/json");
                if (!string.IsNullOrEmpty(signKey))
                {
                    request.SetRequestHeader(signKey, signKeyValue);
                }
                yield return request.SendWebRequest();
                if (request.isNetworkError || request.isHttpError)
                {
                    Debug.LogError(request.error + " " + url);
                    yield break;
                }
                T t;
                try
                {
                    // JsonUtility fills only the fields whose names match the JSON keys; malformed
                    // JSON throws, and the catch below logs it.
                    t = JsonUtility.FromJson<T>(request.downloadHandler.text);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message + " " + url);
                    yield break;
                }
                // A null result ends with no callback and no log; for a value type T this check
                // always passes.
                if (t != null)
                {
                    callback?.Invoke(request, t);
                }
            }
        }
    }
}
