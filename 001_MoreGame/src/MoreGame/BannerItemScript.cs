/*
 * Fills a promotion banner with the texture of a DisplayModel and reports a show event right away.
 * Each click plays a sound, reports a click and opens the model's launch URL. The slot label sent
 * with both reports is banner_ followed by the index.
 */
using UnityEngine;
using ContainerCoreMain;
using UnityEngine.UI;
namespace MoreGame
{
    public class BannerItemScript : MonoBehaviour
    {
        RawImage _rawImage;
        RawImage mRawImage
        {
            get
            {
                if (_rawImage == null)
                {
                    _rawImage = GetComponent<RawImage>();
                }
                return _rawImage;
            }
        }
        public void Setup(DisplayModel dm, int index)
        {
            var btn = GetComponent<Button>();
            // Old listeners are cleared first, so a reused banner opens only the latest model.
            // Without this, calling Setup twice would open two URLs per click.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                PromoteManager.Instance.PlayClickSound();
                PromoteManager.Instance.ReportAd(dm.packageName, "click", dm.textureId, "moregame", "moregame_promotion", "banner_" + index);
                WJUtils.OpenURL(dm.launchUrl);
            });
            mRawImage.texture = dm.banner;
            PromoteManager.Instance.ReportAd(dm.packageName, "show", dm.textureId, "moregame", "moregame_promotion", "banner_" + index);
        }
        void Update()
        {
        }
    }
}
