/*
 * Runs a settings popup. Awake finds the buttons among the container's children by name, localizes
 * their labels and binds click handlers. Show then stores the URLs, callbacks and purchase state
 * and starts the opening animation. Each click plays a sound and shakes its button; store, redeem
 * and show also close the panel once the 0.2 s shake ends, while the close button closes at once.
 * Closing moves the container back toward the origin transform given to Show, shrinks it and
 * destroys the whole panel object. The mask layer is switched on for both animations and off again
 * once opening ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using DG.Tweening;
using ContainerCoreMain;

public class GameSettingPanelScript : MonoBehaviour
{
    /// <summary>
    /// Awake overwrites these inspector fields by looking up children by name. A field with no
    /// matching child under the container keeps its inspector value. container and maskLayer are
    /// always replaced by children 1 and 2.
    /// </summary>
    public Image closeBtn;
    public RectTransform container;
    public RectTransform maskLayer;
    public Image homeBtn;
    public Image musicBtn;
    public Image musicIcon;
    public Image followBtn;
    public Image followIcon;
    public Image contactBtn;
    public Image storeBtn;
    /// <summary>
    /// Reassigned to the store button's child 2 in both Awake and Show, and active only when the
    /// purchase flag is true.
    /// </summary>
    public Image purchasedIcon;
    public Image rateUsBtn;
    public Image redeemBtn;
    public Image forparentsBtn;
    public Image usertermsBtn;
    public Image privacyBtn;
    public Image showBtn;

    private RectTransform mRectTransform;
    private AudioSource mAudioSource;

    private Sprite mMusicOn;
    private Sprite mMusicOff;
    private Sprite mWechatIcon;
    private Sprite mFacebookIcon;
    /// <summary>
    /// Transform passed to Show. Open jumps the panel to its position and Close moves the container
    /// back to it; both skip that movement when it is null.
    /// </summary>
    private Transform mOrigin;
    private string mAppId;
    private string mFollowUrl;
    private string mContactUrl;
    private string mRateUsUrl;
    private string mForParentsUrl;
    private string mUserTermsUrl;
    private string mPrivacyUrl;
    /// <summary>
    /// mOnClickStore and mOnClickHome are null-checked before they run, so Show may pass null for
    /// either. mOnRedeemUsed is only handed on to the redeem popup.
    /// </summary>
    private Action mOnClickStore;
    private Action mOnClickHome;
    private Action<int> mOnRedeemUsed;
    /// <summary>
    /// Chooses the l or p purchased-badge sprite and is passed on to the redeem popup.
    /// </summary>
    private bool mIsLandscape;
    private bool mIsPurchased;
    /// <summary>
    /// Not drawn into here; it is only forwarded to RedeemCodeManager.Show.
    /// </summary>
    Canvas mRenderCanvas;
    /// <summary>
    /// Show may be called after Awake has already looked up storeBtn, so the purchased badge is set
    /// again here with the current isPurchased value and orientation.
    /// </summary>
    public void Show(bool isLandscape,
                     Canvas renderCanvas,
                     string appId,
                     string followUrl,
                     string contactUrl,
                     string rateUrl,
                     string forparentsUrl,
                     string usertermsUrl,
                     string privacyUrl,
                     Action onClickStore,
                     Action onClickHome,
                     Action<int> onRedeemUsed,
                     bool isPurchased,
                     Transform tran = null)
    {
        // Every argument is stored first, so the click handlers bound in Awake, which read these
        // fields, see the values from the latest Show call.
        mOrigin = tran;
        mIsLandscape = isLandscape;
        mRenderCanvas = renderCanvas;
        mAppId = appId;
        mFollowUrl = followUrl;
        mContactUrl = contactUrl;
        mRateUsUrl = rateUrl;
        mForParentsUrl = forparentsUrl;
        mUserTermsUrl = usertermsUrl;
        mPrivacyUrl = privacyUrl;
        mOnClickStore = onClickStore;
        mOnClickHome = onClickHome;
        mOnRedeemUsed = onRedeemUsed;
        mIsPurchased = isPurchased;
        if (storeBtn)
        {
            purchasedIcon = storeBtn.transform.GetChild(2).GetComponent<Image>();
            purchasedIcon.gameObject.SetActive(mIsPurchased);
            // Sprite path example: landscape with Chinese text gives imgs/purchased_l_zh, and
            // portrait with English gives imgs/purchased_p_en. SetNativeSize then sizes the image
            // to that sprite.
            purchasedIcon.sprite = Resources.Load<Sprite>(string.Format("imgs/purchased_{0}_{1}", mIsLandscape ? "l" : "p", I18N.isChinese ? "zh" : "en"));
            purchasedIcon.SetNativeSize();
        }
        // Open runs as a coroutine on this component, so the panel object must be active when Show
        // is called.
        StartCoroutine(Open(tran));
    }
    public void Close()
    {
        // Also serves as the OnComplete callback of the button shake. Closing can therefore start
        // from outside or after store, redeem or show is clicked.
        StartCoroutine(Close(mOrigin));
    }
    void Awake()
    {
        // This lookup fixes the child order: child 1 must be the button container and child 2 the
        // mask layer.
        mRectTransform = transform as RectTransform;
        maskLayer = transform.GetChild(2) as RectTransform;
        container = transform.GetChild(1) as RectTransform;
        mAudioSource = this.GetOrAddComponent<AudioSource>();

        var length = container.childCount;
        Text text = null;
        for (int i = 0; i < length; i++)
        {
            Transform child = container.GetChild(i);
            // A child with two or more children is treated as a labelled button whose Text label
            // is its child 1, and it gets the I18N font and a dark grey colour. For any other
            // child text is null, and only the closeBtn branch leaves text untouched.
            if (child.transform.childCount > 1)
            {
                text = child.transform.GetChild(1).GetComponent<Text>();
                text.font = I18N.Font(true);
                text.color = new Color(0.176f, 0.176f, 0.176f);
            }
            else
            {
                text = null;
            }
            // Matching uses exact object names. A renamed child leaves its field at the inspector
            // value, and if that value is null the click is never registered.
            if (child.name == "home")
            {
                homeBtn = child.GetComponent<Image>();
                text.text = I18N.Get("HOME_NAME");
            }
            else if (child.name == "music")
            {
                musicBtn = child.GetComponent<Image>();
                // The music state icon is child 2 of the music button. Its sprite follows the
                // current AudioListener volume, so a muted game opens showing the off sprite.
                musicIcon = musicBtn.transform.GetChild(2).GetComponent<Image>();
                mMusicOn = Resources.Load<Sprite>("imgs/music_on");
                mMusicOff = Resources.Load<Sprite>("imgs/music_off");
                SetMusicIcon();
                text.text = I18N.Get("MUSIC_NAME");
            }
            else if (child.name == "follow")
            {
                followBtn = child.GetComponent<Image>();
                followIcon = followBtn.transform.GetChild(0).GetComponent<Image>();
                // The follow icon is child 0; it uses the tik_tok sprite for Chinese and the
                // facebook sprite otherwise.
                followIcon.sprite = Resources.Load<Sprite>(I18N.isChinese ? "imgs/tik_tok" : "imgs/facebook");
                text.text = I18N.Get("FOLLOW_US");
            }
            else if (child.name == "contactus")
            {
                contactBtn = child.GetComponent<Image>();
                text.text = I18N.Get("CONTACT_US");
            }
            else if (child.name == "store")
            {
                storeBtn = child.GetComponent<Image>();
                text.text = I18N.Get("STORE_NAME");
            }
            else if (child.name == "rateus")
            {
                rateUsBtn = child.GetComponent<Image>();
                text.text = I18N.Get("RATE_US");
            }
            else if (child.name == "redeemcode")
            {
                redeemBtn = child.GetComponent<Image>();
                text.text = I18N.Get("REDEEM_CODE");
            }
            else if (child.name == "forparents")
            {
                forparentsBtn = child.GetComponent<Image>();
                text.text = I18N.Get("FOR_PARENTS");
            }
            else if (child.name == "userterms")
            {
                usertermsBtn = child.GetComponent<Image>();
                text.text = I18N.Get("TERMS_USE");
            }
            else if (child.name == "privacy")
            {
                privacyBtn = child.GetComponent<Image>();
                text.text = I18N.Get("PRIVACY_POLICE");
            }
            else if (child.name == "show")
            {
                showBtn = child.GetComponent<Image>();
                text.text = I18N.Get("SHOW_NAME");
            }
            else if (child.name == "closeBtn")
            {
                closeBtn = child.GetComponent<Image>();
            }
        }
        // Handlers are bound after the loop because RegisterEvent skips any button field that is
        // still null.
        RegisterEvent();
        // Awake runs before Show, so mIsPurchased and mIsLandscape are still false here. The badge
        // starts hidden with the portrait sprite until Show sets it for its orientation.
        if (storeBtn)
        {
            purchasedIcon = storeBtn.transform.GetChild(2).GetComponent<Image>();
            purchasedIcon.gameObject.SetActive(mIsPurchased);
            purchasedIcon.sprite = Resources.Load<Sprite>(string.Format("imgs/purchased_{0}_{1}", mIsLandscape ? "l" : "p", I18N.isChinese ? "zh" : "en"));
            purchasedIcon.SetNativeSize();
        }
    }

    /// <summary>
    /// Adds each handler to the OnUnityClick event of EventTriggerListener for its button. Awake
    /// runs once per component, so each handler is added once.
    /// </summary>
    private void RegisterEvent()
    {
        if (homeBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(homeBtn.gameObject).OnUnityClick.AddListener(OnClickHome);
        }
        if (musicBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(musicBtn.gameObject).OnUnityClick.AddListener(OnClickMusic);
        }
        if (followBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(followBtn.gameObject).OnUnityClick.AddListener(OnClickFollow);
        }
        if (contactBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(contactBtn.gameObject).OnUnityClick.AddListener(OnClickContact);
        }
        if (storeBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(storeBtn.gameObject).OnUnityClick.AddListener(OnClickStore);
        }
        if (rateUsBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(rateUsBtn.gameObject).OnUnityClick.AddListener(OnClickRate);
        }
        if (redeemBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(redeemBtn.gameObject).OnUnityClick.AddListener(OnClickRedeem);
        }
        if (forparentsBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(forparentsBtn.gameObject).OnUnityClick.AddListener(OnClickForParents);
        }
        if (usertermsBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(usertermsBtn.gameObject).OnUnityClick.AddListener(OnClickUserTerms);
        }
        if (privacyBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(privacyBtn.gameObject).OnUnityClick.AddListener(OnClickPrivacy);
        }
        if (showBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(showBtn.gameObject).OnUnityClick.AddListener(OnClickShow);
        }
        if (closeBtn)
        {
            TORVILOR.MODULE.EventTriggerListener.Get(closeBtn.gameObject).OnUnityClick.AddListener(OnClickCloseBtn);
        }
    }
    void Start()
    {

    }

    void OnClickHome()
    {
        DOBtnCommonThings(homeBtn);
        if (mOnClickHome != null)
        {
            mOnClickHome();
        }
    }

    void OnClickMusic()
    {
        DOBtnCommonThings(musicBtn);
        // Any volume within Mathf.Epsilon of zero counts as muted and becomes 1. Any other volume,
        // e.g. 0.5, becomes 0, so the toggle always lands on full or silent.
        AudioListener.volume = (Mathf.Abs(AudioListener.volume) < Mathf.Epsilon) ? 1F : 0F;
        SetMusicIcon();
    }

    void OnClickFollow()
    {
        DOBtnCommonThings(followBtn);
        WJUtils.OpenURL(mFollowUrl);
    }

    void OnClickContact()
    {
        DOBtnCommonThings(contactBtn);
        // Sends the contact value through CallAction_Void with the GO_CMAIL action code rather
        // than through OpenURL.
        WJUtils.CallAction_Void((int)CBMyAction.GO_CMAIL, mContactUrl);
    }

    void OnClickStore()
    {
        // The true flag closes the panel 0.2 s later, after the shake. The store callback below
        // runs right away, while the panel is still visible.
        DOBtnCommonThings(storeBtn, true);
        if (mOnClickStore != null)
        {
            mOnClickStore();
        }
    }

    void OnClickRate()
    {
        DOBtnCommonThings(rateUsBtn);
        WJUtils.PromptForRating(string.Empty, string.Empty, mRateUsUrl);
    }

    void OnClickRedeem()
    {
        DOBtnCommonThings(redeemBtn, true);
        // The redeem popup gets the orientation, the redeem callback and the canvas stored by
        // Show; this panel closes once the shake ends.
        RedeemCodeManager.Show(mIsLandscape, mOnRedeemUsed, mRenderCanvas);
    }

    void OnClickForParents()
    {
        DOBtnCommonThings(forparentsBtn);
        WJUtils.OpenURL(mForParentsUrl, true);
    }

    void OnClickUserTerms()
    {
        DOBtnCommonThings(usertermsBtn);
        WJUtils.OpenURL(mUserTermsUrl, true);
    }

    void OnClickPrivacy()
    {
        DOBtnCommonThings(privacyBtn);
        WJUtils.OpenURL(mPrivacyUrl, true);
    }

    void OnClickShow()
    {
        DOBtnCommonThings(showBtn, true);
        // The award dialog gets the app id stored by Show, and the panel closes once the shake
        // ends.
        WJUtils.ShowAwardDialog(mAppId, "http://www.publisher.example/award/award_show.action");
    }

    void OnClickCloseBtn()
    {
        // Closes immediately with its own sound and no shake, unlike the other buttons.
        PlaySound("close");
        StartCoroutine(Close(mOrigin));
    }

    /// <summary>
    /// Resets the scale to one, then starts a 0.2 s shake of strength 0.2 with 36 vibrations and no
    /// randomness, so repeated taps start from normal size. With isClose set, the panel's Close
    /// runs when the shake completes.
    /// </summary>
    void DOBtnCommonThings(Image btn, bool isClose = false)
    {
        btn.DOKill();
        PlaySound("button");
        btn.rectTransform.localScale = Vector3.one;
        var tween = btn.rectTransform.DOShakeScale(0.2f, 0.2f, 36, 0f);
        if (isClose)
        {
            tween.OnComplete(Close);
        }
    }

    void SetMusicIcon()
    {
        // Reads the live AudioListener volume rather than a stored flag, so the icon matches
        // whatever the volume is when this runs.
        musicIcon.sprite = (Mathf.Abs(AudioListener.volume) < Mathf.Epsilon) ? mMusicOff : mMusicOn;
    }

    void ChangeMask(bool isOpen, bool isShowLoading)
    {
        maskLayer.gameObject.SetActive(isOpen);
    }

    void PlaySound(string clipName)
    {
        // Nothing plays while the source reports isPlaying. Otherwise the previous clip is
        // unloaded and the named clip is loaded from Resources and played.
        if (mAudioSource && !mAudioSource.isPlaying)
        {
            if (mAudioSource.clip)
            {
                Resources.UnloadAsset(mAudioSource.clip);
            }
            var clip = Resources.Load<AudioClip>(clipName);
            mAudioSource.clip = clip;
            mAudioSource.PlayOneShot(clip);
        }
    }
    IEnumerator Open(Transform target = null)
    {
        ChangeMask(true, false);

        // The container starts at zero scale and grows to full size over 0.5 s with an OutBack
        // ease, which overshoots slightly before settling.
        container.localScale = Vector3.zero;
        if (target)
        {
            // With an origin, the panel jumps to the origin's world position, then slides its
            // anchored position to (0, 20) over the same 0.5 s.
            mRectTransform.position = target.position;
            mRectTransform.DOAnchorPos(Vector2.zero + Vector2.up * 20f, 0.5f);
        }
        PlaySound("popup");
        yield return container.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();
        // The mask is lowered only after the scale tween has completed.
        ChangeMask(false, false);
    }
    IEnumerator Close(Transform target = null)
    {
        float time = 0.3f;
        if (time <= 0)
        {
            Destroy(gameObject);
            yield return null;
        }
        else
        {
            // The close animation lasts 0.3 s: the container moves toward the origin while the
            // coroutine waits. It then scales to zero with a zero-duration tween, and the panel
            // object is destroyed.
            ChangeMask(true, false);
            if (target)
            {
                container.DOMove(target.position, time);
            }
            yield return new WaitForSeconds(time);
            yield return container.DOScale(Vector3.zero, 0).WaitForCompletion();
            Destroy(gameObject);
        }
    }
}
