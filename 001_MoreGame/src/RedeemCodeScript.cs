/*
 * Runs a redeem-code popup. Show stores the origin transform and opens the panel with an
 * animation. The input's length restyles the submit button. A submit click validates the trimmed
 * code, raises a loading mask and POSTs device, bundle, channel and code as JSON. The reply's data
 * value picks a congratulations view or a shake plus message, and it is reported through
 * onRedeemUsed. Close, or dismissing the congratulations, animates out and destroys the whole
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TORVILOR.MODULE;
using System;
using Spine.Unity;
using System.Collections;
using ContainerCoreMain;
using System.Text.RegularExpressions;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Filled by JsonUtility.FromJson in Submit, matching JSON keys to field names. A key missing from
/// the reply leaves its field at 0 or null, so a body without code takes the non-200 branch.
/// </summary>
[Serializable]
public class RedeemCodeResponseModel
{
    [SerializeField]
    public string message;
    [SerializeField]
    public int code;
    /// <summary>
    /// Read only when code is 200. Submit acts on 0 (redeemed), 1 (not found), 2 (already used) and
    /// 9 (server failure), and on no other value.
    /// </summary>
    [SerializeField]
    public int data;
}

/// <summary>
/// Serialized by Submit into the POST body, so these field names become the JSON keys.
/// </summary>
public class RedeemCodeRequestModel
{
    public string deviceId;
    public string bundleId;
    public string channel;
    public string code;
}
public class RedeemCodeScript : MonoBehaviour {

    public Image submitBtn;
    public InputField inputBar;
    public Text titleText;
    public Text btnText;
    public RawImage closeBtn;
    public RectTransform container;
    public RectTransform maskLayer;
    public SkeletonGraphic loadingAnim;
    public Sprite enableSprite;
    public Sprite disableSprite;
    public RawImage congratImg;
    public RawImage congratContainer;
    /// <summary>
    /// Receives the data value 0, 1, 2 or 9 after a 200 reply. It is not called on network errors,
    /// non-200 codes or parse failures, and may be left null.
    /// </summary>
    public Action<int> onRedeemUsed;

    /// <summary>
    /// Set by Show. Open starts the panel at this position, and Close moves the container back to
    /// it. When it is null, both moves are skipped.
    /// </summary>
    private Transform mOrigin;
    private bool isChinese;
    private const string REDEEM_URL = "https://redeem.example/exchange/client/validate";

    /// <summary>
    /// Calls GetComponent on every access rather than caching the result.
    /// </summary>
    RectTransform mRectTransform { get { return GetComponent<RectTransform>(); } }
    AudioSource mAudioSource { get { return GetComponent<AudioSource>(); } }
	void Start () {
        // Clearing existing listeners first means each click runs a single handler here.
        EventTriggerListener.Get(closeBtn.gameObject).OnUnityClick.RemoveAllListeners();
        EventTriggerListener.Get(closeBtn.gameObject).OnUnityClick.AddListener(() =>
        {
            closeBtn.DOKill();
            closeBtn.rectTransform.DOShakeScale(0.3f, 1.1f, 2, 0f);
            StartCoroutine(Close(mOrigin));
        });
        EventTriggerListener.Get(submitBtn.gameObject).OnUnityClick.RemoveAllListeners();
        EventTriggerListener.Get(submitBtn.gameObject).OnUnityClick.AddListener(() =>
        {
            OnClickSubmit();
        });
        inputBar.onValueChanged.AddListener(OnInputValueChanged);
        inputBar.GetOrAddComponent<FocusInputFields>();
        titleText.lineSpacing = 0.75f;
	}
    public void Show(bool isChinese,Transform tran = null)
    {
        mOrigin = tran;
        this.isChinese = isChinese;
        titleText.text = I18N.Get("ENTER_CODE_CLAIM_REWARD");
        btnText.text = I18N.Get("REDEEM");
        // The prompt goes into the field's text before Start adds OnInputValueChanged, so the button
        // keeps the prefab's disabled look until the first edit.
        inputBar.text = I18N.Get("TAP_ENTER");
        StartCoroutine(Open(tran));

    }
    public void Close()
    {
        StartCoroutine(Close(mOrigin));
    }
    private void PlaySound(string clipName)
    {
        // A clip requested while another is still playing is dropped. For example, if the reply
        // arrives while "button" from the submit click is still sounding, "award" is not heard.
        if (mAudioSource && !mAudioSource.isPlaying)
        {
            if (mAudioSource.clip)
            {
                // Releases the previously loaded clip before loading the new one.
                Resources.UnloadAsset(mAudioSource.clip);
            }
            AudioClip ac = Resources.Load<AudioClip>(clipName);
            mAudioSource.clip = ac;
            mAudioSource.PlayOneShot(ac);
        }
    }
    /// <summary>
    /// The mask blocks input to the panel while it is active. The second flag adds the spinner,
    /// which is used only while a request is in flight.
    /// </summary>
    private void ChangeMask(bool isOpen, bool isShowLoading)
    {
        maskLayer.gameObject.SetActive(isOpen);
        loadingAnim.gameObject.SetActive(isShowLoading);
    }
    /// <summary>
    /// Only changes appearance: the submit listener never checks it, so every click still reaches
    /// ValidateCode. It tests the untrimmed length, so " 12345" looks enabled but is rejected once
    /// trimmed to five characters.
    /// </summary>
    void OnInputValueChanged(string code)
    {
        if (!string.IsNullOrEmpty(code) && code.Length == 6)
        {
            submitBtn.sprite = enableSprite;
            submitBtn.color = Color.white;
            btnText.color = new Color(0.619f, 0.38f, 0);
        }
        else
        {
            submitBtn.sprite = disableSprite;
            submitBtn.color = new Color(0.5f, 0.5f, 0.5f);
            btnText.color = new Color(0.3f, 0.3f, 0.3f);
        }
    }
    /// <summary>
    /// Shrinks the form away and keeps the mask on, without the spinner, so that a tap anywhere
    /// dismisses the congratulations image.
    /// </summary>
    private void ShowCongrats()
    {
        container.DOScale(Vector3.zero, 0.3f);
        ChangeMask(true, false);

        EventTriggerListener.Get(maskLayer.gameObject).OnUnityClick.AddListener(() =>
        {
            congratContainer.transform.DOScale(0, 0.3f).OnComplete(() =>
            {
                GameObject.Destroy(gameObject);
            });
        });
        congratImg.texture = Resources.Load<Texture2D>(I18N.Get("CONGRAT_TEXTURE_NAME"));
        congratContainer.gameObject.SetActive(true);
        congratContainer.transform.localScale = Vector3.zero;
        // Without a tap, the image grows for 0.3s, waits 3s, then shrinks for 0.3s, so the popup
        // is destroyed about 3.6s after success.
        congratContainer.transform.DOScale(1.0f, 0.3f).OnComplete(()=>
        {
            congratContainer.transform.DOScale(0, 0.3f).SetDelay(3.0f).OnComplete(() =>
            {
                GameObject.Destroy(gameObject);
            });
        });
    }
    /// <summary>
    /// Stricter than OnInputValueChanged. "12a456" enables the button but fails the digits-only
    /// pattern here and shows WRONG_CODE, with no request sent.
    /// </summary>
    bool ValidateCode()
    {
        string code = inputBar.text.Trim();
        if (code.Length == 6 && Regex.IsMatch(code, @"^[0-9]+$"))
        {
            return true;
        }
        else
        {
            WJUtils.ShowMessageBox(I18N.Get("WRONG_CODE"));
            return false;
        }
    }
    void OnClickSubmit()
    {
        PlaySound("button");
        if(ValidateCode())
        {
            // This mask stays up until Submit clears it in the branch that handles the reply.
            ChangeMask(true, true);
            StartCoroutine(Submit());
        }
    }
    private string GetBundleID()
    {
        return WJUtils.GetAppBundleID();
    }
    private string GetChannel()
    {
        return WJUtils.GetChannelName();
    }
    IEnumerator Submit()
    {
        string deviceID = WJUtils.GetDeviceUID();
        string bundleID = GetBundleID();
        string redeemCode = inputBar.text.Trim();
        string myChannel = GetChannel();


        // The code is trimmed again so that it matches what ValidateCode accepted.
        string dataStr = JsonUtility.ToJson(
            new RedeemCodeRequestModel() { deviceId = deviceID,bundleId = bundleID,code = redeemCode,channel = myChannel
            });
        Debug.Log("===>\n" + dataStr);
        using (UnityWebRequest request = new UnityWebRequest(REDEEM_URL, "POST"))
        {
            byte[] bodyRaw = Encoding.UTF8.GetBytes(dataStr);
            request.uploadHandler = new UploadHandlerRaw(bodyRaw);
            request.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
            request.downloadHandler = new DownloadHandlerBuffer();
            yield return request.SendWebRequest();

            // A transport or HTTP failure only logs and lowers the mask. The popup stays open for
            // another try, and onRedeemUsed is not called.
            if (request.isHttpError || request.isNetworkError)
            {
                Debug.LogError(request.url + "  <- REQUEST:" + request.error);
                ChangeMask(false, false);
            }
            else{
                try
                {
                    string respText = request.downloadHandler.text.Trim();
                    Debug.Log("<===\n" + respText);
                    RedeemCodeResponseModel resp = JsonUtility.FromJson<RedeemCodeResponseModel>(respText);
                    // A data value other than 0, 1, 2 or 9 reaches no branch, so the mask and
                    // spinner raised by OnClickSubmit remain active.
                    if (resp.code == 200)
                    {
                        if (resp.data == 0)
                        {
                            //正确
                            ChangeMask(false, false);
                            PlaySound("award");
                            ShowCongrats();
                            if(onRedeemUsed != null)
                            {
                                onRedeemUsed(0);
                            }
                        }
                        else if (resp.data == 1)
                        {//不存在
                            PlaySound("wrong");
                            container.DOShakeScale(0.2f, 0.3f,5, 0f);
                            WJUtils.ShowMessageBox(I18N.Get("INVALID_CODE"));
                            if (onRedeemUsed != null)
                            {
                                onRedeemUsed(1);
                            }
                            ChangeMask(false, false);
                        }
                        else if (resp.data == 2)
                        {//已兑换
                            PlaySound("wrong");
                            container.DOShakeScale(0.2f, 0.3f,5, 0f);
                            WJUtils.ShowMessageBox(I18N.Get("CODE_BEEN_USED"));
                            if (onRedeemUsed != null)
                            {
                                onRedeemUsed(2);
                            }
                            ChangeMask(false, false);
                        }
                        else if (resp.data == 9)
                        {
                            PlaySound("wrong");
                            container.DOShakeScale(0.2f, 0.3f,5, 0f);
                            Debug.LogError("Redeem Code validate ： server error");
                            if (onRedeemUsed != null)
                            {
                                onRedeemUsed(9);
                            }
                            ChangeMask(false, false);
                        }
                    }
                    else
                    {
                        Debug.LogError(request.url + "  <- REDEEM CODE: " + resp.message);
                        ChangeMask(false, false);
                    }
                }
                catch(Exception e)
                {
                    Debug.LogError(e);
                    ChangeMask(false, false);
                }
            }

        }
        yield return null;
    }
    IEnumerator Close(Transform target = null)
    {
        PlaySound("close");
        float t = 0.3f;
        if (t <= 0)
        {
            GameObject.Destroy(gameObject);
            yield return null;
        }
        else
        {
            // Keeps clicks off the panel during the 0.3s exit so that Close cannot be started
            // twice from the buttons.
            ChangeMask(true, false);
            if (target)
            {
                container.DOMove(target.position, t);
            }
            yield return new WaitForSeconds(t);
            // A zero-duration scale hides the container immediately, just before destruction.
            yield return container.DOScale(Vector3.zero, 0).WaitForCompletion();
            GameObject.Destroy(gameObject);
        }
    }
    IEnumerator Open(Transform target = null)
    {
        ChangeMask(true, false);
        container.localScale = Vector3.zero;
        if (target)
        {
            // Places the panel at the origin first, then slides it to 20 units above its anchor
            // over 0.5s while the container scales up.
            mRectTransform.position = target.position;
            mRectTransform.DOAnchorPos(Vector2.zero +Vector2.up*20, 0.5f);
        }
        PlaySound("popup");
        yield return container.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();
        // Input is unblocked only after the 0.5s OutBack scale-in completes.
        ChangeMask(false, false);
    }
}
