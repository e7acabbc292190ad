/*
 * Shows one promotional game icon from PromoteManager and swaps in a new random icon every 600
 * frames. A tap opens the icon's link, or a more-games dialog when there is no link or the channel
 * is TOUTIAO. Start sets the first icon, reports a show and hooks pointer-up and begin-drag on the
 * EventTriggerListener; a pointer-up that ends a drag is not a tap. Update re-opens the tap flag
 * every 60 frames. An optional ad corner mark is a child RawImage sized from the icon width.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ContainerCoreMain;

namespace MoreGame
{
    [RequireComponent(typeof(RawImage))]
    public class EmbededMoreGameScript : MonoBehaviour
    {
        RawImage _rawImage;
        ImageWithRoundedCorners _RoundScript;
        bool isDragged = false;
        /// <summary>
        /// Reading this property also creates the rounded-corner component. SetGameIcon relies on
        /// that, since it reads mRawImage before it uses _RoundScript.
        /// </summary>
        RawImage mRawImage
        {
            get
            {
                if (_rawImage == null)
                {
                    _rawImage = GetComponent<RawImage>();
                }
                if (_RoundScript == null)
                {
                    _RoundScript = this.GetOrAddComponent<ImageWithRoundedCorners>();
                }
                return _rawImage;
            }
        }
        AudioSource mAudioSource;
        AudioSource audioSource
        {
            get
            {
                if (!mAudioSource)
                {
                    mAudioSource = GetComponent<AudioSource>();
                }
                if (!mAudioSource)
                {
                    mAudioSource = gameObject.AddComponent<AudioSource>();
                }
                return mAudioSource;
            }
        }
        void PlayClickSound()
        {
            // Loads the button clip on every click and restarts playback, which cuts off any clip
            // already playing.
            audioSource.clip = Resources.Load<AudioClip>("button");
            audioSource.Play();
        }

        [Tooltip("是否显示角标")]
        public bool IsShowAdCornerMark = false;
        [Tooltip("角标大小")]
        public float CornerSizeScale = 0.3f;
        RawImage mMarker;
        void SetCornerMark(string markType = "ad", float roundAngle = 15f)
        {
            if (!mMarker)
            {
                if (mRawImage != null)
                {
                    var go = mRawImage.gameObject;
                    // The mark is created once, as a child of the icon with its pivot at its own
                    // bottom-left corner, and reused on later calls.
                    mMarker = new GameObject { name = "AdCornerMark" }.AddComponent<RawImage>();
                    mMarker.rectTransform.pivot = new Vector2(0, 0);
                    mMarker.rectTransform.SetParent(go.transform);
                    mMarker.rectTransform.localScale = Vector3.one;
                    mMarker.rectTransform.localRotation = Quaternion.identity;
                }
                else
                {
                    Debug.LogError("No find ad conrner mark resource!");
                }
            }

            if (mMarker)
            {
                // The texture is loaded only when none is set or its name differs from markType.
                // For Chinese the resource name gets a cn suffix, e.g. adcn.
                if (mMarker.texture == null || mMarker.texture.name != markType)
                {
                    var tex = Resources.Load<Texture>(markType + (I18N.isChinese ? "cn" : string.Empty));
                    mMarker.texture = tex;
                    mMarker.SetNativeSize();
                }
                var originSize = mRawImage.rectTransform.rect.size;
                // Moving by minus half the icon size puts the mark at the icon's bottom-left
                // corner when the icon's pivot is centred.
                mMarker.rectTransform.localPosition = new Vector3(-originSize.x * 0.5f, -originSize.y * 0.5f, 0);
                var texSize = new Vector2(mMarker.texture.width, mMarker.texture.height);
                // Example: a 200-wide icon with a 64×32 mark texture and scale 0.3 gives (60, 30).
                // The width is always CornerSizeScale times the icon width.
                mMarker.rectTransform.sizeDelta = texSize * originSize.x / texSize.x * CornerSizeScale;
                var round = mMarker.GetOrAddComponent<ImageWithIndependentRoundedCorners>();
                round.r = new Vector4(0, 0, 0, roundAngle);
                round.Refresh();
            }
        }
        /// <summary>
        /// Keeps the last non-empty link, because a model without a link leaves it unchanged. An
        /// empty value makes a tap open the dialog.
        /// </summary>
        string mCurrentUrl = string.Empty;
        /// <summary>
        /// Its name string is the label sent with the show and click reports.
        /// </summary>
        public MoreGameType MoreGameType = MoreGameType.moregame_butt_game_own;
        // Use this for initialization
        void Start()
        {
            SetGameIcon();
            WJUtils.ReportMoreGameShow(MoreGameType.ToString());
            var listener = TORVILOR.MODULE.EventTriggerListener.Get(gameObject);
            // Removing each handler before adding it keeps it registered only once on the
            // listener.
            listener.OnUp -= OnPointerUp;
            listener.OnUp += OnPointerUp;
            listener.OnBeginDragging -= OnBeginDrag;
            listener.OnBeginDragging += OnBeginDrag;

            if (IsShowAdCornerMark)
            {
                SetCornerMark();
            }
        }
        void OnBeginDrag(GameObject go, PointerEventData eventData)
        {
            isDragged = true;
        }
        void OnPointerUp(GameObject go, PointerEventData eventData)
        {
            // A pointer-up that ends a drag only clears the drag flag, so dragging over the icon
            // opens nothing.
            if (isDragged)
            {
                isDragged = false;
                return;
            }
            if (isClickable)
            {
                PlayClickSound();
                if (WJUtils.GetChannelName() == "TOUTIAO")
                {
                    WJUtils.ShowMoreGameDialog(string.Empty, string.Empty);
                }
                else
                {
                    if (string.IsNullOrEmpty(mCurrentUrl))
                    {
                        WJUtils.ShowMoreGameDialog(string.Empty, string.Empty);
                    }
                    else
                    {
                        WJUtils.OpenURL(mCurrentUrl);
                    }
                }
                // Click reports are sent only once the entry data is ready; the tap itself is
                // handled either way.
                if (PromoteManager.Instance.IsEntryDataReady)
                {
                    WJUtils.ReportMoreGameClick(MoreGameType.ToString());
                }
                // Further taps are blocked until the next frame number divisible by 60. For
                // example, a tap at frame 130 re-opens at frame 180.
                isClickable = false;
            }
        }
        bool isClickable = true;
        void Update()
        {
            if (Time.frameCount % 60 == 0)
            {
                isClickable = true;
            }
            // Refreshes only while the image and PromoteManager exist; Start calls SetGameIcon
            // without this check.
            if (Time.frameCount % 600 == 0 && mRawImage && PromoteManager.Instance)
            {
                SetGameIcon();
            }
        }
        void SetGameIcon()
        {
            var dm = PromoteManager.Instance.GetRandomIcon();
            mRawImage.texture = dm.icon;
            if (IsShowAdCornerMark && dm.markType == "ad")
            {
                SetCornerMark();
            }
            // Each model supplies its own corner radius.
            _RoundScript.SetRadius(dm.roundAngle);
            if (!string.IsNullOrEmpty(dm.link))
            {
                Debug.Log("MoreGame Internal open: " + dm.link);
                mCurrentUrl = dm.link;
            }
            else
            {
                Debug.Log("MoreGame Internal open default: " + mCurrentUrl);
            }
        }
    }
}
