/*
 * Supplies localized UI strings, a font and a random bundled promotion. Text and font lookups
 * choose Chinese or English by asking the channel utility for its language on every call. Strings
 * come from a static key table whose arrays hold the Chinese text first and the English second; a
 * key that is missing falls back to the key itself. The promotion pick doesn't depend on the
 * language.
 */
using System.Collections.Generic;
using UnityEngine;
using ContainerCoreMain;

/// <summary>
/// The shared modules' strings in Chinese and English, picked by the channel's language.
/// </summary>
public static class I18N
{
    public class PromoteGame
    {
        public string key;
        public string value;
    }

    /// <summary>
    /// Nothing is cached, so each read calls the channel utility again.
    /// </summary>
    public static bool isChinese
    {
        get
        {
            var lang = WJChannelUtils.GetLanguageByChannel();
            return lang == SystemLanguage.Chinese || lang == SystemLanguage.ChineseSimplified || lang == SystemLanguage.ChineseTraditional;
        }
    }

    // key -> { Chinese, English }
    static readonly Dictionary<string, string[]> Texts = new Dictionary<string, string[]>
    {
        { "GET_FREE", new[] { "免费领取", "Get free" } },
        { "WANT_MORE_COINS", new[] { "想要更多金币吗？", "Want more coins?" } },
        { "NO_THANKS", new[] { "不用了，谢谢", "No, thanks" } },
        { "CONNECTING", new[] { "连接中…", "Connecting" } },
        { "CHECK_NETWORK", new[] { "请检查网络连接", "Please check your network connection" } },
        { "HOME_NAME", new[] { "主页", "Home" } },
        { "MUSIC_NAME", new[] { "音乐", "Music" } },
        { "FOLLOW_US", new[] { "关注我们", "Follow us" } },
        { "CONTACT_US", new[] { "联系我们", "Contact us" } },
        { "STORE_NAME", new[] { "商店", "Store" } },
        { "RATE_US", new[] { "给我们评分", "Rate us" } },
        { "REDEEM_CODE", new[] { "兑换码", "Redeem code" } },
        { "FOR_PARENTS", new[] { "家长须知", "For parents" } },
        { "TERMS_USE", new[] { "用户协议", "Terms of use" } },
        { "PRIVACY_POLICE", new[] { "隐私政策", "Privacy policy" } },
        { "SHOW_NAME", new[] { "晒一晒", "Show" } },
        { "ENTER_CODE_CLAIM_REWARD", new[] { "输入兑换码领取奖励", "Enter the code to claim your reward" } },
        { "REDEEM", new[] { "兑换", "Redeem" } },
        { "TAP_ENTER", new[] { "点击输入", "Tap to enter" } },
        { "CONGRAT_TEXTURE_NAME", new[] { "imgs/congrat_zh", "imgs/congrat_en" } },
        { "WRONG_CODE", new[] { "兑换码格式错误", "Wrong code" } },
        { "INVALID_CODE", new[] { "兑换码无效", "Invalid code" } },
        { "CODE_BEEN_USED", new[] { "兑换码已被使用", "This code has been used" } },
    };

    // The bundled default games: "<iconName>_<n>" -> store link; the icon is moregame/defaulticons/<iconName>.
    static readonly List<PromoteGame> PromoteGames = new List<PromoteGame>
    {
        new PromoteGame { key = "coloring_1", value = "https://store.example/app/com.example.coloring" },
        new PromoteGame { key = "puzzle_1", value = "https://store.example/app/com.example.puzzle" },
    };

    public static string Get(string key)
    {
        string[] texts;
        // Index 0 is Chinese and 1 is English; an unknown key comes back unchanged, so Get("FOO")
        // shows "FOO" rather than failing. A null key throws from the dictionary.
        return Texts.TryGetValue(key, out texts) ? texts[isChinese ? 0 : 1] : key;
    }

    public static Font Font(bool forUI)
    {
        // The font is loaded from Resources by path on each call; Resources.Load gives null when
        // no font is at that path.
        return Resources.Load<Font>(isChinese ? "Font/simhei" : "Font/Berlin X-Bold");
    }

    public static PromoteGame GetRandomPromoteGame()
    {
        // An empty list gives null, which avoids GetRandom indexing an empty list, so callers must
        // check for null.
        return PromoteGames.Count > 0 ? PromoteGames.GetRandom() : null;
    }
}
