/*
 * Wraps CommonRequests calls for the promotion service, adding a signature field to a request only
 * when an app key is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TORVILOR;

namespace MoreGame
{
	public class Requests
	{
		/// <summary>
		/// 请求获取游戏封面
		/// </summary>
		public static IEnumerator RequestAppImages<T>(ICollection<T> items, Action<Texture2D, string> callback) where T: MoreGameBaseItem
		{
			// Requests each item's icon in turn, waiting for one download before starting the
			// next.
			foreach (var item in items)
			{
				yield return CommonRequests.RequestImage(item.icon, (texture, url) =>
				{
					callback(texture, url);
				});
			}
		}

		/// <summary>
		/// 请求数据
		/// </summary>
		public static IEnumerator RequestInfo<T>(string url, string data, Action<UnityWebRequest, T> callback, string appKey = null)
		{
			string signKey = null;
			string signKeyValue = null;

			// Without an appKey, signKey and its value stay null.
			if (!string.IsNullOrEmpty(appKey))
			{
				signKey = "sign";
				signKeyValue = GetSignValue(appKey, data);
				Debug.Log("KEY: " + signKeyValue + "  <-  " + data);
			}

			yield return CommonRequests.RequestInfo(url, data, signKey, signKeyValue, callback);
		}

		public static string GetSignValue(string appKey, string body)
		{
			// Lower-case MD5 of the body with the key appended, so body '{}' and key 'k' hash the
			// string '{}k'.
			return (WJUtils.Md5(body + appKey)).ToLower();
		}
	}
}
