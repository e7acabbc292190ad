/*
 * Checks the daily-bonus rules for a fresh player: day 0 starts PreGot and claimable, and after
 * SetItemGot it turns Got, GotDayInx becomes 0, and nothing more can be claimed that day.
 */
using TORVILOR.MODULE.DailyBonus;
using Xunit;

namespace Game.Tests
{
    public class DailyBonusRulesTests : TestEnv
    {
        [Fact]
        public void FreshPlayerClaimsDayZeroOncePerDay()
        {
            Assert.True(C.IsShouldClaimed());
            Assert.Equal(ItemState.PreGot, C.GetItemState(0));
            Assert.Equal(ItemState.Normal, C.GetItemState(1));

            C.SetItemGot();

            Assert.False(C.IsShouldClaimed());
            Assert.Equal(0, C.GotDayInx);
            Assert.Equal(ItemState.Got, C.GetItemState(0));
            // The next day is not claimable on the day of a claim.
            Assert.Equal(ItemState.Normal, C.GetItemState(1));
        }
    }
}
