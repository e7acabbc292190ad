/*
 * Fetches cross-promotion data from three server endpoints, downloads the promoted apps' images to
 * disk, builds DisplayModel objects for icons, banners, list rows and interstitials, and queues
 * ad-report events. DoInit starts one long-running DoWork coroutine. It first loads the
 * URL-to-file image map from PlayerPrefs, then on each pass retries whichever fetch hasn't yet
 * succeeded and sends up to five queued reports. GetTexture returns a texture only when the URL is
 * already on disk; otherwise it starts a download whose callback saves the PNG, so getters return
 * null images until a later call. Report events sit in a static queue that is saved to PlayerPrefs
 * as '+++'-joined JSON on pause, on destroy and after each send pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.Networking;
using TORVILOR;
using ContainerCoreMain;


namespace MoreGame
{
	public class PromoteManager : MonoSingleton<PromoteManager>
	{
		/// <summary>
		/// Static, so the fetched data outlives this instance; DoWork only requests it while it is
		/// null and only sets it when a reply has act 1.
		/// </summary>
		private static MoreGameDataModel mMoreGameData;

		/// <summary>
		/// Stays null until an icon_info reply with act 1 arrives; an act 0 reply leaves it null.
		/// </summary>
		private MoreGameEntryData[] mMoreGameEntryDataList;

		private InterstitialDataModel mInterstitialData;

		/// <summary>
		/// Guards DoInit so DoWork starts at most once per instance; OnDestroy clears it.
		/// </summary>
		private bool isInited;

		/// <summary>
		/// Set by both act 0 and act 1 icon_info replies, which stops DoWork asking again; any
		/// other act leaves it false, so the next pass retries.
		/// </summary>
		private bool isMoreGameEntryDataFetchFinished;

		/// <summary>
		/// PlayerPrefs key holding the image map as lines of 'url|path'.
		/// </summary>
		private static string CACHE_KEY = "more_game_texs";
		/// <summary>
		/// Cap on queued report events; ReportAd drops the oldest once this many are held.
		/// </summary>
		private const int SaveMaxNum = 2000;
		/// <summary>
		/// Number of reports sent per DoWork pass.
		/// </summary>
		private const int SendNumPer = 5;

		private const string MORE_GAME_REPORT_EVENT = "MORE_GAME_REPORT_EVENT";

		/// <summary>
		/// Maps an image URL to the PNG saved for it under persistentDataPath/more_game;
		/// OnTextureFetched fills it and SaveDict writes it to PlayerPrefs.
		/// </summary>
		private readonly Dictionary<string, string> mCachedTextures = new Dictionary<string, string>();

		/// <summary>
		/// URLs with a download in flight, so repeated GetTexture calls start only one request per
		/// URL.
		/// </summary>
		private readonly List<string> mDownloading = new List<string>();


		/// <summary>
		/// Pending report JSON strings, oldest first; static, so every instance shares it until
		/// OnDestroy clears it.
		/// </summary>
		private static Queue<string> mReportLog = new Queue<string>(64);

		/// <summary>
		/// Set when ReportAd adds an event and cleared by SaveReportLog, so an offline pass skips
		/// rewriting unchanged logs.
		/// </summary>
		private static bool mNeedToSave = false;

		private SystemLanguage mLanguage = SystemLanguage.English;

		private Texture2D mDefaultIcon;

		private Texture2D[] mDefaultIcons;

		public Action<bool> OnMoreGameEntryDataFinished;

		/// <summary>
		/// -1 until sessionId first runs; cached afterwards so the stored counter advances once per
		/// run.
		/// </summary>
		private int _sessionId = -1;

		//----------- OffLineCache -----------
		private void Start()
		{
			// Restores reports that earlier runs saved but did not send.
			InitReportLog();
		}

		public bool isChinese
		{
			get
			{
				// Re-reads the channel language on every access and keeps it in mLanguage.
				mLanguage = WJChannelUtils.GetLanguageByChannel();
				return mLanguage == SystemLanguage.Chinese;
			}
		}

		public Texture2D defaultIcon
		{
			get
			{
				// Loaded from Resources once and reused; Unity's bool test also reloads it if the
				// texture was destroyed.
				if (!mDefaultIcon)
				{
					mDefaultIcon = Resources.Load<Texture2D>("lbmoregame_button_default");
				}

				return mDefaultIcon;
			}
		}

		public DisplayModel GetRandomDefault()
		{
			var default_item = I18N.GetRandomPromoteGame();
			if (null == default_item)
			{
				return null;
			}
			// Uses the text before the first '_' of the key as the file name, so a key 'abc_2'
			// loads moregame/defaulticons/abc.
			var path = "moregame/defaulticons/" + default_item.key.Split('_')[0];
			var t = Resources.Load<Texture2D>(path);

			// Returns null when no texture exists at that path, and GetRandomIcon then falls back
			// to defaultIcon.
			if (t)
			{
				return new DisplayModel()
				{
					icon = t,
					link = default_item.value,
					markType = "ad",
					roundAngle = 30,
				};
			}
			return null;
		}

		/// <summary>
		/// Requires the fetch to have finished and the list to pass IsNotEmpty, so an act 0 reply
		/// leaves this false.
		/// </summary>
		public bool IsEntryDataReady => isMoreGameEntryDataFetchFinished && mMoreGameEntryDataList.IsNotEmpty();

		/// <summary>
		/// Asks for both icons of every entry with isForFetching set, so each is downloaded even if
		/// already on disk, yielding G.FiveSeconds between entries.
		/// </summary>
		private IEnumerator PreloadImages()
		{
			if (mMoreGameEntryDataList != null)
			{
				foreach (var data in mMoreGameEntryDataList)
				{
					GetTexture(data.highIconUrl, true);
					GetTexture(data.lowIconUrl, true);
					yield return G.FiveSeconds;
				}
			}
		}

		public List<DisplayModel> GetBanners()
		{
			if (mMoreGameData == null)
			{
				return null;
			}
			var banners = new List<DisplayModel>();
			// Caps banners at five: eight banner items give five models.
			var size = Mathf.Min(5, mMoreGameData.appBannerData.Count);
			for (int i = 0; i < size; ++ i)
			{
				var data = mMoreGameData.appBannerData[i];

				// Images come from GetTexture, so icon and banner are null until that URL's
				// download has finished; textureId is the URL's last path segment, 'a/b/c.png'
				// giving 'c.png'.
				var d = new DisplayModel()
				{
					appName = data.appName,
					icon = GetTexture(data.icon, false),
					desc = data.desc,
					banner = GetTexture(data.banPic, false),
					textureId = data.banPic.Split('/').Last(),
					launchUrl = data.launchUrl,
					packageName = data.appId,
					link = data.link,
				};
				banners.Add(d);
			}

			return banners;
		}

		public List<DisplayModel> GetTables()
		{
			if (mMoreGameData == null)
			{
				return null;
			}
			var tables = new List<DisplayModel>();
			// Unlike GetBanners, every table item is returned.
			var size = mMoreGameData.appTableData.Count;
			for (int i = 0; i < size; ++ i)
			{
				var data = mMoreGameData.appTableData[i];
				var d = new DisplayModel()
				{
					appName = data.appName,
					icon = GetTexture(data.icon, false),
					desc = data.desc,
					banner = GetTexture(data.banPic, false),
					buttonText = isChinese ? "安装" : "Install",
					textureId = data.banPic.Split('/').Last(),
					launchUrl = data.launchUrl,
					packageName = data.appId,
					link = data.link,
				};
				tables.Add(d);
			}

			return tables;
		}

		public DisplayModel GetInterstitialInfo()
		{
			var d = this.mInterstitialData;

			if(d == null)
			{
				return null;
			}

			// A square screen gets the portrait image.
			return new DisplayModel()
			{
				appName = d.appName,
				interstitial = GetTexture(Screen.width > Screen.height ? d.image.landscapeUrl : d.image.portraitUrl, false),
				launchUrl = d.appLaunchUrl,
				packageName = d.appId,
				link = d.appLink,
			};
		}

		protected override void Init()
		{
			DoInit();
		}

		/// <summary>
		/// Called from Init and callable again later; isInited keeps DoWork from starting twice.
		/// </summary>
		public void DoInit()
		{
			if (!isInited)
			{
				StartCoroutine(DoWork());
				isInited = true;
			}
		}

		/// <summary>
		/// Builds the entry icon model, preferring an image already on disk so that it shows at
		/// once.
		/// </summary>
		public DisplayModel GetEntryTexAction()
		{
			if (mMoreGameEntryDataList != null)
			{
				var url = string.Empty;
				var link = string.Empty;
				var markType = string.Empty;
				var roundAngle = 30;

				if (mCachedTextures.Count > 0)
				{
					// The map also holds banner and table images, so the chosen URL may match no
					// entry; link and markType then stay empty and roundAngle stays 30.
					url = mCachedTextures.Keys.ToList().GetRandom();
					foreach (var data in mMoreGameEntryDataList)
					{
						if (data.highIconUrl == url || data.lowIconUrl == url)
						{
							Debug.Log("MoreGame Internal Get Cached:" + data.appLaunchUrl);
							link = data.appLaunchUrl;
							markType = data.markType;
							roundAngle = data.roundAngle;
							break;
						}
					}
				}
				else if(mMoreGameEntryDataList.IsNotEmpty())
				{
					var data = mMoreGameEntryDataList.GetRandom();
					// With nothing on disk this picks lowIconUrl, whose download GetTexture starts
					// now, so icon is null on this call.
					url = data.lowIconUrl;
					link = data.appLaunchUrl;
					markType = data.markType;
					roundAngle = data.roundAngle;
					Debug.Log("MoreGame Internal Get Random:" + data.appLaunchUrl);
				}

				// If the list is empty and nothing is cached, url stays empty: GetTexture returns
				// null and textureId is the empty string.
				return new DisplayModel()
				{
					icon = GetTexture(url, false),
					textureId = url.Split('/').Last(),
					link = link,
					markType = markType,
					roundAngle = roundAngle
				};

			}

			return null;
		}

		/// <summary>
		/// Same choice as GetEntryTexAction, but over the table items and their icon URLs.
		/// </summary>
		public DisplayModel GetTexAction()
		{
			if (mMoreGameData != null)
			{
				var url = string.Empty;
				var link = string.Empty;

				if (mCachedTextures.Count > 0)
				{
					url = mCachedTextures.Keys.ToList().GetRandom();
					foreach (var data in mMoreGameData.appTableData)
					{
						if (data.icon == url)
						{
							Debug.Log("MoreGame Internal Get Cached:" +  data.link);
							link = data.link;
							break;
						}
					}
				}
				else if(mMoreGameData.appTableData.IsNotEmpty())
				{
					var data = mMoreGameData.appTableData.GetRandom();
					url = data.icon;
					link = data.link;
					Debug.Log("MoreGame Internal Get Random:" +  data.link);
				}

				return new DisplayModel()
				{
					icon = GetTexture(url, false),
					textureId = url.Split('/').Last(),
					link = link,
				};

			}

			return null;
		}

		private void InitDict()
		{
			// Rebuilds the map from PlayerPrefs, keeping only entries whose file still exists.
			mCachedTextures.Clear();
			string dictString = PlayerPrefs.GetString(CACHE_KEY, string.Empty);

			if (string.IsNullOrEmpty(dictString))
			{
				return;
			}

			var textures = dictString.Split('\n');
			for (int i = 0; i < textures.Length; ++i)
			{
				var str = textures[i];
				var pair = str.Split('|');
				// Lines without exactly one '|' are skipped, including the empty last line that
				// AppendLine leaves.
				if (pair.Length == 2)
				{
					var url = pair[0];
					var path = pair[1];
					if (File.Exists(path))
					{
						mCachedTextures.Add(url, path);
					}
				}
			}

			// Writes the pruned map back so that missing files aren't listed again next run.
			SaveDict();
		}

		private void InitReportLog()
		{
			string logs = PlayerPrefs.GetString(MORE_GAME_REPORT_EVENT);
			// Saved entries are joined by '+++'; empty pieces, such as the one after the trailing
			// separator, are dropped.
			var reports = logs.Split(new[] {"+++"}, StringSplitOptions.RemoveEmptyEntries);
			foreach (var report in reports)
			{
				mReportLog.Enqueue(report);
			}
		}

		private void SaveDict()
		{
			var builder = new StringBuilder();

			foreach (var key in mCachedTextures.Keys)
			{
				builder.AppendLine(key + "|" + mCachedTextures[key]);
			}

			PlayerPrefs.SetString(CACHE_KEY, builder.ToString());
			PlayerPrefs.Save();
		}

		public Texture2D GetTexture(string url, bool isForFetching = false)
		{
			if(string.IsNullOrEmpty(url))
			{
				return null;
			}

			// With isForFetching set the cache is bypassed and a download is requested, which
			// refreshes the file on disk.
			if (!isForFetching && mCachedTextures.ContainsKey(url))
			{
				var path = mCachedTextures[url];
				// A cached entry is used only when G.IsCacheValid accepts its path; otherwise the
				// URL is downloaded again.
				if (G.IsCacheValid(path))
				{
					try
					{
						// Each call makes a new texture from the file; LoadImage resizes the 2x2
						// placeholder to the image's size.
						var t = new Texture2D(2, 2, TextureFormat.ARGB32, false);
						t.LoadImage(File.ReadAllBytes(path));
						t.hideFlags = HideFlags.HideAndDontSave;
						t.name = t.GetInstanceID().ToString();
						return t;
					}
					catch (Exception e)
					{
						Debug.LogError(e);
						return null;
					}
				}
			}

			// Starts at most one download per URL; the result arrives later through
			// OnTextureFetched, so this path returns null.
			if (!mDownloading.Contains(url))
			{
				StartCoroutine(CommonRequests.RequestImage(url, OnTextureFetched));
				mDownloading.Add(url);
			}
			return null;
		}

		/// <summary>
		/// Falls back in order to a loaded entry icon, then a random bundled default, then
		/// defaultIcon, so a model is always returned.
		/// </summary>
		public DisplayModel GetRandomIcon()
		{
			if (IsEntryDataReady)
			{
				var icon = GetEntryTexAction();
				if (icon != null && icon.icon)
				{
					return icon;
				}
			}

			var randomDefault = GetRandomDefault();
			if (randomDefault != null)
				return randomDefault;

			return new DisplayModel(){icon = defaultIcon};
		}

		private string SaveImage(Texture2D texture, string name)
		{
			var directory = Application.persistentDataPath + "/more_game";
			if (!Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}

			var path = directory + "/" + name;

			if (File.Exists(path))
			{
				File.Delete(path);
			}

			// Writes a PNG over any earlier file of the same name, then destroys the downloaded
			// texture, because callers reload textures from the file.
			File.WriteAllBytes(path, texture.EncodeToPNG());

			DestroyImmediate(texture);
			GC.Collect();
			return path;
		}

		private void OnTextureFetched(Texture2D t, string url)
		{
			if (mDownloading.Contains(url))
			{
				mDownloading.Remove(url);
			}

			// Files are named by the URL's MD5, so two URLs ending the same keep their own file.
			var name = CryptUtils.Md5(url, Encoding.UTF8) + ".png";
			var path = SaveImage(t, name);
			// Replaces any earlier path for the URL; the change reaches PlayerPrefs only when
			// SaveDict runs.
			mCachedTextures[url] = path;
		}

		public string sessionFlag => sessionId.ToString();

		public bool isMoreGameEnabled => isMoreGameEntryDataFetchFinished && mMoreGameEntryDataList.IsNotEmpty();

		public int sessionId
		{
			get
			{
				// On the first read in a run, a stored 4 becomes 5 and is saved; with nothing
				// stored the counter starts at 1.
				if (_sessionId < 1)
				{
					var key = "session_id";
					_sessionId = PlayerPrefs.GetInt(key, -1);
					if (_sessionId != -1)
					{
						_sessionId++;
					}
					else
					{
						_sessionId = 1;
					}

					PlayerPrefs.SetInt(key, _sessionId);
				}

				return _sessionId;
			}
		}

		public string channel => WJUtils.GetChannelName();

		public string appId => WJUtils.GetAppBundleID();

		public string language => isChinese ? "cn" : "en";

		/// <summary>
		/// Sent as the device type in every request and report.
		/// </summary>
		public string deviceModel => "IOS";

		public string udid => WJUtils.GetDeviceUID();

		public string version => WJUtils.GetThisAppVerName();

		/// <summary>
		/// Reports are signed with the app id as the key.
		/// </summary>
		public string appKey => appId;

		private AudioSource _audioSource;

		private AudioSource mAudioSource
		{
			get
			{
				if (!_audioSource)
				{
					_audioSource = GetComponent<AudioSource>();
				}

				if (!_audioSource)
				{
					_audioSource = gameObject.AddComponent<AudioSource>();
				}

				return _audioSource;
			}
		}

		public void PlayClickSound()
		{

		}

		public void ReportAd(string promoteAppId, string actionType, string pictureId, string adSource, string adShowType, string adLocation)
		{
			// At 2000 held events, the oldest is dropped before the new one goes in.
			if (mReportLog.Count >= SaveMaxNum)
			{
				mReportLog.Dequeue();
			}

			var model = new ReportRequestModel()
			{
				udid = udid,
				appId = appId,
				promoteAppId = promoteAppId,
				deviceType = deviceModel,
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

			// Serialized now, so localTime records when the event happened rather than when it is
			// sent.
			var json = JsonUtility.ToJson(model);
			mReportLog.Enqueue(json);
			mNeedToSave = true;
		}

		private IEnumerator DoWork()
		{
			// Runs first because InitDict clears the map, which would lose downloads started
			// before it.
			InitDict();
			while (true)
			{
				if (!isMoreGameEntryDataFetchFinished)
				{
					// This request sends upper-case language codes, unlike the other two requests.
					yield return Requests.RequestInfo<MoreGameEntryDataResponseModel>("http://gamepromote.example/promote_app/more/icon_info/v1",
						JsonUtility.ToJson(new MoreGameEntryDataRequestModel()
						{
							appId = appId,
							channel = channel,
							language =  isChinese ? "CN" : "EN",
						}),
						(request, t) =>
						{
							if (t.act == 0)
							{
								isMoreGameEntryDataFetchFinished = true;
								Debug.Log("Server disable moregame");
								OnMoreGameEntryDataFinished?.Invoke(false);
							}
							else if (t.act == 1)
							{
								isMoreGameEntryDataFetchFinished = true;
								mMoreGameEntryDataList = t.data.appInfo;
								// Preloads icons in a separate coroutine so this loop isn't held
								// up.
								StartCoroutine(PreloadImages());
								OnMoreGameEntryDataFinished?.Invoke(true);
							}
						}
					);
				}

				if (mMoreGameData == null)
				{
					yield return Requests.RequestInfo<MoreGameResponseModel>("http://gamepromote.example/promote_app/more/more_game/v1",
						JsonUtility.ToJson(new MoreGameRequestModel()
						{
							appId = appId,
							channel = channel,
							language = language,
							deviceType = deviceModel,
							udid = udid,
						}),
						(request, t) =>
						{
							if (t.act == 1)
							{
								mMoreGameData = t.data;
								// Requests the banner and list images now, so the first tap finds them.
								mMoreGameData.appBannerData?.ForEach(b => GetTexture(b.banPic, true));
								mMoreGameData.appTableData?.ForEach(b => GetTexture(b.icon, true));
							}
						}
					);
				}

				if (mInterstitialData == null)
				{
					yield return Requests.RequestInfo<InterstitialResponseModel>("http://gamepromote.example/promote_app/more/interstitial/v1",
						JsonUtility.ToJson(new InterstitialRequestModel()
						{
							appId = appId,
							channel = channel,
							language = language,
							deviceType = deviceModel,
							udid = udid,
							launchTime = sessionFlag,
						}),
						(request, t) =>
						{
							// Otherwise mInterstitialData stays null and the next pass asks again.
							if (t.act == 1 && t.data.ifAdOpen)
							{
								mInterstitialData = t.data;
							}
						}
					);
				}

				yield return G.TenSeconds;

				if(mReportLog.Count == 0)
					continue;

				//是否可以发送数据
				if(Application.internetReachability == NetworkReachability.NotReachable)
				{
					// While offline, only newly queued events are saved, and sending waits for a
					// later pass.
					if(mNeedToSave)
						SaveReportLog();
					continue;
				}

				// At most five per pass: with 12 queued, 5 are sent and 7 remain.
				var len = SendNumPer <= mReportLog.Count ? SendNumPer : mReportLog.Count;

				for (int i = 0; i < len; i++)
				{
					var json = mReportLog.Dequeue();
					// Empty entries are dropped without being sent.
					if(json == string.Empty)
						continue;
					// Each send is waited for before the next one starts.
					yield return Report.Resend(appKey, json);
				}

				// Saves the shortened queue so that sent events aren't sent again after a restart.
				SaveReportLog();
			}
		}

		private void SaveReportLog()
		{
			mNeedToSave = false;
			var logs = string.Empty;

			foreach (var report in mReportLog)
			{
				logs += report + "+++";
			}

			PlayerPrefs.SetString(MORE_GAME_REPORT_EVENT, logs);
			PlayerPrefs.Save();
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			// Saves pending reports when the app goes to the background.
			if (pauseStatus)
			{
				SaveReportLog();
			}
		}

		private IEnumerator RequestImage(string url, Action<Texture2D, string> callback)
		{
			if (!string.IsNullOrEmpty(url) && mCachedTextures.ContainsKey(url))
			{
				var path = mCachedTextures[url];
				if (!G.IsCacheValid(path))
				{
					yield return CommonRequests.RequestImage(url, callback);
				}
			}
			yield return null;
		}

		//----------- OffLineCache end -----------

		public override void OnDestroy()
		{
			// Saves the image map and pending reports before the shared queue is cleared.
			SaveDict();
			SaveReportLog();
			mReportLog.Clear();
			isInited = false;
			base.OnDestroy();
		}
	}
}
