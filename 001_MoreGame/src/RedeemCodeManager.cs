/*
 * Keeps at most one redeem-code panel at a time. Show returns the existing object if one is alive;
 * otherwise it instantiates the landscape or portrait prefab under a canvas and sets up its
 * script. Close tells that script to close and drops the reference, so the next Show builds a new
 * panel.
 */
using System;
using UnityEngine;
using DG.Tweening;
using TORVILOR;

public class RedeemCodeManager
{
    static GameObject s_RedeemObj = null;

    public static GameObject Show(bool isLandscape, Action<int> onRedeemUsed = null, Canvas renderCanvas = null, Transform tran = null)
    {
        // Unity's object test also treats a destroyed panel as absent, so a new one is created in
        // that case.
        if (s_RedeemObj)
        {
            return s_RedeemObj;
        }
        if (renderCanvas == null)
        {
            // Without a canvas argument, uses whichever Canvas FindObjectOfType returns.
            renderCanvas = GameObject.FindObjectOfType<Canvas>();
        }

        bool isChinese = WJChannelUtils.GetLanguageByChannel() == SystemLanguage.Chinese;
        var res = isLandscape ? "RedeemCodeL" : "RedeemCodeP";
        var prefab = Resources.Load<GameObject>(res);
        s_RedeemObj = MonoBehaviour.Instantiate(prefab);
        var redeemScript = s_RedeemObj.GetComponent<RedeemCodeScript>();
        redeemScript.transform.SetParent(renderCanvas.transform);
        redeemScript.transform.localScale = Vector3.one;
        redeemScript.transform.localPosition = Vector3.zero;
        redeemScript.onRedeemUsed = onRedeemUsed;
        redeemScript.Show(isChinese, tran);
        return s_RedeemObj;
    }

    public static void Close()
    {
        if (!s_RedeemObj)
        {
            return;
        }
        var redeemScript = s_RedeemObj.GetComponent<RedeemCodeScript>();
        redeemScript.Close();
        s_RedeemObj = null;
    }
}
