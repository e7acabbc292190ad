/*
 * Tests the more-games UI from the MoreGamePanel prefab on data PromoteManager fetches from the
 * local promotion server. It covers the entry button, the sliding panel of banners and table rows,
 * the interstitial, the promoted icon component and the picasso image cache. Taps go through the
 * event system. Reports are checked by reading the queue PromoteManager saves to PlayerPrefs,
 * which Queued forces by pausing the app. Several tests first call GetRandomIcon or
 * GetInterstitialInfo so loading starts, then run the clock until data and images arrive.
 */
using System.IO;
using System.Linq;
using MoreGame;
using MoreGame.UI;
using StubServers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The more-games panel, the interstitial, the promoted icon and the picasso cache, on data from
    /// PromoteManager and the promotion server stand-in.
    /// </summary>
    public class PromoteUITests : PromoteServerEnv
    {
        static void Click(Component c) =>
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

        // The reports queued so far, as saved when the app pauses.
        static string Queued()
        {
            // Pausing makes the manager write its queued reports to MORE_GAME_REPORT_EVENT, so the
            // string read next holds every report made so far.
            Player.Pause(true);
            return PlayerPrefs.GetString("MORE_GAME_REPORT_EVENT");
        }

        static PromoteUIScript NewPanel() =>
            Object.Instantiate(Resources.Load<GameObject>("MoreGamePanel")).GetComponent<PromoteUIScript>();

        [Fact]
        public void PanelOpensWithTheServerListsAndCloseCallsBack()
        {
            PromoteManager.Instance.GetRandomIcon();
            Player.Run(16);
            var panel = NewPanel();
            // OpenP1 puts the entry button under the safe area, stretched to fill it, and with the
            // English setting shows only its en image.
            panel.OpenP1(false, null, null, null);
            var button = panel.MoreGameButton;
            Assert.Same(panel.SafeArea, button.transform.parent);
            Assert.Equal((Vector2.zero, Vector2.one), (((RectTransform)button.transform).anchorMin, ((RectTransform)button.transform).anchorMax));
            Assert.True(button.en.gameObject.activeSelf);
            Assert.False(button.zh.gameObject.activeSelf);
            Player.Run(0.1f);
            // Within 0.1 s the button's material has a _ToTex texture, and a show report for
            // moregame_butt_main_entry is queued.
            Assert.NotNull(button.en.material.GetTexture("_ToTex"));
            Assert.Contains("moregame_butt_main_entry", Queued());

            Click(button.en);
            Assert.Contains("\"actionType\":\"click\",\"adSource\":\"moregame\",\"adShowType\":\"moregame_butt_main_entry\"", Queued());
            // 1.5 s after the tap the button is hidden and P2 sits at position 0 over a fully
            // opaque background.
            Player.Run(1.5f);
            Assert.False(button.gameObject.activeSelf);
            Assert.Equal(Vector2.zero, panel.P2.anchoredPosition);
            Assert.Equal(1f, panel.bgPanel.GetComponent<Image>().color.a);
            float width = panel.P2.rect.width;
            Assert.Equal(1920f, width);
            Assert.Equal(2, panel.bannerRoot.childCount);
            var banner = (RectTransform)panel.bannerRoot.GetChild(1);
            // Each banner is a page as wide as P2 and width / 2.7 tall, placed one width apart.
            // With 1920, the second banner is 1920 × about 711.1 at x 1920.
            Assert.Equal((new Vector2(width, width / 2.7f), new Vector2(width, 0)), (banner.sizeDelta, banner.anchoredPosition));
            Assert.Equal(3, panel.tableRoot.childCount);
            var row = panel.tableRoot.GetChild(1).GetComponent<TableItemScript>();
            // Rows are 100 apart going down. The table root starts below the banners at −width /
            // 2.7, about −711.1.
            Assert.Equal(new Vector2(0, -100), ((RectTransform)row.transform).anchoredPosition);
            Assert.Equal(("Little Farm", "Install"), (row.appName.text, row.buttonText.text));
            Assert.Equal(-width / 2.7f, panel.tableRoot.anchoredPosition.y, 3);

            Click(row.installButton);
            // Install opens the row's launchUrl and queues a click report with its picture and
            // table_2; a banner_2 report is in the queue too.
            Assert.Contains("OpenURL|littlefarm://open|False", WJUtils.Calls);
            var reports = Queued();
            Assert.Contains("\"actionType\":\"click\",\"adSource\":\"moregame\",\"adShowType\":\"moregame_promotion\",\"pictureId\":\"banner2.png\",\"adLocation\":\"table_2\"", reports);
            Assert.Contains("\"adLocation\":\"banner_2\"", reports);

            // The banners turn a page every three seconds, back to the first after the last.
            var pages = panel.bannerView.GetComponent<PageView>();
            Assert.True(Player.RunUntil(() => pages.currentPage == 1, 3.1f));
            Player.Run(0.5f);
            // Half a second after turning to page 1, the banner root has moved left by one page
            // width.
            Assert.Equal(-width, panel.bannerRoot.anchoredPosition.x);
            Assert.True(Player.RunUntil(() => pages.currentPage == 0, 3.1f));

            Click(panel.close);
            Player.Run(1.5f);
            Assert.False(panel.P2.gameObject.activeSelf);
            Assert.False(panel.bgPanel.gameObject.activeSelf);
            Assert.Contains("close", AudioSource.Played);

            int closed = 0;
            panel.OnClickMoreGame(() => closed++);
            Player.Run(1.5f);
            // Reopening through OnClickMoreGame keeps two banners and three rows rather than
            // adding a second set, and its callback runs once on close.
            Assert.Equal((2, 3), (panel.bannerRoot.childCount, panel.tableRoot.childCount));
            Click(panel.close);
            Player.Run(1.5f);
            Assert.Equal(1, closed);
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void WithoutDataTheButtonOpensTheDefaultUrl()
        {
            Host.PromotionEnabled = false;
            PromoteManager.Instance.GetRandomIcon();
            Player.Run(0.5f);
            // On a portrait 1080 × 1920 screen with a safe area from y 96 to 1824, the prefab
            // matches on height. It anchors SafeArea at 96 / 1920 = 0.05 and 1824 / 1920 = 0.95.
            Player.ScreenSize = new Vector2(1080, 1920);
            Player.SafeArea = new Rect(0, 96, 1080, 1728);
            var panel = NewPanel();
            Assert.Equal(1, panel.GetComponent<CanvasScaler>().matchWidthOrHeight);
            Assert.Equal((new Vector2(0, 0.05f), new Vector2(1, 0.95f)), (panel.SafeArea.anchorMin, panel.SafeArea.anchorMax));
            panel.OpenP1(false, null, null, null);
            var button = panel.MoreGameButton;
            Assert.Same(button.DefaultIcon, button.en.texture);

            Click(button.en);
            Player.Run(1);
            // With no server data the button shows DefaultIcon, and a tap opens DefaultURL instead
            // of the panel.
            Assert.Equal(new[] { button.DefaultURL }, Player.OpenedUrls);
            Assert.False(panel.P2.gameObject.activeSelf);
            panel.CloseAll();
            Assert.False(button.gameObject.activeSelf);
            panel.OnClickMoreGame(null);   // no lists: nothing opens
            Player.Run(1.5f);
            Assert.False(panel.P2.gameObject.activeSelf);
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void MoreGameCallOpensThePanelBeforeAnyButtonTap()
        {
            PromoteManager.Instance.GetRandomIcon();
            Player.Run(16);
            var panel = NewPanel();
            panel.OnClickMoreGame(null);
            Player.Run(1.5f);
            // The panel can be opened by call alone, before OpenP1 or any tap, and still fills
            // both lists.
            Assert.Equal((2, 3), (panel.bannerRoot.childCount, panel.tableRoot.childCount));
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void InterstitialOpensOnceSizedForEitherOrientation()
        {
            var pm = PromoteManager.Instance;
            Player.Run(0.5f);
            pm.GetInterstitialInfo();
            Player.Run(0.5f);
            var panel = NewPanel();
            int downloads = 0;
            InterstitialUIScript.Create(pm.GetInterstitialInfo, () => downloads++, panel.Mask, panel.SafeArea, false);
            // A second Create while one interstitial is open adds none.
            InterstitialUIScript.Create(pm.GetInterstitialInfo, () => downloads++, panel.Mask, panel.SafeArea, false);
            var open = Object.FindObjectsOfType<InterstitialUIScript>();
            Assert.Single(open);
            var rect = (RectTransform)open[0].transform;
            // It starts 1000 below and has slid to 0 after 0.5 s.
            Assert.Equal(-1000, rect.anchoredPosition.y);
            Player.Run(0.5f);
            // Landscape: the safe area's width less 2 x 20, the height from the 16x8 image plus the 75 button.
            Assert.Equal(new Vector2(1880, 1015), rect.rect.size);
            // Worked through: 1920 − 40 = 1880 wide, 1880 × 8 / 16 = 940 for the image, plus 75
            // gives 1015.
            Assert.Equal(0, rect.anchoredPosition.y);
            Assert.False(panel.Mask.gameObject.activeSelf);
            Click(open[0].download);
            Assert.Equal(1, downloads);
            // The download tap runs the callback once and queues an inter_1 report. Close then
            // removes the interstitial within a second.
            Assert.Contains("\"adLocation\":\"inter_1\"", Queued());
            Click(open[0].close);
            Player.Run(1);
            Assert.Empty(Object.FindObjectsOfType<InterstitialUIScript>());

            // Portrait: the safe area's height less 2 x 40, the width from the 8x16 image.
            Player.ScreenSize = new Vector2(1080, 1920);
            pm.GetInterstitialInfo();
            Player.Run(0.5f);
            panel.OpenInterstitial();
            rect = (RectTransform)Object.FindObjectOfType<InterstitialUIScript>().transform;
            // Worked through: 1920 − 80 = 1840 high, and (1840 − 75) × 16 / 8 inverted gives 1765
            // × 8 / 16 = 882.5 wide, so the button's 75 comes off before the image ratio applies.
            Assert.Equal(new Vector2(882.5f, 1840), rect.rect.size);
            Click(rect.GetComponent<InterstitialUIScript>().close);
            Player.Run(1);

            // A server with no ad to offer answers ifAdOpen false: nothing opens.
            File.WriteAllText(Host.DataDir + "/promote/interstitial.json", "{\"act\":1,\"msg\":\"ok\",\"candidates\":[]}");
            // A restart makes the manager fetch the rewritten interstitial file.
            Object.DestroyImmediate(pm.gameObject);
            pm = PromoteManager.Instance;
            Player.Run(0.5f);
            Assert.Null(pm.GetInterstitialInfo());
            panel.OpenInterstitial();
            Assert.Empty(Object.FindObjectsOfType<InterstitialUIScript>());
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void InterstitialOpensAgainAfterItsPanelIsTornDown()
        {
            var pm = PromoteManager.Instance;
            Player.Run(0.5f);
            pm.GetInterstitialInfo();
            Player.Run(0.5f);
            var panel = NewPanel();
            panel.OpenInterstitial();
            Object.Destroy(Object.FindObjectOfType<InterstitialUIScript>().gameObject);   // e.g. a scene change
            // Destroy takes effect at the end of the frame, so one tick passes first. The panel
            // then makes a new interstitial rather than counting the old one as open.
            Player.Tick();
            panel.OpenInterstitial();
            Assert.Single(Object.FindObjectsOfType<InterstitialUIScript>());
        }

        [Fact]
        public void PromotedIconOpensItsLinkOncePerSixtyFrames()
        {
            WithoutMoreGameLists();
            var pm = PromoteManager.Instance;
            Player.Run(16);
            var go = new GameObject("icon", typeof(RectTransform));
            go.SetActive(false);
            var image = go.AddComponent<RawImage>();
            ((RectTransform)go.transform).sizeDelta = new Vector2(200, 200);
            var script = go.AddComponent<EmbededMoreGameScript>();
            script.IsShowAdCornerMark = true;
            go.SetActive(true);
            Player.Tick();

            Assert.True(image.texture);
            var marker = go.transform.Find("AdCornerMark").GetComponent<RawImage>();
            Assert.Equal("ad", marker.texture.name);
            // The ad corner mark is 60 wide on a 200 icon, and the rounding radius is one of 30,
            // 20 or 0.
            Assert.Equal(60, marker.rectTransform.sizeDelta.x, 3);
            var round = go.GetComponent<ImageWithRoundedCorners>().radius;
            Assert.Contains(round, new[] { 30f, 20f, 0f });

            var up = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(go, up, ExecuteEvents.beginDragHandler);
            // A pointer up after a drag opens nothing. Of the next two ups only one opens a store
            // link, reports moregame_butt_game_own and plays the button sound.
            ExecuteEvents.Execute(go, up, ExecuteEvents.pointerUpHandler);
            Assert.DoesNotContain(WJUtils.Calls, c => c.StartsWith("OpenURL"));
            ExecuteEvents.Execute(go, up, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(go, up, ExecuteEvents.pointerUpHandler);
            Assert.Single(WJUtils.Calls, c => c.StartsWith("OpenURL|https://store.example/apps/"));
            Assert.Contains("ReportMoreGameClick|moregame_butt_game_own", WJUtils.Calls);
            Assert.Equal(new[] { "button" }, AudioSource.Played);

            WJUtils.Settings.Channel = "TOUTIAO";
            try
            {
                // After 1.1 s, a tap on a different channel shows the more-game dialog instead;
                // the channel is reset in finally.
                Player.Run(1.1f);
                ExecuteEvents.Execute(go, up, ExecuteEvents.pointerUpHandler);
                Assert.Contains("ShowMoreGameDialog||", WJUtils.Calls);
            }
            finally
            {
                WJUtils.Settings.Channel = null;
            }
        }

        [Fact]
        public void CachedPicassoFileLoads()
        {
            var url = "https://cdn.example/pictures/a.png";
            var dir = Application.temporaryCachePath + "/cache/picasso-cache/";
            Directory.CreateDirectory(dir);
            // The picasso cache names a file by the MD5 hex of its URL plus .1 under
            // temporaryCachePath/cache/picasso-cache. A 16 × 8 banner image is copied there under
            // that name.
            File.Copy(Path.Combine(ServerHost.DefaultDataDir, "promote/images/banner1.png"), dir + ServerHost.Md5Hex(url) + ".1");

            var t = NativeCachedFile.GetPicassoTexture(url);
            Assert.Equal((16, 8), (t.width, t.height));
            // A URL with no cached file, and an empty URL, both give null.
            Assert.Null(NativeCachedFile.GetPicassoTexture("https://cdn.example/pictures/b.png"));
            Assert.Null(NativeCachedFile.GetPicassoTexture(""));
        }
    }
}
