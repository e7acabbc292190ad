/*
 * Fills one row of the promotion list from a DisplayModel and wires its install button. Setup
 * reports a show event right away. Each click plays the click sound, reports a click with the same
 * row index, then opens the model's launch URL.
 */
using MoreGame;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MoreGame
{
    public class TableItemScript : MonoBehaviour
    {
        public RawImage icon;
        public Text appName;
        public Text desc;
        public Text buttonText;
        public Button installButton;
        public void Setup(DisplayModel dm, int index)
        {
            // Cleared first so that a reused row drops the previous model's handler.
            installButton.onClick.RemoveAllListeners();
            installButton.onClick.AddListener(() =>
            {
                MonoSingleton<PromoteManager>.Instance.PlayClickSound();
                MonoSingleton<PromoteManager>.Instance.ReportAd(dm.packageName, "click", dm.textureId, "moregame", "moregame_promotion", "table_" + index);
                WJUtils.OpenURL(dm.launchUrl, false);
            });

            icon.texture = dm.icon;
            appName.text = dm.appName;
            desc.text = dm.desc;
            buttonText.text = dm.buttonText;

            MonoSingleton<PromoteManager>.Instance.ReportAd(dm.packageName, "show", dm.textureId, "moregame", "moregame_promotion", "table_" + index);
        }

        void Update()
        {
        }
    }
}
