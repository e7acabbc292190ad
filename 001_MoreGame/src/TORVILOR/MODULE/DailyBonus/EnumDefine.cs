/*
 * Claim states for daily-bonus items and the sources a claim comes from.
 */
namespace TORVILOR.MODULE.DailyBonus
{
    public enum ItemState
    {
        Got,
        PreGot,
        Normal
    }
    public enum ClaimFrom
    {
        Day,
        DayMore,
        Box,
        BoxMore
    }
}
