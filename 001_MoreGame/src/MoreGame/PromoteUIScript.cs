/*
 * Drives the more-games promotion screen, made of a launcher button, a sliding panel P2 with an
 * auto-paging banner strip above a list of table rows, and a hand-off to the interstitial. OpenP1
 * shows the button and stores the banner and table providers. A click calls IsDataValid, which
 * fetches and filters both lists into _banners and _tables. OpenP2 then fades in the background,
 * slides P2 up and builds banners and rows from those lists. Close reverses the animation and runs
 * the caller's close callback. Each frame, Update reapplies the screen safe area to the second
 * child's anchors when it changes and pages the banners every three seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TORVILOR.Extensions;
using MoreGame.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
namespace MoreGame
{

    public class PromoteUIScript : MonoBehaviour
    {

        /// <summary>
        /// Read only in the editor, where it selects which rect pair GetSafeArea uses in place of
        /// Screen.safeArea; None keeps the real value.
        /// </summary>
        public enum SimDevice { None, iPhoneX, iPhoneXsMax }
        public static SimDevice Sim = SimDevice.iPhoneX;

        /// <summary>
        /// Each Rect holds fractions of screen width and height, portrait first and landscape
        /// second; GetSafeArea scales them by the current screen size.
        /// </summary>
        private Rect[] NSA_iPhoneX = new[]
        {
            new Rect(0f, 102f/2436f, 1f, 2202/2436f),     // Portrait
			new Rect(132f/2436f, 63f/1125f, 2172/2436f, 1062f/1125f)     // Landscape
		};  //iPhoneX SafeArea

		private Rect[] NSA_iPhoneXsMax = new[]
        {
            new Rect(0f, 102f/2688f, 1f, 2454/2688f),     // Portrait
			new Rect(132f/2688f, 63f/1242f, 2424/2688f, 1179f/1242f)     // Landscape
		};  //iPhoneXsMax SafeArea

		MoreGameButtonScript mMoreGameButton;
        /// <summary>
        /// Created on first access from the prefab loaded in Awake, and left inactive until OpenP1
        /// shows it.
        /// </summary>
        public MoreGameButtonScript MoreGameButton
        {
            get
            {
                if (mMoreGameButton == null)
                {
                    mMoreGameButton = Instantiate(mMoreGameButtonPrefab).GetComponent<MoreGameButtonScript>();
                    mMoreGameButton.gameObject.SetActive(false);
                }
                return mMoreGameButton;
            }
        }

        public MoreGameButtonScript MoreGameButtonPrefab
        {
            get
            {
                return mMoreGameButtonPrefab;
            }
        }


        public RectTransform P2;
        public RectTransform Mask; //遮罩
        public RectTransform SafeArea; //安全区域
        RectTransform Panel; //更多游戏面板
        public RectTransform root; //广告root
        public RectTransform bannerRoot; //banner的root
        public RectTransform tableRoot; //list的root
        public RectTransform bannerView;
        public RectTransform bgPanel; //背景
        public Button close;
        public AudioClip closeSound;
        public AudioClip clickSound;
        float bannerHeight;
        // The providers given to OpenP1; without them the lists come from PromoteManager.
        Func<List<DisplayModel>> mGetBanners, mGetTables;
        /// <summary>
        /// Falls back to PromoteManager's list when OpenP1 gave no provider or was never called.
        /// </summary>
        Func<List<DisplayModel>> getBanners
        {
            get
            {
                return mGetBanners ?? PromoteManager.Instance.GetBanners;
            }
        }
        Func<List<DisplayModel>> getTables
        {
            get
            {
                return mGetTables ?? PromoteManager.Instance.GetTables;
            }
        }
        MoreGameButtonScript mMoreGameButtonPrefab;
        PageView mPageView;
        Action mOnClickClose;
        /// <summary>
        /// Seconds since the last automatic banner page change.
        /// </summary>
        float t;
        /// <summary>
        /// Filtered lists written by IsDataValid and read by CreateBanner and CreateTable.
        /// </summary>
        List<DisplayModel> _banners;
        List<DisplayModel> _tables;

        bool isChinese = false;

        void Awake()
        {
            mMoreGameButtonPrefab = Resources.Load<GameObject>("MoreGameButton").GetComponent<MoreGameButtonScript>();

            var canvasScaler = GetComponent<CanvasScaler>();
            // Matches width in landscape and height in portrait, judged once in Awake.
            canvasScaler.matchWidthOrHeight = Screen.width > Screen.height ? 0 : 1;

            bgPanel.gameObject.SetActive(false);
            close.onClick.RemoveAllListeners();
            close.onClick.AddListener(() =>
            {
                StartCoroutine(Close());
            });
            Mask.gameObject.SetActive(false);

            // The safe-area panel must be the second child; ApplySafeArea writes its anchors.
            Panel = transform.GetChild(1) as RectTransform;

            if (Panel == null)
            {
                Debug.LogError("Cannot apply safe area - no RectTransform found on " + transform.name);
                Destroy(gameObject);
            }

            // Applies the safe area at once, so the panel is placed before the first Update.
            Refresh();
        }

        public void OnClickMoreGame(Action onClickClose)
        {


            // IsDataValid fills the lists OpenP2 builds from; without data nothing opens.
            if (IsDataValid())
            {
                StartCoroutine(OpenP2());
            }
            // Stored only when non-null, so a later null keeps the earlier callback in place.
            if (onClickClose != null)
            {
                mOnClickClose = onClickClose;
            }
        }

        public void OpenP1(bool isChinese, Func<DisplayModel> getTexAction, Func<List<DisplayModel>> getBanners, Func<List<DisplayModel>> getTables)
        {
            // Returns while the launcher button is already shown, so repeated calls keep the first
            // language and providers.
            if (MoreGameButton.gameObject.activeSelf)
            {
                return;
            }

            this.isChinese = isChinese;
            mGetBanners = getBanners;
            mGetTables = getTables;

            MoreGameButton.Show();

            // Parented beside P2 and stretched to fill that parent with zero offsets.
            MoreGameButton.transform.SetParent(P2.parent);
            MoreGameButton.transform.localScale = Vector3.one;
            var rect = MoreGameButton.transform as RectTransform;
            rect.anchorMax = Vector2.one;
            rect.anchorMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
            rect.offsetMin = Vector2.zero;

            MoreGameButton.gameObject.SetActive(true);
            // Replaces any earlier handler. With valid data it opens P2 and hides the button;
            // otherwise it opens DefaultURL.
            MoreGameButton.OnClick = () =>
            {
                if (IsDataValid())
                {
                    StartCoroutine(OpenP2());
                    MoreGameButton.gameObject.SetActive(false);
                }
                else
                {
                    Application.OpenURL(MoreGameButton.DefaultURL);
                }
            };

            P2.gameObject.SetActive(false);
            bgPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fetches both lists fresh on each call and keeps only banners with a banner texture and
        /// tables with an icon. It returns true only if both providers give non-null lists and each
        /// keeps at least one entry. Example: three banners, one without a texture, and no usable
        /// tables give false.
        /// </summary>
        public bool IsDataValid()
        {
            _banners = getBanners();
            _tables = getTables();
            if (_banners != null && _tables != null)
            {
                _banners = _banners.Where(t => t.banner != null).ToList();
                _tables = _tables.Where(t => t.icon != null).ToList();
                if (_banners.Count > 0 && _tables.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        IEnumerator OpenP2()
        {
            // Mask stays on until the slide-in ends; P2 is hidden first so it stays out of sight
            // during the 0.4 s background fade.
            Mask.gameObject.SetActive(true);
            P2.gameObject.SetActive(false);

            bgPanel.gameObject.SetActive(true);
            yield return bgPanel.GetComponent<Graphic>().DOFade(1f, 0.4f).WaitForCompletion();

            // Starts 2000 units below and slides to zero over 0.5 s.
            P2.anchoredPosition = Vector2.down * 2000;
            P2.gameObject.SetActive(true);

            yield return P2.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.OutCubic).WaitForCompletion();
            Mask.gameObject.SetActive(false);

            // Built only after the slide ends, from the lists IsDataValid last stored. CreateTable
            // places rows using the bannerHeight that CreateBanner sets, so this order is
            // required.
            CreateBanner();
            CreateTable();
            // Content height is the banner strip plus all rows. Example: a P2 width of 540 gives
            // banners 200 tall, and 4 rows add 400, for 600.
            root.sizeDelta = new Vector2(root.sizeDelta.x, bannerRoot.sizeDelta.y + tableRoot.sizeDelta.y);

            yield return null;


        }

        public void OpenInterstitial()
        {
            // Passes no download callback, so that button in this panel calls nothing.
            InterstitialUIScript.Create(PromoteManager.Instance.GetInterstitialInfo, null, Mask, SafeArea, isChinese);
        }


        void CreateBanner()
        {
            var bannerItem = Resources.Load<GameObject>("BannerItem");
            if (getBanners != null)
            {
                var width = P2.rect.width;
                // Banners keep a 2.7:1 aspect to P2's width, and bannerRoot is one such width per
                // banner placed side by side.
                bannerHeight = width / 2.7f;

                bannerRoot.sizeDelta = new Vector2(width * _banners.Count, bannerHeight);
                bannerView.sizeDelta = new Vector2(bannerView.sizeDelta.x, bannerHeight);

                mPageView = bannerView.GetComponent<PageView>();
                // Destroy takes effect at the end of the frame, so childCount stays stable while
                // this loop removes the old items.
                for (int i = 0; i < bannerRoot.childCount; i++)
                {
                    Destroy(bannerRoot.GetChild(i).gameObject);
                }

                for (int i = 0; i < _banners.Count; i++)
                {
                    var bannerInfo = _banners[i];
                    var go = Instantiate(bannerItem);
                    go.transform.SetParent(bannerRoot);
                    go.transform.localScale = Vector3.one;
                    // Setup receives a 1-based position.
                    go.GetComponent<BannerItemScript>().Setup(bannerInfo, i + 1);
                    go.GetComponent<RectTransform>().sizeDelta = new Vector2(width, bannerHeight);
                    go.GetComponent<RectTransform>().anchoredPosition = Vector2.right * i * width;
                }
            }
        }

        void Update()
        {
            // Checked every frame; ApplySafeArea runs only when the result differs from
            // LastSafeArea.
            Refresh();

            if (t > 3)
            {
                t = 0;
                // mPageView stays null until the first CreateBanner, so nothing pages before P2
                // first opens.
                if (mPageView)
                {
                    // Wraps after totalPage. Example: totalPage 2 gives the page sequence 0, 1, 2,
                    // 0.
                    var page = (mPageView.currentPage + 1) % (mPageView.totalPage + 1);

                    mPageView.GotoPage(page, true);
                }
            }

            t += Time.deltaTime;
        }

        void CreateTable()
        {
            var tableItem = Resources.Load<GameObject>("TableItem");
            // Rows are 100 units tall and stacked downward, starting at -bannerHeight under the
            // banners.
            var height = 100;
            if (getTables != null)
            {
                var width = P2.rect.width;
                tableRoot.sizeDelta = new Vector2(width, _tables.Count * height);
                tableRoot.anchoredPosition = new Vector2(0, -bannerHeight);

                for (int i = 0; i < tableRoot.childCount; i++)
                {
                    Destroy(tableRoot.GetChild(i).gameObject);
                }

                for (int i = 0; i < _tables.Count; i++)
                {
                    var tableInfo = _tables[i];
                    var go = Instantiate(tableItem);
                    go.transform.SetParent(tableRoot);
                    go.transform.localScale = Vector3.one;
                    go.GetComponent<TableItemScript>().Setup(tableInfo, i + 1);
                    go.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
                    go.GetComponent<RectTransform>().anchoredPosition = Vector2.down * i * height;
                }
            }
        }

        public IEnumerator Close()
        {
            // Needs an AudioSource on this object.
            GetComponent<AudioSource>().PlayOneShot(closeSound);
            Mask.gameObject.SetActive(true);
            // Mask stays on while P2 slides out and the background fades; the callback runs only
            // after both finish.
            yield return P2.DOAnchorPos(Vector2.down * 2000, 0.5f).SetEase(Ease.InCubic).WaitForCompletion();
            P2.gameObject.SetActive(false);

            yield return bgPanel.GetComponent<Graphic>().DOFade(0f, 0.4f).WaitForCompletion();
            bgPanel.gameObject.SetActive(false);
            Mask.gameObject.SetActive(false);

            if (mOnClickClose != null)
            {
                mOnClickClose();
            }
            // Frees assets that are no longer referenced once the screen has closed.
            yield return Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Starts as an empty Rect, so the first Refresh applies any non-empty safe area.
        /// </summary>
        Rect LastSafeArea = new Rect(0, 0, 0, 0);

        [SerializeField]
        bool ConformX = true;  // Conform to screen safe area on X-axis (default true, disable to ignore)

        [SerializeField]
        bool ConformY = true;  // Conform to screen safe area on Y-axis (default true, disable to ignore)

        void Refresh()
        {
            Rect safeArea = GetSafeArea();

            if (safeArea != LastSafeArea)
                ApplySafeArea(safeArea);
        }

        Rect GetSafeArea()
        {
            Rect safeArea = Screen.safeArea;

            // The substitution happens only in the editor; a built player uses Screen.safeArea as
            // is.
            if (Application.isEditor && Sim != SimDevice.None)
            {
                Rect nsa = new Rect(0f, 0f, Screen.width, Screen.height);

                switch (Sim)
                {
                    case SimDevice.iPhoneX:
                        if (Screen.height > Screen.width)
                            nsa = NSA_iPhoneX[0];
                        else
                            nsa = NSA_iPhoneX[1];

                        break;
                    case SimDevice.iPhoneXsMax:
                        if (Screen.height > Screen.width)
                            nsa = NSA_iPhoneXsMax[0];
                        else
                            nsa = NSA_iPhoneXsMax[1];

                        break;
                }

                // Scales the fractions to pixels. Example: fractions (0, 0.5, 1, 0.25) on a
                // 1000x2000 screen give (0, 1000, 1000, 500).
                safeArea = new Rect(Screen.width * nsa.x, Screen.height * nsa.y, Screen.width * nsa.width, Screen.height * nsa.height);
            }

            return safeArea;
        }

        void ApplySafeArea(Rect r)
        {
            // Recorded before the axis overrides, so Refresh compares against the raw safe area.
            LastSafeArea = r;

            // Ignore x-axis?
            if (!ConformX)
            {
                r.x = 0;
                r.width = Screen.width;
            }

            // Ignore y-axis?
            if (!ConformY)
            {
                r.y = 0;
                r.height = Screen.height;
            }

            // Convert safe area rectangle from absolute pixels to normalised anchor coordinates
            Vector2 anchorMin = r.position;
            // Example: a 1000x2000 screen with safe area (0, 100, 1000, 1800) gives anchors from
            // (0, 0.05) to (1, 0.95).
            Vector2 anchorMax = r.position + r.size;
            anchorMin.x /= Screen.width;
            anchorMin.y /= Screen.height;
            anchorMax.x /= Screen.width;
            anchorMax.y /= Screen.height;
            Panel.anchorMin = anchorMin;
            Panel.anchorMax = anchorMax;

            Debug.LogFormat("New safe area applied to {0}: x={1}, y={2}, w={3}, h={4} on full extents w={5}, h={6}",
                Panel.name, r.x, r.y, r.width, r.height, Screen.width, Screen.height);
        }

        public void CloseAll()
        {
            StartCoroutine(Close());
            // Reading MoreGameButton creates the button if it does not exist yet; Hide runs at
            // once, while the close animation is still running.
            if (MoreGameButton)
            {
                MoreGameButton.Hide();
            }
        }
    }
}
