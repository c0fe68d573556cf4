/*
 * Rounds a value to a multiple of stepAmount by scaling by 1/stepAmount, applying Round, Ceiling
 * or Floor, and scaling back. For example, 12.37 with step 0.05 and Down gives 247.4, which floors
 * to 247, for a result of 12.35.
 */
using System;

namespace GalsaVo.Util
{
	public static class Round
	{
		public enum Type
		{
			Nearest,
			Up,
			Down
		}

		public static decimal Amount(decimal value, decimal stepAmount, Type type = Type.Nearest)
		{
			decimal multiplier = 1.0m / stepAmount;
			var va = value * multiplier;

			switch (type)
			{
				case Type.Nearest:
					// Math.Round on a decimal rounds midpoints to even, so 2.5 becomes 2.
					va = Math.Round(va);
					break;
				case Type.Up:
					va = Math.Ceiling(va);
					break;
				case Type.Down:
					va = Math.Floor(va);
					break;
				default:
					throw new ArgumentException($"Unknown type: {type}", nameof(type));
			}

			return va / multiplier;
		}
	}
}
