/*
 * Cycles an entry icon through the models returned by the caller's function and cross-fades
 * between them with a copied material. _MainTex holds the outgoing texture, _ToTex the incoming
 * one, and _Progress the seconds since the switch. SetAction must be called first; until then the
 * timer runs but nothing changes. Every switch reports a show and toggles the new badge. OnClicked
 * reports a click for whatever model the function returns at that moment.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ContainerCoreMain;
namespace MoreGame
{
    public class IconScript : MonoBehaviour
    {
        public Image newIcon;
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
        Texture2D _defaultIcon;
        Func<DisplayModel> mGetTextureAction;
        /// <summary>
        /// Starts above INTERVAL, so the first Update switches at once instead of waiting 3 s.
        /// </summary>
        float t = 11f;
        float progress = 0;
        Material mMat;
        const int INTERVAL = 3;
        public void SetAction(Func<DisplayModel> action, Texture2D defaultIcon)
        {
            mGetTextureAction = action;
            mRawImage.texture = defaultIcon;
            _defaultIcon = defaultIcon;
        }
        public void OnClicked()
        {
            if (mGetTextureAction != null)
            {
                var dm = mGetTextureAction();
                if (dm == null)
                    return;
                PromoteManager.Instance.ReportAd(dm.packageName, "click", dm.textureId, "moregame", "moregame_butt_main_entry", "moregame_1");
            }
        }
        Texture2D targetTex;
        Texture mainTex;
        void ChangeTexture()
        {
            if (mGetTextureAction != null)
            {
                var dm = mGetTextureAction();
                if (dm == null)
                    return;
                // Models with no icon or an unnamed icon are skipped. Because t was already reset,
                // the next try comes 3 s later.
                if (!dm.icon || string.IsNullOrEmpty(dm.icon.name))
                {
                    return;
                }
                // The oldest texture is released: the default icon through Resources.UnloadAsset,
                // any other through DestroyImmediate. Example with default D, then A and B: the
                // first switch fades D to A, the second unloads D and fades A to B, and the third
                // destroys A.
                if (mainTex)
                {
                    if (_defaultIcon == mainTex)
                    {
                        Resources.UnloadAsset(mainTex);
                    }
                    else
                    {
                        DestroyImmediate(mainTex);
                    }
                }
                progress = 0;
                if (targetTex)
                {
                    mainTex = targetTex;
                }
                else
                {
                    mainTex = mRawImage.texture;
                }
                targetTex = dm.icon;
                if (mMat == null)
                {
                    // The material is copied once, so setting textures and progress leaves other
                    // images that share the original untouched.
                    mMat = Instantiate(mRawImage.material);
                    mRawImage.material = mMat;
                }
                mRawImage.texture = mainTex;
                mMat.SetTexture("_MainTex", mainTex);
                mMat.SetTexture("_ToTex", targetTex);
                PromoteManager.Instance.ReportAd(dm.packageName, "show", dm.textureId, "moregame", "moregame_butt_main_entry", "moregame_1");
                newIcon.gameObject.SetActive(dm.isNew);
            }
        }
        void Update()
        {
            // A new texture is chosen every 3 seconds, after progress has grown to about 3.
            if (t > INTERVAL)
            {
                t = 0;
                ChangeTexture();
            }
            if (mMat)
            {
                mMat.SetFloat("_Progress", progress);
            }
            if (targetTex && !string.IsNullOrEmpty(targetTex.name))
            {
                progress += Time.deltaTime;
            }
            t += Time.deltaTime;
        }
    }
}
