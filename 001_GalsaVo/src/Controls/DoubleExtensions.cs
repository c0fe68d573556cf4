/*
 * Clamps a double into [min, max]; e.g. 5.0.Clamp(0, 3) returns 3.
 */
namespace GalsaVo.Controls
{
    public static class DoubleExtensions
    {
        public static double Clamp(this double self, double min, double max) => System.Math.Min(max, System.Math.Max(self, min));
    }
}
