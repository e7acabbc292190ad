/*
 * Defines the JSON body of one ad report event and the server's reply to it. JsonUtility
 * serializes ReportRequestModel in Report.ReportAd and in PromoteManager.ReportAd, where the text
 * is queued for later sending.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace MoreGame
{
	[Serializable]
	public class ReportRequestModel
	{
		[SerializeField]
		public string udid;

		[SerializeField]
		public string appId;

		[SerializeField]
		public string promoteAppId;

		[SerializeField]
		public string deviceType;

		[SerializeField]
		public string channel;

		[SerializeField]
		public string version;

		[SerializeField]
		public string actionType;

		[SerializeField]
		public string adSource;

		[SerializeField]
		public string adShowType;

		[SerializeField]
		public string pictureId;

		[SerializeField]
		public string adLocation;

		/// <summary>
		/// Local clock time and UTC offset taken when the event was created.
		/// </summary>
		[SerializeField]
		public string localTime;

		[SerializeField]
		public string localTimeZone;
	}

	[Serializable]
	public class ReportResponseModel
	{
		[SerializeField]
		public int act;

		[SerializeField]
		public string msg;

		[SerializeField]
		public System.Object data;
	}
}
