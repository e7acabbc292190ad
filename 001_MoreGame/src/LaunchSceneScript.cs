/*
 * Shows the Chinese launch panel when the channel language is Chinese, and the English panel
 * otherwise.
 */
using UnityEngine;
using TORVILOR;
public class LaunchSceneScript : MonoBehaviour
{
    public RectTransform Panel_EN;
    public RectTransform Panel_CN;

    void Start()
    {
        var isChinese = WJChannelUtils.GetLanguageByChannel() == SystemLanguage.Chinese;
        Panel_CN.gameObject.SetActive(isChinese);
        Panel_EN.gameObject.SetActive(!isChinese);
    }
}
