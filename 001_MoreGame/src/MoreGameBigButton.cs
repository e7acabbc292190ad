/*
 * Shows the Chinese or the English image once at Start, following PromoteManager's language flag;
 * later changes to that flag are not applied.
 */
using DG.Tweening;
using MoreGame;
using UnityEngine;
using UnityEngine.UI;

public class MoreGameBigButton : MonoBehaviour
{
    public RawImage zh;
    public RawImage en;

    bool isChinese
    {
        get
        {
            return PromoteManager.Instance.isChinese;
        }
    }

    void Start()
    {
        zh.gameObject.SetActive(isChinese);
        en.gameObject.SetActive(!isChinese);
    }


}
