/*
 * Shows a rate prompt that scales in, opens the store url on tap, and grants the rate reward when
 * the app comes back to the foreground more than REWARD_TIME seconds after that tap. IsShowRate
 * gates every step: once the stored reward flag is 1 it refuses, and otherwise it parses the
 * remote config into data, which also sets the close-button delay. Start subscribes to the
 * application's background and foreground events, and OnDestroy removes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TORVILOR;
using TORVILOR.MODULE;
using DG.Tweening;
using System;
using UnityEngine.UI;
using TORVILOR.MODULE.FiveStarsRate;

/// <summary>
/// reads the remote rate config, and starts showing rate when approved.
/// </summary>
public class FiveStarRateScript : MonoBehaviour
{
    private const string RATE_KEY = "Is_Reviewed_Store";
    private const string RATE_TIME_KEY = "FiveStartRewardTime";
    private const int REWARD_TIME = 5;
    public RawImage closeBtn;
    public Action OnFinishRate;
    public string url;

    private bool isChinese;
    private RewardModel data;

    IEnumerator Start()
    {
        isChinese = WJChannelUtils.GetLanguageByChannel() == SystemLanguage.ChineseSimplified;
        // The panel and the close button start at zero scale, so nothing shows if the prompt is
        // destroyed right away.
        transform.localScale = Vector3.zero;
        closeBtn.transform.localScale = Vector3.zero;
        if (!IsShowRate())
        {
            Destroy(this.gameObject);
            yield break;
        }
        if (WJApplication.AppInstance)
        {
            // Removing the handlers before adding them keeps each handler registered once.
            WJApplication.AppInstance.onApplicationDidEnterBackground -= OnEnterBackground;
            WJApplication.AppInstance.onApplicationWillEnterForeground -= OnWillEnterForeground;

            WJApplication.AppInstance.onApplicationDidEnterBackground += OnEnterBackground;
            WJApplication.AppInstance.onApplicationWillEnterForeground += OnWillEnterForeground;
        }
        yield return transform.DOScale(Vector3.one, 0.3f).WaitForCompletion();
        var onClick = EventTriggerListener.Get(this.gameObject).OnUnityClick;
        onClick.AddListener(() =>
        {
            if (WJUtils.IsNetworkAvailable())
            {
                if (IsShowRate())
                {
                    // The tap time is stored as a string so OnWillEnterForeground can measure how
                    // long the player stayed away.
                    PlayerPrefs.SetString(RATE_TIME_KEY, DateTime.Now.ToString());
                    WJUtils.OpenURL(url, false);
                }
            }
            else
            {
                WJUtils.ShowMessageBox(I18N.Get("CHECK_NETWORK"));
            }
        });
        // data was filled by the IsShowRate call at the top of Start, so its buttCloseCountdown
        // seconds replace the default delay.
        if (data != null)
        {
            yield return new WaitForSeconds(data.buttCloseCountdown);
        }
        else
        {
            yield return new WaitForSeconds(REWARD_TIME);
        }
        // The close button only gets a listener after the countdown, then it shrinks the panel and
        // destroys it.
        EventTriggerListener.Get(closeBtn.gameObject).OnUnityClick.AddListener(() =>
        {
            transform.DOScale(0f, 0.3f).OnComplete(() =>
            {
                GameObject.Destroy(this.gameObject);
            });
        });
        closeBtn.transform.DOScale(Vector3.one, 0.5f);
    }

    void OnDestroy()
    {
        if (WJApplication.AppInstance)
        {
            WJApplication.AppInstance.onApplicationDidEnterBackground -= OnEnterBackground;
            WJApplication.AppInstance.onApplicationWillEnterForeground -= OnWillEnterForeground;
        }
    }

    UnityEngine.Event OnEnterBackground()
    {
        return null;
    }

    UnityEngine.Event OnWillEnterForeground()
    {
        if (!IsShowRate())
        {
            return null;
        }
        string timeStr = PlayerPrefs.GetString(RATE_TIME_KEY, string.Empty);
        if (DateTime.TryParse(timeStr, out var clickTime))
        {
            // Example: a tap at 10:00:00 and a return at 10:00:07 gives 7 > 5, so the flag is set
            // and OnFinishRate fires. A missing or unparsable time gives no reward.
            if ((DateTime.Now - clickTime).TotalSeconds > REWARD_TIME)
            {
                PlayerPrefs.SetInt(RATE_KEY, 1);
                OnFinishRate?.Invoke();

                Debug.Log("===> Reward 5 star rate");
            }
        }
        return null;
    }

    bool IsShowRate()
    {
        // Once the reward flag is 1, the prompt never shows again.
        if (PlayerPrefs.GetInt(RATE_KEY, 0) == 1)
        {
            return false;
        }
        var rateModeStr = WJUtils.CallAction_Retstr(148, string.Empty);
        try
        {
            // Any exception while parsing the config or reading its field makes the prompt stay
            // hidden.
            data = JsonUtility.FromJson<RewardModel>(rateModeStr);
            return data.ifButtShow;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
