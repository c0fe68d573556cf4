/*
 * Rounds amounts to two decimals with midpoints away from zero. Fix returns the rounded value as a
 * double and FixNoCents as whole hundredths, so 2.345 gives 2.35 and 235.
 */
using System;
using GalsaVo.Model;

namespace GalsaVo.Util
{
    public static class Money
    {
        private static MidpointRounding roundingOption = MidpointRounding.AwayFromZero;

        public static double Fix(double value) =>
            (double)(Math.Round((decimal)value, 2, roundingOption) * 100 / 100);

        public static double Fix(decimal value) =>
            (double)(Math.Round(value, 2, roundingOption) * 100 / 100);

        public static int FixNoCents(double value) =>
            (int)(Math.Round((decimal)value, 2, roundingOption) * 100);

        public static int FixNoCents(decimal value) =>
            (int)(Math.Round(value, 2, roundingOption) * 100);
    }
}
