/*
 * Tests the coin-claim popup, the five-star rate prompt, and the language choice made by the
 * launch panel and the more-game buttons. All of it runs against WJUtils settings, and
 * WJUtils.Calls records what the game asked the platform to do. Click sends a pointer click
 * through the event system as a tap would. NewCanvas gives ClaimCoinManager a canvas to parent its
 * popup to. The rate tests keep the tap time in PlayerPrefs and raise background and foreground
 * events through WJApplication to drive the prompt.
 */
using System;
using System.Collections.Generic;
using MoreGame;
using StubServers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PopupsAndLanguageTests : TestEnv
    {
        /// <summary>
        /// Remote config that turns the rate prompt on with a one-second close countdown; the tests
        /// store it under key 148.
        /// </summary>
        const string RateOn = "{\"ifButtShow\":true,\"buttCloseCountdown\":1}";

        /// <summary>
        /// WJUtils.Settings is static and outlives a test, so it is restored both before and after
        /// each one. This keeps one test's language, network or video flags out of the next.
        /// </summary>
        public PopupsAndLanguageTests() { WJUtils.Settings.Restore(); }

        public override void Dispose()
        {
            base.Dispose();
            WJUtils.Settings.Restore();
        }

        static void Click(Component c)
        {
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        static Canvas NewCanvas()
        {
            return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
        }

        // ---- claim coin ----

        [Fact]
        public void ClaimCoinWithVideoReadyPaysOneForTheWatchedVideo()
        {
            WJUtils.Settings.RewardVideoReady = true;
            var canvas = NewCanvas();
            var paid = new List<int>();
            int started = 0;
            var coin = new Texture2D(48, 48);
            // Show takes the video-ready flag, the coin texture, the amount shown as +50 and the
            // payout callback, and parents the popup to the canvas made above.
            var popup = ClaimCoinManager.Show(true, coin, 50, paid.Add);
            popup.OnStartPlayGetFreeRewardVideo = () => started++;
            Assert.Same(canvas.transform, popup.transform.parent);
            Assert.Equal("+50", popup.countText.text);
            Assert.Equal("Want more coins?", popup.coinText.text);
            Assert.Same(coin, popup.coinIcon.texture);

            // After 0.6 s the get button has the ready look: Get free text, the ads icon and the
            // f04 sprite. 0.15 s later its scale is above 1.05 while it pulses.
            Player.Run(0.6f);
            Assert.True(popup.getBtn.gameObject.activeSelf);
            Assert.Equal("Get free", popup.btnText.text);
            Assert.Equal("ads", popup.videoIcon.texture.name);
            Assert.Equal("f04", popup.getBtn.sprite.name);
            Player.Run(0.15f);
            Assert.True(popup.getBtn.rectTransform.localScale.x > 1.05f); // pulsing

            Click(popup.getBtn);
            Assert.Equal(1, started);
            // The recorded call carries claimCoinKey and False, and the payout of 1 arrives within
            // 0.1 s.
            Assert.Contains("PlayGetFreeRewardVideo|claimCoinKey|False", WJUtils.Calls);
            Player.Run(0.1f);
            Assert.Equal(new[] { 1 }, paid);
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void ClaimCoinWithoutVideoWaitsConnectingThenNoThanksCloses()
        {
            NewCanvas();
            var paid = new List<int>();
            var popup = ClaimCoinManager.Show(false, new Texture2D(8, 8), 20, paid.Add);
            // The popup is a prefab instance, hence the (Clone) suffix.
            Assert.Equal("ClaimCoinP(Clone)", popup.name);
            bool closed = false;
            popup.OnClosed = () => closed = true;
            Player.Run(0.6f);

            Assert.Equal("Connecting", popup.btnText.text);
            Assert.Equal("ads_s", popup.videoIcon.texture.name);
            Assert.Equal("f03", popup.getBtn.sprite.name);
            Assert.Equal(Vector3.one, popup.getBtn.rectTransform.localScale);
            Click(popup.getBtn);
            // While no video is ready the button reads Connecting, does not pulse, and a tap
            // starts no video.
            Assert.DoesNotContain(WJUtils.Calls, c => c.StartsWith("PlayGetFreeRewardVideo"));

            // Readiness is followed frame by frame; a video closed before its end pays 0.
            WJUtils.Settings.RewardVideoReady = true;
            WJUtils.Settings.RewardVideoRewards = false;
            Player.Tick();
            Assert.Equal("Get free", popup.btnText.text);
            Click(popup.getBtn);
            Player.Run(0.1f);
            Assert.Equal(new[] { 0 }, paid);

            // "No, thanks" scales in after 2 s and closes the popup.
            Assert.Equal("No, thanks", popup.closeBtn.text);
            Assert.Equal(Vector3.zero, popup.closeBtn.transform.localScale);
            Player.Run(2.5f);
            Assert.Equal(Vector3.one, popup.closeBtn.transform.localScale);
            Click(popup.closeBtn);
            Player.Run(0.1f);
            Assert.True(closed);
            Assert.False(popup);
            Assert.Empty(Player.Exceptions);
        }

        // ---- five-star rate ----

        static FiveStarRateScript NewRatePrompt(Action onFinish = null)
        {
            var go = new GameObject("FiveStarRate", typeof(RectTransform), typeof(RawImage));
            var close = new GameObject("close", typeof(RectTransform), typeof(RawImage));
            close.transform.SetParent(go.transform, false);
            var rate = go.AddComponent<FiveStarRateScript>();
            rate.closeBtn = close.GetComponent<RawImage>();
            rate.url = "https://store.example/app/rate";
            rate.OnFinishRate = onFinish;
            return rate;
        }

        // The prompt reads DateTime.Now when tapped and again on foreground; rather than wait 5 s of
        // real time, the test moves the stored tap time 6 s back (the game keeps it as DateTime.ToString()).
        [Fact]
        public void RateTapThenForegroundAfterFiveSecondsFinishesOnceAndNeverShowsAgain()
        {
            // With key 148 on, the prompt has scaled in to 1 after 0.4 s.
            WJUtils.Settings.RemoteConfig[148] = RateOn;
            int finished = 0;
            var rate = NewRatePrompt(() => finished++);
            Player.Run(0.4f);
            Assert.Equal(Vector3.one, rate.transform.localScale);

            Click(rate);
            Assert.Contains("OpenURL|https://store.example/app/rate|False", WJUtils.Calls);
            // A tap opens the store URL and saves the tap time under FiveStartRewardTime as a
            // string DateTime can parse.
            string tapped = PlayerPrefs.GetString("FiveStartRewardTime", "");
            Assert.True(DateTime.TryParse(tapped, out var tapTime));

            WJApplication.RaiseEnterBackground();
            WJApplication.RaiseEnterForeground();
            Assert.Equal(0, finished); // back too soon

            PlayerPrefs.SetString("FiveStartRewardTime", tapTime.AddSeconds(-6).ToString());
            WJApplication.RaiseEnterBackground();
            WJApplication.RaiseEnterForeground();
            // Two foreground events in a row still finish only once, and Is_Reviewed_Store is then
            // set to 1.
            WJApplication.RaiseEnterForeground();
            Assert.Equal(1, finished);
            Assert.Equal(1, PlayerPrefs.GetInt("Is_Reviewed_Store", 0));

            // With Is_Reviewed_Store set, a new prompt is gone within two frames.
            var again = NewRatePrompt();
            Player.Tick();
            Player.Tick();
            Assert.False(again);
            Assert.Empty(Player.Exceptions);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("{\"ifButtShow\":false,\"buttCloseCountdown\":1}")]
        [InlineData("not json")]
        public void RateConfigMissingOffOrBrokenDestroysThePrompt(string config)
        {
            // The null case leaves the key unset. In every case, whether unset, switched off or
            // not JSON, the prompt destroys itself within two frames without throwing.
            if (config != null) WJUtils.Settings.RemoteConfig[148] = config;
            var rate = NewRatePrompt();
            Player.Tick();
            Player.Tick();
            Assert.False(rate);
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void RateOfflineTapAsksForNetworkAndCloseWaitsForTheCountdown()
        {
            WJUtils.Settings.RemoteConfig[148] = RateOn;
            WJUtils.Settings.NetworkAvailable = false;
            var rate = NewRatePrompt();
            Player.Run(0.4f);
            Click(rate);
            // Offline, a tap shows a network message instead of opening the store and saves no tap
            // time.
            Assert.Contains("ShowMessageBox|Please check your network connection", WJUtils.Calls);
            Assert.DoesNotContain(WJUtils.Calls, c => c.StartsWith("OpenURL"));
            Assert.Equal("", PlayerPrefs.GetString("FiveStartRewardTime", ""));

            Click(rate.closeBtn); // before the countdown: nothing listens yet
            Player.Run(0.4f);
            Assert.True(rate);
            // By 1.6 s the one-second countdown has scaled the close button in, so this tap
            // destroys the prompt within 0.4 s.
            Player.Run(1.2f);
            Assert.Equal(Vector3.one, rate.closeBtn.transform.localScale);
            Click(rate.closeBtn);
            Player.Run(0.4f);
            Assert.False(rate);
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void ClosedRatePromptNoLongerAnswersTheForeground()
        {
            WJUtils.Settings.RemoteConfig[148] = RateOn;
            int finished = 0;
            var rate = NewRatePrompt(() => finished++);
            // A tap on an earlier prompt, more than 5 s ago; this one is closed untouched.
            PlayerPrefs.SetString("FiveStartRewardTime", DateTime.Now.AddSeconds(-6).ToString());
            Player.Run(1.6f);
            Click(rate.closeBtn);
            Player.Run(0.4f);
            Assert.False(rate);
            // The saved tap time is already over 5 s old, so a prompt still listening would finish
            // here. finished staying 0 shows the closed one no longer answers.
            WJApplication.RaiseEnterBackground();
            WJApplication.RaiseEnterForeground();
            Assert.Equal(0, finished);
        }

        // ---- language at start ----

        [Theory]
        [InlineData("Chinese", true)]
        [InlineData("English", false)]
        public void LaunchPanelFollowsTheChannelLanguage(string language, bool chinese)
        {
            WJUtils.Settings.Language = language;
            var go = new GameObject("Launch");
            var cn = new GameObject("Panel_CN", typeof(RectTransform));
            var en = new GameObject("Panel_EN", typeof(RectTransform));
            var launch = go.AddComponent<LaunchSceneScript>();
            launch.Panel_CN = (RectTransform)cn.transform;
            launch.Panel_EN = (RectTransform)en.transform;
            // One frame is enough for the launch script to show exactly one of the two panels,
            // chosen by the Language setting.
            Player.Tick();
            Assert.Equal(chinese, cn.activeSelf);
            Assert.Equal(!chinese, en.activeSelf);
        }

        [Theory]
        [InlineData("Chinese", true)]
        [InlineData("English", false)]
        public void MoreGameButtonsShowTheImageOfThePromotionLanguage(string language, bool chinese)
        {
            WJUtils.Settings.Language = language;
            // A local server host is started and StubNet.Base points at it meanwhile; the old base
            // goes back in finally so other tests keep theirs.
            using (var host = ServerHost.Start())
            {
                string oldBase = StubNet.Base;
                StubNet.Base = host.BaseUrl;
                try
                {
                    var big = new GameObject("Big").AddComponent<MoreGameBigButton>();
                    big.zh = new GameObject("zh", typeof(RawImage)).GetComponent<RawImage>();
                    big.en = new GameObject("en", typeof(RawImage)).GetComponent<RawImage>();
                    var button = new GameObject("MoreGameButton").AddComponent<MoreGameButtonScript>();
                    button.zh = new GameObject("zh", typeof(RawImage), typeof(IconScript)).GetComponent<RawImage>();
                    button.en = new GameObject("en", typeof(RawImage), typeof(IconScript)).GetComponent<RawImage>();
                    Player.Tick();
                    Assert.Equal(chinese, big.zh.gameObject.activeSelf);
                    Assert.Equal(!chinese, big.en.gameObject.activeSelf);

                    // Show returns the button itself and picks zh or en the same way as the big
                    // button; Hide deactivates the whole object.
                    Assert.Same(button, button.Show());
                    Assert.Equal(chinese, button.zh.gameObject.activeSelf);
                    Assert.Equal(!chinese, button.en.gameObject.activeSelf);
                    button.Hide();
                    Assert.False(button.gameObject.activeSelf);
                    Assert.Empty(Player.Exceptions);
                }
                finally { StubNet.Base = oldBase; }
            }
        }
    }
}
