/*
 * Opens the settings panel, picking one prefab per combination of optional features. A callback or
 * url that is present switches its feature on in the resource name. The prefab is parented to a
 * canvas and gets every url and callback through GameSettingPanelScript.Show.
 */
using UnityEngine;

public class GameSettingManager
{
    /// <summary>
    /// home:0/1 store:0/1 show:0/1 rate:0/1 follow:0/1, landscape/portrait
    /// </summary>
    private const string PREFAB_FORMAT = "settingpanel_home{0}_store{1}_show{2}_rate{3}_follow{4}_{5}";

    public static void Show(
        bool isLandscape,
        string privacyUrl,
        string userTermsUrl,
        string forparentsUrl,
        System.Action onClickStore,
        System.Action onClickHome,
        System.Action<int> onRedeemUsed,
        bool isPurchased,
        Canvas renderCanvas = null,
        string appId = null,
        string rateUrl = null,
        string followUrl = null,
        string contactUrl = null
        )
    {
        if (renderCanvas == null)
        {
            // With no canvas given, the first Canvas FindObjectOfType returns is used.
            renderCanvas = GameObject.FindObjectOfType<Canvas>();
        }
        bool hasHome = onClickHome != null;
        bool hasStore = onClickStore != null;
        bool hasShow = !string.IsNullOrEmpty(appId);
        bool hasRate = !string.IsNullOrEmpty(rateUrl);
        bool hasFollow = !string.IsNullOrEmpty(followUrl);
        // Example: home and store callbacks set, appId empty, rateUrl set, followUrl empty,
        // portrait gives "settingpanel_home1_store1_show0_rate1_follow0_p".
        string prefabPath = string.Format(PREFAB_FORMAT, hasHome ? 1 : 0, hasStore ? 1 : 0, hasShow ? 1 : 0, hasRate ? 1 : 0, hasFollow ? 1 : 0, isLandscape ? "l" : "p");
        var prefab = Resources.Load<GameObject>(prefabPath);
        var panel = GameObject.Instantiate(prefab).GetComponent<GameSettingPanelScript>();
        panel.transform.SetParent(renderCanvas.transform);
        panel.transform.localScale = Vector3.one;
        panel.transform.localPosition = Vector3.zero;
        panel.Show(isLandscape, renderCanvas, appId, followUrl, contactUrl, rateUrl, forparentsUrl, userTermsUrl, privacyUrl, onClickStore, onClickHome, onRedeemUsed, isPurchased, null);
    }


}
