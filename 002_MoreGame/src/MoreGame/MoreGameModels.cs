/*
 * Describes the JSON of two promotion endpoints: more_game, which returns banner and table items,
 * and icon_info, which returns entry icons. PromoteManager serializes the request models with
 * JsonUtility and stores the data of a reply only when its act is 1. It then turns the stored
 * items into DisplayModel objects for display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace MoreGame
{
	[Serializable]
	public class MoreGameBaseItem
	{
		[SerializeField]
		public string desc;

		[SerializeField]
		public string appName;

		[SerializeField]
		public string icon;

		[SerializeField]
		public string banPic;

		[SerializeField]
		public string launchUrl;

		[SerializeField]
		public string link;

		[SerializeField]
		public string appId;

		/// <summary>
		/// isNew arrives as a string, not a bool.
		/// </summary>
		[SerializeField]
		public string isNew;

		[SerializeField]
		public string linkType;
	}

	[Serializable]
	public class TableItem : MoreGameBaseItem
	{
	}

	[Serializable]
	public class BannerItem : MoreGameBaseItem
	{
	}

	[Serializable]
	public class MoreGameDataModel
	{
		[SerializeField]
		public bool ifMoreGameOpen;

		[SerializeField]
		public int bannerRolliInterval;

		[SerializeField]
		public int jumpOutTime;

		/// <summary>
		/// PromoteManager.GetBanners shows at most the first five of these.
		/// </summary>
		[SerializeField]
		public List<BannerItem> appBannerData;

		[SerializeField]
		public List<TableItem> appTableData;
	}


	[Serializable]
	public class MoreGameResponseModel
	{
		[SerializeField]
		public int act;

		[SerializeField]
		public string msg;

		[SerializeField]
		public MoreGameDataModel data;
	}


	[Serializable]
	public class MoreGameRequestModel
	{
		[SerializeField]
		public string channel;

		[SerializeField]
		public string appId;

		[SerializeField]
		public string language;

		[SerializeField]
		public string deviceType;

		[SerializeField]
		public string udid;

		[SerializeField]
		public string[] installList;
	}

	[Serializable]
	public class MoreGameEntryData
	{
		[SerializeField]
		public string markType;

		[SerializeField]
		public int roundAngle;

		/// <summary>
		/// Both URLs are preloaded; when no image is cached yet, GetEntryTexAction shows the
		/// lowIconUrl of a random entry.
		/// </summary>
		[SerializeField]
		public string highIconUrl;

		[SerializeField]
		public string lowIconUrl;

		[SerializeField]
		public string appLaunchUrl;

		[SerializeField]
		public string appName;
	}

	[Serializable]
	public class MoreGameEntryDataList
	{
		/// <summary>
		/// appInfo becomes PromoteManager's entry list; an empty array leaves IsEntryDataReady
		/// false.
		/// </summary>
		[SerializeField]
		public MoreGameEntryData[] appInfo;
	}

	[Serializable]
	public class MoreGameEntryDataResponseModel
	{
		[SerializeField]
		public int act;

		[SerializeField]
		public string msg;

		[SerializeField]
		public MoreGameEntryDataList data;
	}

	[Serializable]
	public class MoreGameEntryDataRequestModel
	{
		[SerializeField]
		public string channel;

		[SerializeField]
		public string appId;

		[SerializeField]
		public string language;
	}
}
