/*
 * Launcher button with a Chinese and an English image. Show gives both images the same texture
 * provider from PromoteManager and DefaultIcon, wires each image's click to the icon's OnClicked
 * and then to OnClick, and activates the image for the current language. Hide only deactivates the
 * object.
 */
using System;
using DG.Tweening;
using MoreGame;
using UnityEngine;
using UnityEngine.UI;

public class MoreGameButtonScript : MonoBehaviour
{
    public RawImage zh;
    public RawImage en;
    /// <summary>
    /// Read when a click happens, so assigning it after Show still takes effect.
    /// </summary>
    public Action OnClick;
    public Texture2D DefaultIcon;
    public string DefaultURL;
    public AudioClip clickSound;
    public AudioClip popupSound;

    AudioSource mAudioSource
    {
        get
        {
            return GetComponent<AudioSource>();
        }
    }

    bool isChinese
    {
        get
        {
            return PromoteManager.Instance.isChinese;
        }
    }

    void SetupUI(RawImage image, Func<DisplayModel> getTexAction, Action onClickClose = null)
    {
        image.GetComponent<IconScript>().SetAction(getTexAction, DefaultIcon);
        var listener = TORVILOR.MODULE.EventTriggerListener.Get(image.gameObject);
        // Cleared first, so calling Show again does not stack click handlers.
        listener.OnUnityClick.RemoveAllListeners();
        listener.OnUnityClick.AddListener(() =>
        {
            image.GetComponent<IconScript>().OnClicked();
            if (OnClick != null)
            {
                OnClick();
            }
        });
    }

    public MoreGameButtonScript Show(Action onClickClose = null)
    {

        var getBtnAction = new Func<DisplayModel>(PromoteManager.Instance.GetTexAction);

        SetupUI(zh, getBtnAction, onClickClose);
        SetupUI(en, getBtnAction, onClickClose);

        zh.gameObject.SetActive(isChinese);
        en.gameObject.SetActive(!isChinese);

        return this;
    }

    public MoreGameButtonScript Hide()
    {
        gameObject.SetActive(false);
        return this;
    }
}
