/*
 * Sends ad report events to the tracking endpoint, either built here from parameters or as JSON
 * that PromoteManager.ReportAd has already serialized. Both methods pass appKey, so
 * Requests.RequestInfo signs the body, and neither passes a callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace MoreGame
{
	public class Report
	{
		public static IEnumerator ReportAd(string appKey, string udid, string appId, string promoteAppId, string deviceType, string channel, string version, string actionType, string adSource, string adShowType, string pictureId, string adLocation)
		{
			// localTime is a 24-hour 'yyyy-MM-dd HH:mm:ss' stamp and localTimeZone the UTC offset,
			// such as '+08:00'.
			var model = new ReportRequestModel()
			{
				udid = udid,
				appId = appId,
				promoteAppId = promoteAppId,
				deviceType = deviceType,
				channel = channel,
				version = version,
				actionType = actionType,
				adSource = adSource,
				adShowType = adShowType,
				pictureId = pictureId,
				adLocation = adLocation,
				localTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
				localTimeZone = DateTime.Now.ToString("zzz")
			};

			var data = JsonUtility.ToJson(model);

			var url = "http://track.example/v2/promo";
			yield return Requests.RequestInfo<ReportResponseModel>(url, data, null, appKey);
		}

		/// <summary>
		/// Posts a stored JSON string unchanged, so its timestamps are those from when the event
		/// was queued.
		/// </summary>
		public static IEnumerator Resend(string appKey, string data)
		{
			var url = "http://track.example/v2/promo";
			yield return Requests.RequestInfo<ReportResponseModel>(url, data, null, appKey);
		}
	}
}
