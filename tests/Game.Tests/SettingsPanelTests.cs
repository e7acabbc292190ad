/*
 * Tests the settings panel built by GameSettingManager.Show. The prefab is chosen by orientation
 * and by which optional callbacks and arguments are given. Each button's effect is recorded in
 * WJUtils.Calls, a callback counter or the audio volume. The panel closes after short animations.
 * Panel is the canvas's first child, and buttons are found by name under the panel's second child.
 * Dispose restores WJUtils.Settings because one test changes the language.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SettingsPanelTests : TestEnv
    {
        readonly Canvas canvas;

        public SettingsPanelTests()
        {
            canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        }

        public override void Dispose()
        {
            WJUtils.Settings.Restore();
            base.Dispose();
        }

        /// <summary>
        /// Null once the panel has been destroyed, which the tests use to detect that it closed.
        /// </summary>
        Transform Panel { get { return canvas.transform.childCount > 0 ? canvas.transform.GetChild(0) : null; } }
        /// <summary>
        /// The panel's second child is the container holding the buttons.
        /// </summary>
        Transform Button(string name) { return Panel.GetChild(1).Find(name); }

        void Click(string name)
        {
            ExecuteEvents.Execute(Button(name).gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        /// <summary>
        /// Passes every optional argument so the panel gets all optional buttons; the null is the
        /// redeem callback, which these tests do not use.
        /// </summary>
        void ShowAll(bool landscape, Action onStore, Action onHome, bool purchased)
        {
            GameSettingManager.Show(landscape, "https://t.example/privacy", "https://t.example/terms", "https://t.example/parents",
                onStore, onHome, null, purchased, canvas, "app-7", "https://t.example/rate", "https://t.example/follow", "help@t.example");
            Player.Run(0.6f);
        }

        [Fact]
        public void LandscapeButtonsDoTheirJobsAndClosePanel()
        {
            int store = 0, home = 0;
            ShowAll(true, () => store++, () => home++, true);
            // The prefab name carries a 1 for each optional button present and ends in "l" for
            // landscape.
            Assert.Equal("settingpanel_home1_store1_show1_rate1_follow1_l(Clone)", Panel.name);
            Assert.Equal("Music", Button("music").GetChild(1).GetComponent<Text>().text);
            Assert.Equal("facebook", Button("follow").GetChild(0).GetComponent<Image>().sprite.name);
            // With purchased set to true, the store button shows its third child, a localised
            // "purchased" image.
            Assert.True(Button("store").GetChild(2).gameObject.activeSelf);
            Assert.Equal("purchased_l_en", Button("store").GetChild(2).GetComponent<Image>().sprite.name);
            var icon = Button("music").GetChild(2).GetComponent<Image>();

            Click("music");
            // The music button toggles the global AudioListener volume between 0 and 1 and swaps
            // the icon sprite to match.
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("music_off", icon.sprite.name);
            Player.Run(0.3f);
            Click("music");
            Assert.Equal(1f, AudioListener.volume);
            Assert.Equal("music_on", icon.sprite.name);
            foreach (var b in new[] { "follow", "contactus", "rateus", "forparents", "userterms", "privacy", "home" }) Click(b);
            // Home records no call and only bumps its counter. Follow opens its URL with False,
            // while the three document links pass True. Contact sends the mail action with the
            // address.
            Assert.Equal(new[] {
                "OpenURL|https://t.example/follow|False",
                "CallAction_Void|" + (int)CBMyAction.GO_CMAIL + "|help@t.example",
                "PromptForRating|||https://t.example/rate",
                "OpenURL|https://t.example/parents|True",
                "OpenURL|https://t.example/terms|True",
                "OpenURL|https://t.example/privacy|True" }, WJUtils.Calls);
            Assert.Equal(1, home);

            // Store calls back at once, then the panel closes after the button's shake.
            Click("store");
            Assert.Equal(1, store);
            Assert.NotNull(Panel);
            // The panel is gone after 0.6 s of play time.
            Player.Run(0.6f);
            Assert.Null(Panel);

            ShowAll(true, () => store++, () => home++, false);
            Assert.False(Button("store").GetChild(2).gameObject.activeSelf);
            var panel = Panel.gameObject;
            Click("closeBtn");
            // Close destroys the panel between 0.25 s and 0.4 s after the tap.
            Player.Run(0.25f);
            Assert.True(panel);
            Player.Run(0.15f);
            Assert.False(panel);
            Assert.Null(Panel);
            Assert.Contains("close", AudioSource.Played);
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void PanelWithoutOptionalButtonsOpensAndCloses()
        {
            GameSettingManager.Show(true, "p", "t", "f", null, null, null, false, canvas);
            // With no optional arguments every flag in the prefab name is 0.
            Assert.Equal("settingpanel_home0_store0_show0_rate0_follow0_l(Clone)", Panel.name);
            var container = Panel.GetChild(1);
            // The container starts at scale zero and the third child is visible. After 0.6 s the
            // container is at full scale and the third child is hidden.
            Assert.Equal(Vector3.zero, container.localScale);
            Assert.True(Panel.GetChild(2).gameObject.activeSelf);
            Player.Run(0.6f);
            Assert.Equal(Vector3.one, container.localScale);
            Assert.False(Panel.GetChild(2).gameObject.activeSelf);
            var names = Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).name).ToArray();
            // Without optional buttons, these seven remain, in this order.
            Assert.Equal(new[] { "music", "contactus", "redeemcode", "forparents", "userterms", "privacy", "closeBtn" }, names);
            var script = Panel.GetComponent<GameSettingPanelScript>();
            // Unity's bool conversion is false for missing references, so this checks that none of
            // the optional button fields is set.
            Assert.False(script.homeBtn || script.storeBtn || script.showBtn || script.rateUsBtn || script.followBtn);

            Click("closeBtn");
            Player.Run(0.4f);
            Assert.Null(Panel);
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void PortraitChineseShowAndRedeemClosePanel()
        {
            // The language choice drives label text, the font and the follow icon; Dispose
            // restores it.
            WJUtils.Settings.Language = "ChineseSimplified";
            ShowAll(false, () => { }, null, false);
            Assert.Equal("settingpanel_home0_store1_show1_rate1_follow1_p(Clone)", Panel.name);
            var label = Button("privacy").GetChild(1).GetComponent<Text>();
            Assert.Equal("隐私政策", label.text);
            Assert.Equal("simhei", label.font.name);
            Assert.Equal("tik_tok", Button("follow").GetChild(0).GetComponent<Image>().sprite.name);

            Click("show");
            // Show calls ShowAwardDialog with the app id and a fixed award URL.
            Assert.Equal("ShowAwardDialog|app-7|http://www.publisher.example/award/award_show.action", WJUtils.Calls.Single());
            Player.Run(0.6f);
            Assert.Null(Panel);

            ShowAll(false, () => { }, null, false);
            Click("redeemcode");
            Player.Run(0.6f);
            // The redeem dialog replaces the panel: it is the canvas's only child, built from the
            // portrait prefab.
            Assert.Equal("RedeemCodeP(Clone)", canvas.transform.GetChild(0).name);
            Assert.Equal(1, canvas.transform.childCount);
            Assert.Empty(Player.Exceptions);
        }
    }
}
