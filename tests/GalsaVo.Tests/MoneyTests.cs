/*
 * Pins the rounding helpers where banker's rounding would differ: 2.345 gives 2.35, and 1234.5
 * cents gives 1235.
 */
using GalsaVo.Util;
using Xunit;

namespace GalsaVo.Tests
{
    public class MoneyTests
    {
        [Fact]
        public void PricesRoundMidpointsAwayFromZeroToWholeCents()
        {
            Assert.Equal(2.35, Money.Fix(2.345m));
            Assert.Equal(1235, Money.FixNoCents(12.345m));
            Assert.Equal(7.0m, Round.Amount(7.3m, 0.5m, Round.Type.Down));
        }
    }
}
