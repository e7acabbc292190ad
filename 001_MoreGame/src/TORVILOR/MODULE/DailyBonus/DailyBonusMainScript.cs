/*
 * Runs a daily-bonus popup. Start shows either a gift-box panel or a row of day items, depending
 * on C.GotDayInx, and wires the close, thanks and get-more buttons. Get-more plays a rewarded
 * video under one of two keys, and OnFreeRewardVideoClose uses that key to either reclaim a day
 * gift or open the next box gift. Closing fades the panel, hands the last claimed graphic
 * (mTheGift) to DoGiftToLoot, destroys the object and raises OnDailyPanelClose. Update runs every
 * frame and pauses or resumes the get-more animations as video readiness changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ContainerCoreMain;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace TORVILOR.MODULE.DailyBonus
{
	/// <summary>
	/// The host must fill itemIcons (at least days.Length entries), boxGiftIcons and coinNums
	/// before Start runs. boxGiftIcons and coinNums are both indexed by mToOpenIndex, so coinNums
	/// needs at least as many entries as boxGiftIcons.
	/// </summary>
	public class DailyBonusMainScript : MonoBehaviour
	{
		#region CONSTS

		/// <summary>
		/// These keys are passed to PlayGetFreeRewardVideo and compared in OnFreeRewardVideoClose
		/// to route the close back to the box flow or the day flow, so the two must stay different.
		/// </summary>
		private static readonly string mBoxGetFreeKey = "BoxGetGift";
		private static readonly string mDayGetFreeKey = "DayGetGift";

		#endregion


		#region VARIABLES

		[NonSerialized]
		public Action OnDailyPanelClose;

		[NonSerialized]
		public Action<int> OnStartPlayGetFreeRewardVideo;

		[NonSerialized]
		public Action<int, int> OnSaveGiftClaimed; //the first value represents day index, the second value represents claim way, 0 is normal, 1 is video, 2 is open box, 3 is open box extra gift

		/// <summary>
		/// Receives 1 when WJUtils reports the closed video's key as unlocked, otherwise 0.
		/// </summary>
		public Action<int> OnVideoPlayed;

		public Sprite blockBg;


		[NonSerialized]
		public Action<Graphic> DoGiftToLoot;

		public FingerHintScript fingerHint;

		public Sprite itemBg;

		///gift box
		[Space(20)]
		[Header("Box Panel Objects")]
		public GameObject boxPanel;

		public Graphic boxCloseBtn;

		public SkeletonGraphic boxGetMoreBtn;

		public SkeletonGraphic boxAnim;

		public RectTransform boxGiftRoot;

		public SortLayerHelperScript successParticle;

		///day gift
		[Header("Day Panel Objects")]
		public CanvasGroup dayPanel;

		public BonusItemScript[] days;

		[Space(20)]

		///gift panel
		[Header("Gift Panel Objects")]
		public GameObject giftPanel;

		public SkeletonGraphic getMoreBtn;


		public RawImage giftItem;

		public RectTransform giftRoot;

		///common
		[Header("The character root")]
		public RectTransform charRoot;

		[NonSerialized]
		public Texture2D[] itemIcons;

		[NonSerialized]
		public Texture2D[] boxGiftIcons;

		[NonSerialized]
		public int[] coinNums;

		public Graphic closeBtn;

		public Text panelTitle;

		public RectTransform panelMask;

		public Text thanksBtn;

		public Text boxPanelTitle;
		public Text boxThanksBtn;
		public Text boxCoinText;

		private string _layerName;

		/// <summary>
		/// Holds the last day whose state was PreGot during the DoDaysPanel loop; its item becomes
		/// the first gift and the finger target.
		/// </summary>
		private BonusItemScript theDay;
		#endregion


		#region PROPERTIES

		/// <summary>
		/// The setter also writes the sorting layer of the Canvas on this object. The value is
		/// passed to each day's Show and to the success particle, so it should be set before Start
		/// runs.
		/// </summary>
		public string LayerName
		{
			get { return _layerName; }
			set
			{
				_layerName = value;
				gameObject.GetComponent<Canvas>().sortingLayerName = value;
			}
		}

		#endregion


		#region METHODS

		/// <summary>
		/// Each access looks the component up again, adding an AudioSource the first time one is
		/// missing.
		/// </summary>
		private AudioSource mAudioSource
		{
			get { return this.GetOrAddComponent<AudioSource>(); }
		}

		/// <summary>
		/// The mask blocks input while the opening panel animates. The video-close handler is
		/// subscribed only after the panel coroutine finishes and one more frame passes.
		/// </summary>
		private IEnumerator Start()
		{
			getMoreBtn.transform.localScale = Vector3.zero;
			panelMask.gameObject.SetActive(true);

			PlaySound(C.GetSoundName(C.AUDIO_COME_TOMORROW));
			// For example, a GotDayInx of 4 or more shows the box panel, while 3 shows the day
			// row.
			if (C.GotDayInx >= 4)
			{
				yield return DoBoxPanel();
			}
			else
			{
				yield return DoDaysPanel();
			}
			panelMask.gameObject.SetActive(false);
			yield return null;
			WJUtils.OnGetFreeRewardVideoClose += OnFreeRewardVideoClose;
		}

		/// <summary>
		/// The box scales to 0.8 over 0.3 s before it becomes clickable. The close button appears 2
		/// s later; thanks and get-more stay hidden until DoBoxClaimGift shows them.
		/// </summary>
		private IEnumerator DoBoxPanel()
		{
			boxPanelTitle.text = C.PanelTitle;
			boxPanelTitle.font = C.GetFont();
			boxThanksBtn.text = C.BtnThanksText;
			boxThanksBtn.font = C.GetFont();
			fingerHint.HideFinger();
			boxGiftRoot.gameObject.SetActive(false);
			boxPanel.gameObject.SetActive(true);
			boxAnim.gameObject.SetActive(true);
			boxCloseBtn.gameObject.SetActive(false);
			boxThanksBtn.gameObject.SetActive(false);
			boxGetMoreBtn.gameObject.SetActive(false);
			boxAnim.transform.localScale = Vector3.zero;
			yield return boxAnim.transform.DOScale(Vector3.one * 0.8f, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
			EventTriggerListener.Get(boxAnim.gameObject).OnUnityClick.RemoveAllListeners();
			EventTriggerListener.Get(boxAnim.gameObject).OnUnityClick.AddListener(OnClickGiftBox);
			boxAnim.AnimationState.SetAnimation(1, "aniIdle", true);
			fingerHint.SetFingerClickTarget(boxAnim.transform, Vector3.zero);
			yield return new WaitForSeconds(2.0f);

			boxCloseBtn.gameObject.SetActive(true);
			boxCloseBtn.transform.localScale = Vector3.zero;
			// Passing boxGetMoreBtn selects the box-key branch in SetPanelBtnActions, because it
			// is not this.getMoreBtn.
			SetPanelBtnActions(boxCloseBtn, boxThanksBtn, boxGetMoreBtn, HideBoxPanelBtns);

			boxCloseBtn.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
		}

		/// <summary>
		/// Picks one of four skins from video readiness and language. The "connection" skins are
		/// used when no video is ready, so the initial "default" is always overwritten.
		/// </summary>
		private string GetMoreSkinName()
		{
			var skinName = "default";
			if (!WJUtils.IsGetFreeRewardVideoReady())
			{
				skinName = C.IsChinese ? "cn-connection" : "en-connection";
			}
			else
			{
				skinName = C.IsChinese ? "cn-more" : "en-onemore";
			}
			return skinName;
		}

		/// <summary>
		/// Each day's Show runs as its own coroutine, started C.QuarterSecond apart, so the items
		/// appear in sequence.
		/// </summary>
		private IEnumerator DoDaysPanel()
		{
			dayPanel.gameObject.SetActive(true);
			panelTitle.text = C.PanelTitle;
			panelTitle.font = C.GetFont();
			thanksBtn.text = C.BtnThanksText;
			thanksBtn.font = C.GetFont();
			SetPanelBtnActions(closeBtn, thanksBtn, getMoreBtn, HideGiftPanelBtns);
			giftPanel.SetActive(false);
			closeBtn.gameObject.SetActive(false);
			thanksBtn.gameObject.SetActive(false);
			getMoreBtn.gameObject.SetActive(false);


			for (int i = 0; i < days.Length; i++)
			{
				var state = C.GetItemState(i);
				if (state == ItemState.PreGot)
				{
					theDay = days[i];
				}
				// The first callback runs on claim: it calls C.SetItemGot, reports GotDayInx with
				// way 0, refreshes every day's state and opens the gift panel. The second callback
				// is OnDayGiftFinishMove; the third does nothing.
				StartCoroutine(days[i].Show(LayerName, I18N.Font(true), C.GetNameOfDay(i), C.GetNameOfDayColor(i), itemIcons[i], state, blockBg, itemBg, giftRoot, () =>
				{
					C.SetItemGot();
					if (OnSaveGiftClaimed != null)
					{
						OnSaveGiftClaimed(C.GotDayInx, 0);
					}
					for (int ix = 0; ix < days.Length; ix++)
					{
						var itemState = C.GetItemState(ix);
						days[ix].SetState(itemState);
					}
					giftPanel.SetActive(true);
					PlaySound("bling1");
					fingerHint.HideFinger();
				}, OnDayGiftFinishMove, () => { }));
				yield return C.QuarterSecond;
			}

			// theDay must have been assigned by the loop above; its item is the gift handed over
			// if the panel closes without a reclaim.
			mTheGift = theDay.item;
			fingerHint.SetFingerClickTarget(theDay.item.transform, new Vector3(0.3f, -0.4f));
			yield return null;
		}

		private Graphic mTheGift;

		/// <summary>
		/// When GotDayInx has reached the last day (index 6 for seven days), no get-more is offered
		/// and the panel closes straight away. Otherwise get-more plays "aniStart" while
		/// transparent for 0.12 s and then becomes visible.
		/// </summary>
		private IEnumerator OnDayGiftFinishMove()
		{
			PlaySound(C.GetSoundName(C.AUDIO_CHEERS_GIFT));
			closeBtn.gameObject.SetActive(true);
			thanksBtn.gameObject.SetActive(true);
			getMoreBtn.gameObject.SetActive(true);
			getMoreBtn.ChangeSkin(GetMoreSkinName());
			closeBtn.transform.localScale = Vector3.zero;
			var oriColor = thanksBtn.color;
			oriColor.a = 0;
			thanksBtn.color = oriColor;
			if (C.GotDayInx >= (days.Length - 1))
			{
				yield return DoPanelClose();
			}
			else
			{
				getMoreBtn.transform.localScale = Vector3.one;
				getMoreBtn.color = Color.clear;
				// Keeps Update from freezing the intro animation; PlayGetMoreIdle sets this back
				// to true when the intro track completes.
				isShouldUpdate = false;
				var track = getMoreBtn.AnimationState.SetAnimation(0, "aniStart", false);
				track.Complete -= PlayGetMoreIdle;
				track.Complete += PlayGetMoreIdle;
				yield return new WaitForSeconds(0.12f);
				getMoreBtn.color = Color.white;
				var offset = isLandscape ? new Vector3(2.4f, -0.2f, 0) : new Vector3(1f, -0.2f, 0);
				// Of the two callbacks passed to the finger hint, one replays "aniTips" and
				// returns to idle when it ends; the other reports video readiness.
				fingerHint.SetFingerClickTarget(getMoreBtn.transform, offset, () =>
				{
					var oTrack = getMoreBtn.AnimationState.SetAnimation(0, "aniTips", false);
					oTrack.Complete -= PlayGetMoreIdle;
					oTrack.Complete += PlayGetMoreIdle;
				}, () => WJUtils.IsGetFreeRewardVideoReady());
				yield return new WaitForSeconds(2.0f);

				yield return DOTweenModuleUI.DOFade(thanksBtn, 1, 0.5f).WaitForCompletion();
				yield return closeBtn.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
			}
		}

		/// <summary>
		/// Handlers are removed before they are added, so each track carries at most one
		/// PlayGetMoreIdle. Setting isShouldUpdate lets Update pause the idle loop while no video
		/// is ready.
		/// </summary>
		private void PlayGetMoreIdle(TrackEntry trackEntry)
		{
			isShouldUpdate = true;
			getMoreBtn.AnimationState.SetAnimation(0, "aniIdle", true);
		}

		private void PlayBoxGetMoreIdle(TrackEntry trackEntry)
		{
			isShouldUpdate = true;
			boxGetMoreBtn.AnimationState.SetAnimation(0, "aniIdle", true);
		}

		/// <summary>
		/// Both get-more skeletons are updated every frame, including the one on the panel that is
		/// not shown.
		/// </summary>
		private void Update()
		{
			var rewardAdReady = WJUtils.IsGetFreeRewardVideoReady();
			lastRewardAdState = rewardAdReady;
			UpdateSkeletonState(getMoreBtn, rewardAdReady);
			UpdateSkeletonState(boxGetMoreBtn, rewardAdReady);
		}

		/// <summary>
		/// When no video is ready and the intro has finished, the skeleton is frozen in its setup
		/// pose with track 0 rewound; otherwise it runs at normal speed. Resetting the skin every
		/// frame keeps the label in step with readiness.
		/// </summary>
		private void UpdateSkeletonState(SkeletonGraphic skeleton, bool isReady)
		{
			if (skeleton && skeleton.Skeleton != null)
			{
				if (!isReady && isShouldUpdate)
				{
					skeleton.timeScale = 0;
					skeleton.Skeleton.SetBonesToSetupPose();
					skeleton.AnimationState.Tracks.Items[0].TrackTime = 0;
				}
				else
				{
					skeleton.timeScale = 1;
				}
				skeleton.ChangeSkin(GetMoreSkinName());
			}
		}

		/// <summary>
		/// Replaces all existing listeners, so calling this again on the same object does not stack
		/// handlers.
		/// </summary>
		private void SetClickAction(GameObject go, Action action)
		{
			EventTriggerListener.Get(go).OnUnityClick.RemoveAllListeners();
			EventTriggerListener.Get(go).OnUnityClick.AddListener(action.Invoke);
		}

		/// <summary>
		/// Close and thanks each drop their own listener on the first click, so a double tap cannot
		/// run hideAction twice; the hide runs after a 0.2 s shake. Get-more compares by reference:
		/// this.getMoreBtn uses the day key and reports 0, and any other button uses the box key
		/// and reports 1. When no video is ready, a get-more tap only hides the finger.
		/// </summary>
		private void SetPanelBtnActions(Graphic closeBtn, Graphic thanksBtn, Graphic getMoreBtn, Action hideAction)
		{
			SetClickAction(closeBtn.gameObject, () =>
			{
				EventTriggerListener.Get(closeBtn.gameObject).OnUnityClick.RemoveAllListeners();
				closeBtn.rectTransform.DOShakeScale(0.2f, 0.3f, 50).OnComplete(() =>
				{
					hideAction();
				});
			});
			SetClickAction(thanksBtn.gameObject, () =>
			{
				EventTriggerListener.Get(thanksBtn.gameObject).OnUnityClick.RemoveAllListeners();
				thanksBtn.rectTransform.DOShakeScale(0.2f, 0.3f, 50).OnComplete(() =>
				{
					hideAction();
				});
			});
			if (getMoreBtn == this.getMoreBtn)
			{
				SetClickAction(getMoreBtn.gameObject, () =>
				{
					fingerHint.HideFinger();
					if (WJUtils.IsGetFreeRewardVideoReady())
					{
						// The mask stays on until the video-close handling finishes.
						panelMask.gameObject.SetActive(true);
						if (OnStartPlayGetFreeRewardVideo != null)
						{
							OnStartPlayGetFreeRewardVideo(0);
						}
						WJUtils.PlayGetFreeRewardVideo(mDayGetFreeKey, false);
					}
				});
			}
			else
			{
				SetClickAction(getMoreBtn.gameObject, () =>
				{
					fingerHint.HideFinger();
					if (WJUtils.IsGetFreeRewardVideoReady())
					{
						panelMask.gameObject.SetActive(true);
						if (OnStartPlayGetFreeRewardVideo != null)
						{
							OnStartPlayGetFreeRewardVideo(1);
						}
						WJUtils.PlayGetFreeRewardVideo(mBoxGetFreeKey, false);
					}
				});
			}
		}

		private bool lastRewardAdState;

		private void OnDestroy()
		{
			WJUtils.OnGetFreeRewardVideoClose -= OnFreeRewardVideoClose;
		}

		private int mToOpenIndex;
		private bool isShouldUpdate;

		/// <summary>
		/// The rewarded argument is not read; routing depends only on the key. A key that matches
		/// neither constant only reports OnVideoPlayed, turns the mask on and hides the finger.
		/// </summary>
		private void OnFreeRewardVideoClose(string getFreeLockKey, int rewarded)
		{
			if (OnVideoPlayed != null)
			{
				if (WJUtils.IsGetFreeUnlocked(getFreeLockKey))
				{
					OnVideoPlayed(1);
				}
				else
				{
					OnVideoPlayed(0);
				}
			}
			panelMask.gameObject.SetActive(true);
			fingerHint.HideFinger();
			var isDayGift = getFreeLockKey == mDayGetFreeKey;
			var isBoxGift = getFreeLockKey == mBoxGetFreeKey;
			if (isDayGift)
			{
				StartCoroutine(DoReclaimDayGift());
			}
			else if (isBoxGift)
			{
				// The index is advanced before the report and the claim. For example, after the
				// tap opens gift 0, the first box-key close reports (1, 3) and opens
				// boxGiftIcons[1].
				mToOpenIndex++;
				if (OnSaveGiftClaimed != null)
				{
					OnSaveGiftClaimed(mToOpenIndex, 3);
				}
				StartCoroutine(DoBoxClaimGift(0.6f));
			}
		}

		/// <summary>
		/// Moves the current day's item back into its background and resizes it to fit the item
		/// bounds. It then claims the next day through C.SetItemGot, reports way 1 and plays that
		/// day's got effect. If the item has no texture, it only releases the mask and stops.
		/// </summary>
		private IEnumerator DoReclaimDayGift()
		{
			getMoreBtn.transform.localScale = Vector3.zero;
			yield return DOTweenModuleUI.DOFade(thanksBtn, 0.0f, 0.2f).WaitForCompletion();
			yield return null;
			var theGotDay = days[C.GotDayInx];
			var item = theGotDay.item;
			item.transform.SetParent(theGotDay.itemBg.transform);

			if (item.texture == null)
			{
				panelMask.gameObject.SetActive(false);
				yield break;
			}

			item.transform.localPosition = Vector3.zero;
			item.rectTransform.sizeDelta = isLandscape
				? item.texture.BestFit(C.ITEM_BOUND.x, C.ITEM_BOUND.y).size
				: item.texture.BestFit(C.ITEM_BOUND_PORTRAIT.x, C.ITEM_BOUND_PORTRAIT.y).size;

			var canvas = item.GetComponent<Canvas>();
			if (canvas)
			{
				canvas.overrideSorting = false;
			}
			// The next day is read before C.SetItemGot runs, because the claim changes GotDayInx.
			var theNextGotDay = days[C.GotDayInx + 1];
			C.SetItemGot();
			if (OnSaveGiftClaimed != null)
			{
				OnSaveGiftClaimed(C.GotDayInx, 1);
			}
			yield return theNextGotDay.DoGotEffect();
			mTheGift = theNextGotDay.item;

			for (var i = 0; i < days.Length; i++)
			{
				var state = C.GetItemState(i);
				days[i].SetState(state);
			}
			panelMask.gameObject.SetActive(false);
		}


		public void SetCamera(Camera camera)
		{
			GetComponent<Canvas>().worldCamera = camera;
		}

		/// <summary>
		/// The particle uses this panel's sorting layer with a fixed order of 200.
		/// </summary>
		private void PlaySuccessParticle()
		{
			successParticle.gameObject.SetActive(true);
			successParticle.LayerName = LayerName;
			successParticle.LayerValue = 200;
		}

		/// <summary>
		/// Clips load from Resources under "Sounds/". A missing clip is skipped, and so is any
		/// sound requested while another is still playing.
		/// </summary>
		private void PlaySound(string clipName)
		{
			var aClipPath = "Sounds/" + clipName;
			AudioClip aClip = Resources.Load<AudioClip>(aClipPath);
			if (aClip)
			{
				if (!mAudioSource.isPlaying)
				{
					mAudioSource.PlayOneShot(aClip);
				}
			}
		}

		/// <summary>
		/// DOKill stops any tweens running on the gift root before it fades; the panel then closes
		/// after the buttons start their 0.5 s fade.
		/// </summary>
		private void HideGiftPanelBtns()
		{
			fingerHint.HideFinger();
			EventTriggerListener.Remove(closeBtn);
			EventTriggerListener.Remove(thanksBtn);
			EventTriggerListener.Remove(getMoreBtn);
			DOTweenModuleUI.DOFade(closeBtn, 0f, 0.5f);
			DOTweenModuleUI.DOFade(thanksBtn, 0f, 0.5f);
			DOTweenModuleUI.DOFade(getMoreBtn, 0f, 0.5f);
			var g = giftRoot.gameObject.GetComponent<Graphic>();
			g.DOKill(false);
			DOTweenModuleUI.DOFade(g, 0f, 0.5f);
			StartCoroutine(DoPanelClose());
		}

		/// <summary>
		/// Same as the day-panel hide, but it also fades the box title.
		/// </summary>
		private void HideBoxPanelBtns()
		{
			fingerHint.HideFinger();
			EventTriggerListener.Remove(boxCloseBtn);
			EventTriggerListener.Remove(boxThanksBtn);
			EventTriggerListener.Remove(boxGetMoreBtn);
			DOTweenModuleUI.DOFade(boxCloseBtn, 0f, 0.5f);
			DOTweenModuleUI.DOFade(boxThanksBtn, 0f, 0.5f);
			DOTweenModuleUI.DOFade(boxGetMoreBtn, 0f, 0.5f);
			DOTweenModuleUI.DOFade(boxPanelTitle, 0f, 0.5f);
			var g = boxGiftRoot.gameObject.GetComponent<Graphic>();
			g.DOKill(false);
			DOTweenModuleUI.DOFade(g, 0f, 0.5f);
			StartCoroutine(DoPanelClose());
		}

		/// <summary>
		/// The day panel fades over 0.5 s, and the success particle gets a further 2.2 s. Destroy
		/// takes effect at the end of the frame, so the finger hide and the close event below still
		/// run.
		/// </summary>
		private IEnumerator DoPanelClose()
		{
			PlaySound("bling2");
			PlaySuccessParticle();

			yield return DOTween.To(() => dayPanel.alpha, t => dayPanel.alpha = t, 0f, 0.5f).WaitForCompletion();
			yield return new WaitForSeconds(2.2f);
			dayPanel.gameObject.SetActive(false);
			if (DoGiftToLoot != null)
			{
				DoGiftToLoot(mTheGift);
				Destroy(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
			fingerHint.HideFinger();
			if (OnDailyPanelClose != null)
			{
				OnDailyPanelClose();
			}
		}

		private void OnClickGiftBox()
		{
			// The box opens once by tap; later gifts come from the get-more button.
			EventTriggerListener.Get(boxAnim.gameObject).OnUnityClick.RemoveAllListeners();
			if (OnSaveGiftClaimed != null)
			{
				OnSaveGiftClaimed(mToOpenIndex, 2);
			}
			PlaySound("Common_021");
			C.SaveClaimedDate();
			// The tap opens the first gift with no wait (1.3 seconds past the first index). Box-key
			// ad closes open the later gifts and pass 0.6 seconds instead.
			StartCoroutine(DoBoxClaimGift(mToOpenIndex == 0 ? 0 : 1.3f));
		}

		/// <summary>
		/// A nonzero t first holds the idle animation for t seconds before the box opens. After the
		/// gift scales in, the box slides 2000 units down and off screen.
		/// </summary>
		private IEnumerator DoBoxClaimGift(float t = 0.0f)
		{
			boxThanksBtn.gameObject.SetActive(true);
			var oriColor = boxThanksBtn.color;
			oriColor.a = 0;
			boxThanksBtn.color = oriColor;
			boxGetMoreBtn.gameObject.SetActive(true);
			boxGetMoreBtn.transform.localScale = Vector3.zero;
			boxGiftRoot.transform.localScale = Vector3.zero;
			fingerHint.HideFinger();
			PlaySound("bling1");
			giftItem.gameObject.SetActive(true);
			giftItem.texture = boxGiftIcons[mToOpenIndex];
			giftItem.SetNativeSize();
			giftItem.color = Color.white;
			// The pulse of an earlier gift is stopped and its scale reset, so only one pulse runs.
			giftItem.transform.DOKill();
			giftItem.transform.localScale = Vector3.one;
			giftItem.rectTransform.sizeDelta = isLandscape
				? giftItem.texture.BestFit(C.ITEM_BOUND.x, C.ITEM_BOUND.y).size
				: giftItem.texture.BestFit(C.ITEM_BOUND_PORTRAIT.x, C.ITEM_BOUND_PORTRAIT.y).size;
			// The coin count is shown only when it is positive.
			if (coinNums[mToOpenIndex] > 0)
			{
				boxCoinText.gameObject.SetActive(true);
				boxCoinText.text = "x " + coinNums[mToOpenIndex];
				boxCoinText.font = C.GetFont();
			}
			else
			{
				boxCoinText.gameObject.SetActive(false);
			}
			boxGiftRoot.gameObject.SetActive(true);

			var boxTr = boxAnim.rectTransform;
			// Resets the box to the centre, because an earlier opening left it at -2000.
			boxTr.anchoredPosition = Vector2.zero;

			if (t != 0.0f)
			{
				boxAnim.AnimationState.SetAnimation(1, "aniIdle", false);
				yield return new WaitForSeconds(t);
			}

			boxAnim.AnimationState.SetAnimation(1, "aniOpen", false);
			yield return boxGiftRoot.transform.DOScale(1.0f, 0.83f).SetEase(Ease.OutBack).WaitForCompletion();
			panelMask.gameObject.SetActive(false);
			mTheGift = giftItem;
			// int.MaxValue loops make the pulse run effectively until the object is destroyed or
			// the next gift opens.
			giftItem.transform.DOScale(0.93f, 1).SetEase(Ease.InOutSine).SetLoops(int.MaxValue, LoopType.Yoyo);
			yield return boxTr.DOAnchorPosY(-2000f, 0.5f, false).SetEase(Ease.InBack).SetDelay(0.2f).WaitForCompletion();
			PlaySound(C.GetSoundName(C.AUDIO_CHEERS_BOX));

			// For example, with three box icons, gifts 0 and 1 offer get-more, and gift 2 closes
			// the panel.
			if (mToOpenIndex < boxGiftIcons.Length - 1)
			{
				boxGetMoreBtn.transform.localScale = Vector3.one;
				boxGetMoreBtn.color = Color.clear;
				isShouldUpdate = false;
				var track = boxGetMoreBtn.AnimationState.SetAnimation(0, "aniStart", false);
				yield return new WaitForSeconds(0.12f);
				boxGetMoreBtn.color = Color.white;
				track.Complete -= PlayBoxGetMoreIdle;
				track.Complete += PlayBoxGetMoreIdle;

				yield return DOTweenModuleUI.DOFade(boxThanksBtn, 1, 0.5f).SetDelay(0.4f).WaitForCompletion();
				var offset = isLandscape ? new Vector3(2.4f, -0.2f, 0) : new Vector3(1f, -0.2f, 0);
				fingerHint.SetFingerClickTarget(boxGetMoreBtn.transform, offset, () =>
				{
					var oTrack = boxGetMoreBtn.AnimationState.SetAnimation(0, "aniTips", false);

					oTrack.Complete -= PlayBoxGetMoreIdle;
					oTrack.Complete += PlayBoxGetMoreIdle;
				}, () => WJUtils.IsGetFreeRewardVideoReady());
			}
			else
			{
				yield return DoPanelClose();
			}
		}

		#endregion

		/// <summary>
		/// Selects the landscape or portrait item bounds and the finger offset for the get-more
		/// buttons.
		/// </summary>
		public bool isLandscape = false;
	}
}
