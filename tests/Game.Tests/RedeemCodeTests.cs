/*
 * Drives the redeem-code dialog with simulated taps and a stub server, and checks four things: its
 * visible state, the JSON request it posts, the result codes it reports and the message boxes it
 * shows. Each test opens the dialog through RedeemCodeManager.Show with mResults.Add as the result
 * callback. Player.Run advances play time so animations, timers and the request can finish. The
 * result codes seen are 0 for a redeemed code, 2 for a code already used and 1 for an unknown
 * code. Dispose fails any test that logged an exception during play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using StubServers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests
{
    public class RedeemCodeTests : ServerTestEnv
    {
        /// <summary>
        /// Every result code the dialog reports, in arrival order; the tests compare the whole
        /// sequence, so an extra or missing callback fails them.
        /// </summary>
        readonly List<int> mResults = new List<int>();
        readonly Canvas mCanvas;

        public RedeemCodeTests()
        {
            // Parent for every dialog these tests open; Show receives it as its last argument.
            mCanvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        }

        public override void Dispose()
        {
            // Any exception logged while the test ran fails it here, even when every assertion in
            // the test body passed.
            Assert.Empty(Player.Exceptions);
            base.Dispose();
        }

        RedeemCodeScript Open()
        {
            var s = RedeemCodeManager.Show(true, mResults.Add, mCanvas).GetComponent<RedeemCodeScript>();
            // Lets 0.6 s of play time pass so the dialog is ready to take taps when the test
            // starts.
            Player.Run(0.6f);
            return s;
        }

        static void Click(Component c)
        {
            // Delivers the click directly to the component's object through the event system, with
            // no raycast, so layout and overlap do not matter.
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        // Types the code, submits it and waits for the answer.
        void Submit(RedeemCodeScript s, string code)
        {
            s.inputBar.text = code;
            Click(s.submitBtn);
            // The stub server answers within 0.1 s in the first test, so 0.2 s covers the reply
            // and the dialog's reaction.
            Player.Run(0.2f);
        }

        [Fact]
        public void RedeemsValidCodeOnceThenReportsItUsedAndUnknownCodesInvalid()
        {
            var s = Open();
            Assert.Equal("Tap to enter", s.inputBar.text);
            // With only the prompt in the field, the button shows the disabled sprite and a
            // half-grey tint.
            Assert.Same(s.disableSprite, s.submitBtn.sprite);
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f), s.submitBtn.color);
            Assert.False(s.maskLayer.gameObject.activeSelf);
            // The first tap clears the prompt; later taps keep what was typed.
            Click(s.inputBar);
            Assert.Equal("", s.inputBar.text);
            s.inputBar.text = "135790";
            // Setting the text alone switches the button to its enabled look, without any tap.
            Assert.Same(s.enableSprite, s.submitBtn.sprite);
            Assert.Equal(Color.white, s.submitBtn.color);
            Click(s.inputBar);
            Assert.Equal("135790", s.inputBar.text);

            // Mask and loading animation appear at once on submit, before any play time passes.
            Click(s.submitBtn);
            Assert.True(s.maskLayer.gameObject.activeSelf);
            Assert.True(s.loadingAnim.gameObject.activeSelf);
            Player.Run(0.1f);
            Assert.Equal(new[] { 0 }, mResults);
            Assert.Contains("award", AudioSource.Played);
            Assert.True(s.congratContainer.gameObject.activeSelf);
            Assert.Equal("congrat_en", s.congratImg.texture.name);
            Assert.False(s.loadingAnim.gameObject.activeSelf);
            var sent = Host.Requests.Single();
            Assert.Equal("POST", sent.Method);
            Assert.StartsWith("application/json", sent.Headers["Content-Type"]);
            var body = JObject.Parse(sent.BodyText);
            // The body must carry exactly these four fields, in this order.
            Assert.Equal(new[] { "deviceId", "bundleId", "channel", "code" }, body.Properties().Select(p => p.Name));
            Assert.Equal("135790", (string)body["code"]);
            Assert.Equal(WJUtils.GetDeviceUID(), (string)body["deviceId"]);
            Assert.True(Host.IsCodeUsed("135790"));

            // It closes by itself about 3.6 s after the answer; the next Show builds a new dialog.
            Player.Run(3.2f);
            // A destroyed Unity object compares as false, so this asserts the dialog still exists.
            // The answer came within 0.1 s and 3.3 s have now passed; after 3.8 s it is gone.
            Assert.True(s);
            Player.Run(0.5f);
            Assert.False(s);

            var again = Open();
            Assert.NotSame(s, again);
            Submit(again, "135790");
            Submit(again, "999999");
            // The 0 is from the first dialog, the 2 from resubmitting the same code, and the 1
            // from the unknown code.
            Assert.Equal(new[] { 0, 2, 1 }, mResults);
            Assert.Equal(new[] { "ShowMessageBox|This code has been used", "ShowMessageBox|Invalid code" },
                WJUtils.Calls.Where(c => c.StartsWith("ShowMessageBox")));
            Assert.Contains("wrong", AudioSource.Played);
            Assert.False(again.maskLayer.gameObject.activeSelf);
            Assert.False(again.congratContainer.gameObject.activeSelf);
            // After a used or invalid code the dialog stays open, with the mask and the
            // congratulation hidden.
            Assert.True(again);
        }

        [Fact]
        public void AnythingButSixDigitsIsRefusedWithoutARequest()
        {
            var s = Open();
            // The button look follows the length only; the digits are checked on submit.
            s.inputBar.text = "12a456";
            // "12a456" has six characters, so the button looks enabled even though one of them is
            // a letter.
            Assert.Same(s.enableSprite, s.submitBtn.sprite);
            Click(s.submitBtn);
            Submit(s, "12345");
            Submit(s, "Tap to enter");
            Assert.Same(s.disableSprite, s.submitBtn.sprite);
            // One "Wrong code" box for each refusal: the letter, five digits, and the untouched
            // prompt text.
            Assert.Equal(3, WJUtils.Calls.Count(c => c == "ShowMessageBox|Wrong code"));
            Assert.Empty(Host.Requests);
            Assert.Empty(mResults);
            Assert.False(s.maskLayer.gameObject.activeSelf);

            // Spaces around six digits are trimmed before the check and the request.
            Submit(s, " 246802 ");
            Assert.Equal("246802", (string)JObject.Parse(Host.Requests.Single().BodyText)["code"]);
            Assert.Equal(new[] { 0 }, mResults);
            // A tap on the mask dismisses the congratulation early.
            Click(s.maskLayer);
            Player.Run(0.4f);
            Assert.False(s);
            // Runs out any timers left after the dialog is gone, so a late callback that throws is
            // caught by Dispose.
            Player.Run(4f);
        }

        [Fact]
        public void StoppedServerOnlyLiftsTheMask()
        {
            var s = Open();
            // With the server stopped, the request fails; the dialog only hides its mask and
            // loading animation. It reports no result, shows no message and stays open.
            Host.Stop();
            Submit(s, "271828");
            Assert.False(s.maskLayer.gameObject.activeSelf);
            Assert.False(s.loadingAnim.gameObject.activeSelf);
            Assert.Empty(mResults);
            Assert.DoesNotContain(WJUtils.Calls, c => c.StartsWith("ShowMessageBox"));
            Assert.True(s);
        }

        [Fact]
        public void OneDialogAtATimeAndCloseDestroysItAfterAShortAnimation()
        {
            var s = Open();
            // While a dialog is open, Show returns that dialog's object, even when called with the
            // other orientation flag.
            Assert.Same(s.gameObject, RedeemCodeManager.Show(false));
            Click(s.closeBtn);
            Assert.True(s.maskLayer.gameObject.activeSelf);
            // The dialog is destroyed between 0.25 s and 0.35 s after the close tap.
            Player.Run(0.25f);
            Assert.True(s);
            Player.Run(0.1f);
            Assert.False(s);
            var portrait = RedeemCodeManager.Show(false);
            Assert.NotSame(s.gameObject, portrait);
            // With false as the first argument, the dialog comes from the prefab named
            // RedeemCodeP.
            Assert.Equal("RedeemCodeP(Clone)", portrait.name);

            // RedeemCodeManager.Close closes the open dialog the same way.
            RedeemCodeManager.Close();
            Player.Run(0.4f);
            Assert.False(portrait);

            // The settings panel's redeem button opens it too.
            GameSettingManager.Show(true, "p", "u", "f", null, null, mResults.Add, false, mCanvas);
            Player.Run(1f);
            Click(UnityEngine.Object.FindObjectOfType<GameSettingPanelScript>().redeemBtn);
            // The redeem button's dialog needs the same 0.6 s as Open before it can be found.
            Player.Run(0.6f);
            Assert.True(UnityEngine.Object.FindObjectOfType<RedeemCodeScript>());
        }
    }
}
