/*
 * Drives the daily-bonus panel through DailyBonusManager.Show with five day icons, three gift
 * textures and per-gift coin counts. Each test fakes taps with pointer clicks and steps frames
 * through Player, then checks what the panel shows, which claims reach the callback, what lands in
 * PlayerPrefs and when it closes. Claims go into the shared claims list as (day, way) pairs and
 * closings are counted in closed. From the asserts, way 0 is a tap on a day, 1 a video on the day
 * panel, 2 opening the box and 3 a video in the box. The bonus_key value set before Show picks the
 * starting state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Spine.Unity;
using TORVILOR.MODULE;
using TORVILOR.MODULE.DailyBonus;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DailyBonusPanelTests : TestEnv
    {
        /// <summary>
        /// Every claim callback in call order, so an assert can compare the whole sequence at once.
        /// </summary>
        readonly List<(int, int)> claims = new List<(int, int)>();
        readonly Texture2D[] icons = Icons(5), gifts = Icons(3);
        int closed;
        RectTransform character;
        DailyBonusMainScript panel;

        /// <summary>
        /// Puts back the WJUtils settings a test changed, such as RewardVideoReady and Language, so
        /// they do not carry into the next test.
        /// </summary>
        public override void Dispose()
        {
            WJUtils.Settings.Restore();
            base.Dispose();
        }

        static Texture2D[] Icons(int n)
        {
            var a = new Texture2D[n];
            for (int i = 0; i < n; i++) a[i] = new Texture2D(60, 40) { name = "icon" + i };
            return a;
        }

        DailyBonusMainScript Show(bool landscape, Camera cam = null)
        {
            // The third array is the coin count per gift: gift 0 shows "x 10" and gift 1 has 0 and
            // hides its label. The character callback keeps the root it is handed so it can be
            // compared with panel.charRoot.
            panel = DailyBonusManager.Show(icons, gifts, new[] { 10, 0, 30 }, "UI", r => character = r,
                (day, way) => claims.Add((day, way)), landscape, () => closed++, cam);
            return panel;
        }

        static void Tap(Component c)
        {
            // Fails the test when no pointer-click handler on the object takes the click.
            Assert.True(ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler));
        }

        [Fact]
        public void FreshPlayerClaimsDayZeroThenNotAgainToday()
        {
            var cam = new GameObject("cam").AddComponent<Camera>();
            Assert.NotNull(Show(true, cam));
            Assert.Same(panel.charRoot, character);
            Assert.Equal("UI", panel.GetComponent<Canvas>().sortingLayerName);
            Assert.Same(cam, panel.GetComponent<Canvas>().worldCamera);
            Player.Run(2f);
            Assert.Equal("Day 1", panel.days[0].nameOfDay.text);
            Assert.Same(icons[2], panel.days[2].item.texture);
            Assert.True(panel.days[0].blockBgGlow.gameObject.activeSelf);
            Assert.False(panel.days[1].blockBgGlow.gameObject.activeSelf);
            // The finger hint sits on day 0's item, offset by (0.3, -0.4) in world space.
            Assert.Equal(panel.days[0].item.transform.position + new Vector3(0.3f, -0.4f), panel.fingerHint.transform.position);
            var dayFx = panel.days[0].giftDay.GetComponentInChildren<Renderer>(true);
            // The day effect is moved onto the panel's "UI" sorting layer at order 50.
            Assert.Equal(("UI", 50), (dayFx.sortingLayerName, dayFx.sortingOrder));

            Tap(panel.days[1]);   // a future day only shakes
            Assert.Empty(claims);
            Tap(panel.days[0]);
            Assert.Equal(new[] { (0, 0) }, claims);
            Assert.Equal(0, C.GotDayInx);
            // The claim is written to the prefs file at once: bonus_key holds the claimed day
            // index, 0 here.
            Assert.Contains("\"bonus_key\": 0", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json")));

            Player.Run(4f);
            Assert.True(panel.days[0].mask.gameObject.activeSelf);
            Assert.Equal("en-connection", panel.getMoreBtn.Skeleton.Skin.Name);
            // With no reward video ready, the button shows the connection skin and a tap plays
            // nothing. After the setting flips, one frame switches it to the one-more skin.
            Tap(panel.getMoreBtn);   // no video: nothing plays
            WJUtils.Settings.RewardVideoReady = true;
            Player.Tick();
            Assert.Equal("en-onemore", panel.getMoreBtn.Skeleton.Skin.Name);
            var fx = panel.successParticle.GetComponentInChildren<Renderer>(true);
            Tap(panel.thanksBtn);
            Assert.True(Player.RunUntil(() => closed == 1, 5f));
            Player.Tick();
            Assert.False(panel);
            Assert.Equal(("UI", 200), (fx.sortingLayerName, fx.sortingOrder));
            Assert.Empty(Player.Exceptions);
            Assert.DoesNotContain(WJUtils.Calls, c => c.StartsWith("PlayGetFreeRewardVideo"));
            Assert.Equal(new[] { "Libby_001", "bling1" }, AudioSource.Played.GetRange(0, 2));
            // Today's bonus is already claimed, so a second Show on the same day returns null.
            Assert.Null(Show(true));
        }

        [Fact]
        public void VideoClaimsNextDayInPortrait()
        {
            WJUtils.Settings.RewardVideoReady = true;
            WJUtils.Settings.Language = "ChineseSimplified";
            Show(false);
            Assert.False(panel.isLandscape);
            Player.Run(2f);
            Assert.Equal("第一天", panel.days[0].nameOfDay.text);
            Tap(panel.days[0]);
            Player.Run(4f);
            Assert.Equal("cn-more", panel.getMoreBtn.Skeleton.Skin.Name);
            Tap(panel.getMoreBtn);
            Assert.Contains("PlayGetFreeRewardVideo|DayGetGift|False", WJUtils.Calls);
            Player.Run(2f);
            Assert.Equal(new[] { (0, 0), (1, 1) }, claims);
            Assert.Equal(1, C.GotDayInx);
            Assert.Contains("Libby_001", AudioSource.Played);   // from Sounds/Chinese
            Player.Run(4f);
            Assert.True(panel.days[1].mask.gameObject.activeSelf);
            Tap(panel.closeBtn);
            Assert.True(Player.RunUntil(() => closed == 1, 5f));
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void BoxOpensGiftThenNextByVideo()
        {
            // bonus_key 4 means day indices 0 to 4 are all claimed, so the box panel opens in
            // place of the days.
            PlayerPrefs.SetInt("bonus_key", 4);
            WJUtils.Settings.RewardVideoReady = true;
            Show(true);
            Player.Run(0.5f);
            Assert.True(panel.boxPanel.activeSelf);
            Assert.False(panel.dayPanel.gameObject.activeSelf);
            Tap(panel.boxAnim);
            Assert.Equal(new[] { (0, 2) }, claims);
            // Opening the box uses up today's claim.
            Assert.False(C.IsShouldClaimed());
            Player.Run(3f);
            Assert.Same(gifts[0], panel.giftItem.texture);
            Assert.Equal("x 10", panel.boxCoinText.text);
            Assert.Equal("en-onemore", panel.boxGetMoreBtn.Skeleton.Skin.Name);
            Tap(panel.boxGetMoreBtn);
            Assert.Contains("PlayGetFreeRewardVideo|BoxGetGift|False", WJUtils.Calls);
            Player.Run(3f);
            Assert.Equal(new[] { (0, 2), (1, 3) }, claims);
            Assert.Same(gifts[1], panel.giftItem.texture);
            Assert.False(panel.boxCoinText.gameObject.activeSelf);   // 0 coins: no label
            Tap(panel.boxCloseBtn);
            Assert.True(Player.RunUntil(() => closed == 1, 5f));
            Player.Tick();
            Assert.False(panel);
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void QuickSecondTapOnTheBoxClaimsNothingMore()
        {
            PlayerPrefs.SetInt("bonus_key", 4);
            Show(true);
            Player.Run(0.5f);
            Tap(panel.boxAnim);
            // The second tap arrives before any frame runs, so the box has to ignore it while the
            // first claim plays.
            Tap(panel.boxAnim);
            Player.Run(3f);
            Assert.Equal(new[] { (0, 2) }, claims);
            Assert.Same(gifts[0], panel.giftItem.texture);
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void LastDayAndLastGiftCloseByThemselves()
        {
            // bonus_key 3 leaves only day index 4, the last of five; claiming it closes the panel
            // without any tap.
            PlayerPrefs.SetInt("bonus_key", 3);
            Show(false);
            Player.Run(2f);
            Tap(panel.days[4]);
            Assert.True(Player.RunUntil(() => closed == 1, 6f));
            Assert.Equal(4, C.GotDayInx);

            // Removing the stored claim date makes the next Show treat today as unclaimed.
            PlayerPrefs.DeleteKey("bonus_claim_date");   // the next day
            WJUtils.Settings.RewardVideoReady = true;
            Show(true);
            Player.Run(0.5f);
            Tap(panel.boxAnim);
            // Opening the box claims gift 0 and each video claims the next one. After gift 2, the
            // last of three, the panel closes by itself, so closed reaches 2.
            for (int i = 0; i < 2; i++)
            {
                Player.Run(3f);
                Tap(panel.boxGetMoreBtn);
            }
            Assert.True(Player.RunUntil(() => closed == 2, 8f));
            Assert.Equal(new[] { (4, 0), (0, 2), (1, 3), (2, 3) }, claims);
            Assert.Empty(Player.Exceptions);
        }
    }
}
