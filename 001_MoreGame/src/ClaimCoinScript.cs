/*
 * Shows a reward popup that offers coins for watching a rewarded video. ClaimCoinManager loads the
 * landscape or portrait prefab from Resources, puts it on a canvas and passes it to
 * ClaimCoinScript.Show, which fills in the texts and icon and starts the opening animation. While
 * open, the popup polls WJUtils every frame to switch the get button between a ready look and a
 * connecting look. Clicking the button starts the video, and the result is reported through
 * OnVideoPlayed when WJUtils raises its video-closed event. The close button raises OnClosed and
 * destroys the popup.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using TORVILOR.MODULE;
using System;
using System.Collections;

public class ClaimCoinManager
{  
    /// <summary>
    /// Returns the popup after it has already been shown, so callers can still set OnClosed or
    /// OnStartPlayGetFreeRewardVideo on it; those fields are not serialized and start out null.
    /// When tran is given, the popup grows out of that transform's position.
    /// </summary>
    public static ClaimCoinScript Show (bool isLandscape, Texture2D coinTex, int coinCount, Action<int> onVideoPlayed, Canvas renderCanvas = null,Transform tran = null) {
        // Without a canvas argument, the popup goes under whichever active Canvas FindObjectOfType
        // returns.
        if (renderCanvas == null)
            renderCanvas = GameObject.FindObjectOfType <Canvas> ();
        // The prefab name carries the orientation, ClaimCoinL for landscape and ClaimCoinP for
        // portrait; the prefab must sit in a Resources folder and carry a ClaimCoinScript.
        string name = isLandscape ? "ClaimCoinL" : "ClaimCoinP";
        GameObject prefab = Resources.Load <GameObject> (name); 
        ClaimCoinScript popup = GameObject.Instantiate <GameObject> (prefab).GetComponent <ClaimCoinScript> ();
        popup.transform.SetParent (renderCanvas.transform);
        popup.transform.localScale = Vector3.one;
        // The 20-unit upward offset matches the anchored position Open animates to, so both paths
        // end at the same spot.
        popup.transform.localPosition =  Vector3.zero + Vector3.up *20;
        popup.Show (coinTex, onVideoPlayed, coinCount, tran);
        return popup;
    }
}

public class ClaimCoinScript : MonoBehaviour
{
    public Image getBtn;
    public Text btnText;
    public Text countText;
    public Text coinText;
    public RectTransform container;
    public RectTransform maskLayer;
    public Text closeBtn;
    /// <summary>
    /// Looping pulse on the get button, created once in Start with auto-kill off, so Update can
    /// pause and resume it every frame without DOTween discarding it.
    /// </summary>
    private Tweener getBtnAnim;
    public RawImage videoIcon;
    public RawImage coinIcon;
    [NonSerialized]
    public Action<int> OnVideoPlayed;
    [NonSerialized]
    public Action OnClosed;
    [NonSerialized]
    public Action OnStartPlayGetFreeRewardVideo;
    private RectTransform mRectTransform { get { return GetComponent <RectTransform>();}}
    private AudioSource mAudioSource { get { return GetComponent <AudioSource>();}}
    /// <summary>
    /// Lock key passed to WJUtils when the video starts; OnFreeRewardVideoClose asks WJUtils
    /// whether the key it gets back is unlocked.
    /// </summary>
    private readonly static string mClaimCoin = "claimCoinKey";
    private Transform mOrigin;
    /// <summary>
    /// ClaimCoinManager calls this right after instantiation, before Start runs, so Open executes
    /// up to its first yield before any button is wired.
    /// </summary>
    public void Show (Texture2D coinTex, System.Action<int> onVideoPlayedCallback, int count,Transform tran = null)
    {
        mOrigin = tran;
        btnText.text = I18N.Get ("GET_FREE");
        btnText.font = I18N.Font (true);
        coinIcon.texture = coinTex;
        coinIcon.SetNativeSize ();
        OnVideoPlayed = onVideoPlayedCallback;
        coinText.text = I18N.Get ("WANT_MORE_COINS");
        coinText.font = I18N.Font (true);
        countText.text = "+" + count;
         
        StartCoroutine (Open (tran));
    }
    /// <summary>
    /// The get button is hidden here and only shown when Open's 0.5 second scale-in finishes, so
    /// this hide does not undo Open's work.
    /// </summary>
    void Start ()
    {
        getBtn.gameObject.SetActive (false);
        var closeClick = EventTriggerListener.Get (closeBtn.gameObject).OnUnityClick;
        closeClick.RemoveAllListeners();
        closeBtn.text = I18N.Get ("NO_THANKS");
        closeBtn.font = I18N.Font (true);
        closeClick.AddListener (
            () => {
                closeBtn.DOKill();
                closeBtn.rectTransform.DOShakeScale (0.3f, 1.1f, 2, 0, true);
                StartCoroutine (Close (mOrigin));
            }
        );
        // The close button pops in after a 2 second delay, so the offer stays on screen for a
        // while before it can be dismissed.
        closeBtn.transform.localScale = Vector3.zero;
        closeBtn.transform.DOScale (Vector3.one, 0.3f).SetDelay (2).SetEase (Ease.OutBack);
        var getClick = EventTriggerListener.Get (getBtn.gameObject).OnUnityClick;
        getClick.RemoveAllListeners();
        getClick.AddListener (OnClickGet);

        getBtnAnim = getBtn.rectTransform.DOScale (1.2f, 0.3f).SetEase (Ease.Linear).SetLoops (int.MaxValue, LoopType.Yoyo).SetAutoKill (false);
        // Unsubscribing in OnDestroy with a new delegate instance works because delegates compare
        // equal by target and method.
        WJUtils.OnGetFreeRewardVideoClose += new WJUtils.RewardVideoCallbackDelegate (OnFreeRewardVideoClose);
    }
    void Update()
    {
        // Update runs after Start, so getBtnAnim already exists on the first call.
        UpdateGetBtnState(WJUtils.IsGetFreeRewardVideoReady(false,string.Empty));
    }
    void OnDestroy ()
    {
        WJUtils.OnGetFreeRewardVideoClose -= new WJUtils.RewardVideoCallbackDelegate (OnFreeRewardVideoClose);
    }

    /// <summary>
    /// rewarded is not read; OnVideoPlayed gets 1 when WJUtils reports the lock key as unlocked and
    /// 0 otherwise.
    /// </summary>
    private void OnFreeRewardVideoClose(string getFreeLockKey,int rewarded)
    {
        bool rewardVideoOK = WJUtils.IsGetFreeUnlocked(getFreeLockKey);
        if(OnVideoPlayed!=null)
        {
            if(rewardVideoOK)
            {
                OnVideoPlayed(1);
            }
            else
            {
                OnVideoPlayed(0);
            }
        }
    }
    void OnClickGet ()
    {
        // A click while no video is ready does nothing, and the button then shows the connecting
        // look.
        if(WJUtils.IsGetFreeRewardVideoReady(false,string.Empty))
        {
            if(OnStartPlayGetFreeRewardVideo!=null)
            {
                OnStartPlayGetFreeRewardVideo();
            }
            WJUtils.PlayGetFreeRewardVideo (mClaimCoin,false);
        }
    }
    void UpdateGetBtnState(bool isNetworkOK)
    {
        string text = string.Empty;
        Color textColor = Color.white;
        if(isNetworkOK==true)
        {
            getBtnAnim.Play();
            // Comparing texture names avoids a Resources.Load every frame, so the texture is
            // reloaded only when the state flips.
            if(videoIcon.texture.name!="ads")
            {
                videoIcon.texture = Resources.Load<Texture2D>("ClaimCoin/ads");
            }

            text = I18N.Get("GET_FREE");
            getBtn.sprite = Resources.Load<Sprite>("ClaimCoin/f04");
            // The ready text is brown (170, 101, 23 out of 255); the connecting text below is gray
            // (73 on each channel).
            textColor = new Color(170f/255,101f/255,23f/255);
        }
        else
        {
            getBtnAnim.Pause ();
            if(videoIcon.texture.name!="ads_s")
            {
                videoIcon.texture = Resources.Load<Texture2D>("ClaimCoin/ads_s");
            }
            text = I18N.Get("CONNECTING");
            getBtn.sprite = Resources.Load<Sprite>("ClaimCoin/f03");
            textColor = new Color(73f/255, 73f/255,73f/255);

        }
        // The text and font are reassigned only when the string changes, so the per-frame call
        // does not rebuild the label every frame.
        if(btnText.text!=text)
        {
            btnText.font = I18N.Font (true);
            btnText.text = text;
        }
        btnText.color = textColor;
    }
    void ChangeMask (bool isOpen)
    {
        // The mask layer stays active while the popup scales in and covers the buttons until the
        // animation ends.
        maskLayer.gameObject.SetActive (isOpen);
    }

    IEnumerator Close (Transform target = null)
    {
        PlaySound ("popup");
        var duration = 0f;
        if (duration <= 0f)
        {
            // OnClosed runs before Destroy, and Destroy takes effect at the end of the frame, so
            // listeners still see a live popup.
            if (OnClosed != null)
                OnClosed ();
            GameObject.Destroy (gameObject);
            yield return null;
            yield break;
        }
        ChangeMask (true);
        if (target)
            container.DOMove (target.position, duration);
        yield return container.DOScale (Vector3.zero, duration).WaitForCompletion ();
        if (OnClosed != null)
            OnClosed ();
        GameObject.Destroy (gameObject);
    }

    IEnumerator Open (Transform target = null)
    {
        ChangeMask (true);
        container.localScale = Vector3.zero;
        if (target)
        {
            // The popup starts at the origin's world position and slides to 20 units above its
            // anchor over the same 0.5 seconds the container grows.
            mRectTransform.position = target.position;
            mRectTransform.DOAnchorPos (Vector2.zero + Vector2.up *20, 0.5f);
        }
        PlaySound ("popup");
        yield return container.DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack).WaitForCompletion ();
        getBtn.gameObject.SetActive (true);
        ChangeMask (false);
    }

    /// <summary>
    /// Lets outside code close the popup the same way the close button does, passing the stored
    /// origin.
    /// </summary>
    public void Close ()
    {
        StartCoroutine (Close(mOrigin));
    }

    private void PlaySound (string clipName)
    {
        // Nothing plays if there is no AudioSource or one is already playing; otherwise the
        // previous clip is unloaded before the new one is loaded from the Resources root by name.
        if (!mAudioSource || mAudioSource.isPlaying)
            return;
        if (mAudioSource.clip)
            Resources.UnloadAsset (mAudioSource.clip);
        var clip = Resources.Load <AudioClip> (clipName);
        mAudioSource.clip = clip;
        mAudioSource.PlayOneShot (clip);
    }
}
