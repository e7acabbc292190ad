/*
 * Opens the daily bonus panel only when today's gift is still unclaimed, and returns null
 * otherwise. It loads the landscape or portrait prefab from Resources, instantiates it, and hands
 * the panel its icons, coin amounts, layer name, camera and callbacks.
 */
using UnityEngine;
using System;
using TORVILOR.MODULE.DailyBonus;
using UnityEngine.UI;

namespace TORVILOR.MODULE
{

public class DailyBonusManager : MonoBehaviour
{
    /// <summary>
    /// 橫豎屏皆可用
    /// </summary>
    public static DailyBonusMainScript Show(
        Texture2D[] itemIcons, 
        Texture2D[] boxGiftIcons, 
        int[] coins, 
        string layerName, 
        Action<RectTransform> charCallback,
        System.Action<int, int> onSaveGiftClaimed,
        bool isLandscape = true, 
        Action onDailyPanelClose = null,
        Camera panelCamera =null)
    {
        if (!C.IsShouldClaimed())
        {
            Debug.Log("daily gift NOT ready for claim !");
            return null;
        }
        if (panelCamera == null)
        {
            // A missing camera falls back to Camera.main.
            panelCamera = Camera.main;
        }
        string path = isLandscape ? "DailyBonusPanel" : "DailyBonusPanel_Portrait";
        var prefab = Resources.Load<GameObject>(path);
        var panel = Instantiate(prefab).GetComponent<DailyBonusMainScript>();
        panel.isLandscape = isLandscape;
        panel.SetCamera(panelCamera);
        panel.itemIcons = itemIcons;
        panel.boxGiftIcons = boxGiftIcons;
        panel.OnDailyPanelClose = onDailyPanelClose;
        panel.OnSaveGiftClaimed = onSaveGiftClaimed;
        panel.LayerName = layerName;
        panel.coinNums = coins;
        // The caller gets the panel's charRoot before Show returns, so it can attach its own
        // character there.
        charCallback?.Invoke(panel.charRoot);
        return panel;
    }

}
}
