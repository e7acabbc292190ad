/*
 * Describes the JSON exchanged with the interstitial endpoint: the request PromoteManager sends on
 * each DoWork pass until it holds data, and the reply it reads. A reply is kept only when act is 1
 * and data.ifAdOpen is true.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace MoreGame
{
	[Serializable]
	public class InterstitialRequestModel
	{
		[SerializeField]
		public string appId;

		[SerializeField]
		public string channel;

		[SerializeField]
		public string deviceType;

		[SerializeField]
		public string udid;

		/// <summary>
		/// Filled with PromoteManager.sessionFlag, the per-run session counter as text.
		/// </summary>
		[SerializeField]
		public string launchTime;

		[SerializeField]
		public string language;

		[SerializeField]
		public string[] installList;
	}


	[Serializable]
	public class InterstitialImageModel
	{
		/// <summary>
		/// GetInterstitialInfo uses landscapeUrl only when the screen is wider than it is tall.
		/// </summary>
		[SerializeField]
		public string portraitUrl;

		[SerializeField]
		public string landscapeUrl;
	}


	[Serializable]
	public class InterstitialDataModel
	{
		[SerializeField]
		public InterstitialImageModel image;

		[SerializeField]
		public bool ifAdOpen;

		[SerializeField]
		public string appLink;

		[SerializeField]
		public string appName;

		[SerializeField]
		public string appId;

		[SerializeField]
		public string appLaunchUrl;

		[SerializeField]
		public string linkType;
	}


	[Serializable]
	public class InterstitialResponseModel
	{
		[SerializeField]
		public int act;

		[SerializeField]
		public string msg;

		[SerializeField]
		public InterstitialDataModel data;
	}
}
