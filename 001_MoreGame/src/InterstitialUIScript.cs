/*
 * Shows a single interstitial promotion panel that slides up from below and slides back down when
 * closed. Create pulls a DisplayModel from the given provider, loads the InterstitialPanel prefab,
 * fills its image and language button, sizes it to the texture's aspect for a landscape or
 * portrait screen, then animates it in and reports a show event. The static isOpened flag is
 * shared by all instances and makes Create return early while a panel exists: Awake sets it, and
 * Close or OnDestroy clears it. The mask object is on during the slide-in and turned off when the
 * slide-in finishes.
 */
using System;
using System.Collections;
using DG.Tweening;
using MoreGame;
using UnityEngine;
using UnityEngine.UI;


public class InterstitialUIScript : MonoBehaviour
{
	public Button close;
	public Button download;
	public RoundCornerRawImage image;
	public RawImage button_en, button_zh;
	/// <summary>
	/// Create stores this on every call, before the open check, so it holds the latest provider
	/// even when no panel is shown.
	/// </summary>
	static Func<DisplayModel> getInterstitial;
	static bool isOpened = false;

	void Awake()
	{
		close.onClick.RemoveAllListeners();
		// isOpened turns true as soon as the prefab is instantiated. Close clears it only after
		// the slide-out ends, so Create cannot stack a second panel during either animation;
		// OnDestroy also clears it for a panel torn down before that.
		isOpened = true;
		close.onClick.AddListener(() =>
		{
			// Close runs as a coroutine on this panel, so destroying the panel during the
			// slide-out also ends that coroutine.
			StartCoroutine(Close());
		});
	}

	IEnumerator Close()
	{
		// Slides down to the same -1000 offset Create starts from, over half a second, and waits
		// so the object is destroyed only after the tween ends.
		yield return (transform as RectTransform).DOAnchorPosY(-1000, 0.5f).SetEase(Ease.InCubic).WaitForCompletion();
		isOpened = false;
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		isOpened = false;
	}

	public static void Create(Func<DisplayModel> displayModelAction, Action onClickDownload, RectTransform mask, Transform safeArea, bool isChinese)
	{
		getInterstitial = displayModelAction;
		if (getInterstitial == null || isOpened)
		{
			return;
		}
		DisplayModel interstitialModel = getInterstitial();
		// The negated texture uses Unity's object truth test, so a destroyed texture also ends the
		// call here.
		if (interstitialModel == null || !interstitialModel.interstitial)
		{
			return;
		}

		Texture2D interstitialTexture = interstitialModel.interstitial;

		// Enabled before the prefab is built and disabled by the slide-in tween's OnComplete at
		// the end.
		mask.gameObject.SetActive(true);
		var go = Instantiate(Resources.Load<GameObject>("InterstitialPanel"));
		var script = go.GetComponent<InterstitialUIScript>();
		script.image.texture = interstitialTexture;
		script.button_en.gameObject.SetActive(!isChinese);
		script.button_zh.gameObject.SetActive(isChinese);
		script.download.onClick.RemoveAllListeners();
		script.download.onClick.AddListener(() =>
		{
			if (onClickDownload != null)
			{
				onClickDownload();
			}
		});

		var rect = script.GetComponent<RectTransform>();
		rect.SetParent(safeArea);
		rect.localScale = Vector3.one;
		rect.localPosition = Vector3.zero;
		// Starts 1000 units below its anchor; the tween at the end moves it up to 0.
		rect.anchoredPosition = new Vector2(0, -1000);

		// Landscape: 20-unit side insets fix the width and the height follows the texture aspect.
		// Example: a 1000-wide panel with an 800x400 texture gives height 500, so the panel is 575
		// tall and the image 500.
		if (Screen.width > Screen.height)
		{

			rect.offsetMin = new Vector2(20, rect.offsetMin.y);
			rect.offsetMax = new Vector2(-20, rect.offsetMax.y);


			rect.SetSiblingIndex(mask.GetSiblingIndex());

			float width = rect.rect.width;
			float height = width * interstitialTexture.height * 1f / interstitialTexture.width;

			rect.sizeDelta = new Vector2(rect.sizeDelta.x, height + 75);//75是按钮的高度,图片宽度不变,设置新的高度

			script.image.rectTransform.sizeDelta = new Vector2(script.image.rectTransform.sizeDelta.x, height);
			script.download.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -10);
		}
		else
		{
			// Portrait: 40-unit top and bottom insets on a vertically stretched anchor fix the
			// height, and the width follows the texture aspect of what remains above the 75-unit
			// button. Example: height 1075 with an 800x400 texture gives width 1000*800/400 =
			// 2000.
			rect.anchorMin = new Vector2(0.5f, 0);
			rect.anchorMax = new Vector2(0.5f, 1);

			rect.offsetMin = new Vector2(rect.offsetMin.x, 40);
			rect.offsetMax = new Vector2(rect.offsetMin.y, -40);

			rect.SetSiblingIndex(mask.GetSiblingIndex());

			float height = rect.rect.height;
			float width = (height - 75) * interstitialTexture.width * 1f / interstitialTexture.height;
			rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
			rect.anchoredPosition = new Vector2(0, -1000);
			script.image.rectTransform.sizeDelta = new Vector2(0, height - 75);
			script.download.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -10);
		}

		rect.DOAnchorPosY(0, 0.3f).SetEase(Ease.OutCubic).OnComplete(() =>
		{
			mask.gameObject.SetActive(false);
		});
		// Reports a show event only when a panel was actually built; calls that return early
		// report nothing.
		MonoSingleton<PromoteManager>.Instance.ReportAd(interstitialModel.packageName, "show", interstitialModel.textureId, "inner", "inter", "inter_1");
	}
}
