/*
 * Holds the shared state and lookups for the daily bonus. Progress lives in PlayerPrefs as a
 * last-claimed day index and the date string of the last claim. IsShouldClaimed, GetItemState and
 * SetItemGot read and advance that pair. Text, day names, font and sound paths switch between
 * Chinese and English whenever the channel language is Simplified Chinese.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using ContainerCoreMain;

namespace TORVILOR.MODULE.DailyBonus
{
    public class C
    {
        static Font _font;
        static bool _isChinese;

        public static Font GetFont()
        {
            // The font is reloaded when the cached one is gone or the language has changed since
            // it was loaded.
            if (!_font || _isChinese != IsChinese)
            {
                _font = Resources.Load<Font>(IsChinese ? "Font/simhei" : "Font/Berlin X-Bold");
                _isChinese = IsChinese;
            }
            return _font;
        }

        public static bool IsChinese
        {
            get
            {
                return WJChannelUtils.GetLanguageByChannel() == SystemLanguage.ChineseSimplified;
            }
        }

        public static readonly WaitForSeconds QuarterSecond = new WaitForSeconds(0.25f);

        static readonly Color BlueText = new Color(4 / 255f, 113 / 255f, 196 / 255f);
        static readonly Color PinkText = new Color(120f / 255, 36f / 255, 73f / 255);
        static readonly Color YellowText = new Color(141f / 255, 81f / 255, 17f / 255);

        /// <summary>
        /// -1 means no day has been claimed yet, so index 0 is the first day to claim.
        /// </summary>
        public static int GotDayInx
        {
            get
            {
                return PlayerPrefs.GetInt(BONUS_KEY, -1);
            }
        }

        public static readonly string[] NameOfDay_ZH = new string[] { "第一天", "第二天", "第三天", "第四天", "第五天" };
        public static readonly string[] NameOfDay_EN = new string[] { "Day 1", "Day 2", "Day 3", "Day 4", "Day 5" };

        /// <summary>
        /// Only indexes 0 to 4 exist in both name arrays; any other index throws.
        /// </summary>
        public static string GetNameOfDay(int inx)
        {
            return IsChinese ? NameOfDay_ZH[inx] : NameOfDay_EN[inx];
        }

        /// <summary>
        /// Example: with GotDayInx 1, index 2 is yellow as the next day and the rest are pink;
        /// index 4 and above are always pink.
        /// </summary>
        public static Color GetNameOfDayColor(int inx)
        {
            if (inx >= 4)
            {
                return PinkText;
            }
            return inx == (GotDayInx + 1) ? YellowText : PinkText;
        }

        /// <summary>
        /// Example: with GotDayInx 1 and the last claim on an earlier date, indexes 0 and 1 are
        /// Got, 2 is PreGot and 3 and 4 are Normal. If the claim was today, index 2 is Normal too.
        /// </summary>
        public static ItemState GetItemState(int inx)
        {
            if (inx <= GotDayInx)
            {
                return ItemState.Got;
            }
            return inx == (GotDayInx + 1) && GetClaimedDateString() != GetDateString() ? ItemState.PreGot : ItemState.Normal;
        }

        /// <summary>
        /// The check compares the stored and current short-date strings. A missing record, stored
        /// as an empty string, or any different day counts as claimable.
        /// </summary>
        public static bool IsShouldClaimed()
        {
            return GetClaimedDateString() != GetDateString();
        }

        static string GetDateString()
        {
            return System.DateTime.Now.ToShortDateString();
        }

        static string GetClaimedDateString()
        {
            return PlayerPrefs.GetString(BONUS_CLAIM_DATE, string.Empty);
        }

        public static void SaveClaimedDate()
        {
            PlayerPrefs.SetString(BONUS_CLAIM_DATE, GetDateString());
        }

        /// <summary>
        /// The claim date is written before the index moves on, so IsShouldClaimed turns false for
        /// the rest of the day.
        /// </summary>
        public static void SetItemGot()
        {
            SaveClaimedDate();
            PlayerPrefs.SetInt(BONUS_KEY, GotDayInx + 1);
        }

        /// <summary>
        /// Both text tables use the same five keys. GetText throws for a key missing from the
        /// active table.
        /// </summary>
        static readonly Dictionary<string, string> TextFields = new Dictionary<string, string>
        {
            {DAILY_BONUS, "Daily Bonus"},
            {NO_THANKS, "No, thanks."},
            {ONE_MORE, "One More"},
            {LOG_IN_EVERYDAY, "Please log in every day to get bonus! "},
            {ONLY_GET_IN_DAILY, "You can only get this in daily bonus!"},
        };

        static readonly Dictionary<string, string> TextFields_ZH = new Dictionary<string, string>
        {
            {DAILY_BONUS, "每日登录奖励"},
            {NO_THANKS, "不，谢谢"},
            {ONE_MORE, "免费再领一次"},
            {LOG_IN_EVERYDAY, "每天登录游戏，可以获得更丰富的奖励哦！"},
            {ONLY_GET_IN_DAILY, "选只有领取每日登录奖励才能获得它哦！"},
        };

        const string DAILY_BONUS = "DAILY_BONUS";
        const string NO_THANKS = "NO_THANKS";
        const string ONE_MORE = "ONE_MORE";
        const string LOG_IN_EVERYDAY = "LOG_IN_EVERYDAY";
        const string ONLY_GET_IN_DAILY = "ONLY_GET_IN_DAILY";

        public static string PanelTitle { get { return GetText(DAILY_BONUS); } }
        public static string BtnThanksText { get { return GetText(NO_THANKS); } }

        static string GetText(string key)
        {
            return IsChinese ? TextFields_ZH[key] : TextFields[key];
        }

        const string BONUS_KEY = "bonus_key";
        const string BONUS_CLAIM_DATE = "bonus_claim_date";

        public static readonly Vector2 ITEM_BOUND = new Vector2(450, 300);
        public static readonly Vector2 ITEM_BOUND_PORTRAIT = new Vector2(460, 454);

        public const string AUDIO_COME_TOMORROW = "AUDIO_COME_TOMORROW";
        public const string AUDIO_CHEERS_GIFT = "AUDIO_CHEERS_GIFT";
        public const string AUDIO_CHEERS_BOX = "AUDIO_CHEERS_BOX";
        /// <summary>
        /// Each sound key maps to candidate clip names. GetSoundName prefixes the language folder
        /// to the entry that GetRandom returns, e.g. "English/Libby_004" for AUDIO_CHEERS_GIFT.
        /// </summary>
        public static readonly Dictionary<string, List<string>> AUDIO_NAMES = new Dictionary<string, List<string>>()
        {
            {AUDIO_COME_TOMORROW, new List<string>{"Libby_001"} },
            {AUDIO_CHEERS_GIFT, new List<string>{"Libby_004", "Libby_005"} },
            {AUDIO_CHEERS_BOX, new List<string>{"Libby_010", "Libby_011", "Libby_012"} },
        };

        public static string GetSoundName(string key)
        {
            return (IsChinese ? "Chinese/" : "English/") + AUDIO_NAMES[key].GetRandom();
        }
    }

}
