using System;

namespace GalsaVo.Util.Extensions
{
    public static class StringExtension
    {

        /// <summary>
        ///   Uppercases the first letter in the specified value.
        /// </summary>
        /// <param name="input">The value.</param>
        /// <returns>The value with its first letter capitalized.</returns>
        /// <exception cref="System.ArgumentNullException">
        ///   <paramref name="input" /> cannot be <c>null</c>.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        ///   <paramref name="input" /> cannot be empty.
        /// </exception>
        public static string Capitalize(this string input)
        {
            switch (input)
            {
                case null:
                    throw new ArgumentNullException(nameof(input));
                case "":
                    throw new ArgumentException($"{nameof(input)} cannot be empty", nameof(input));
                default:
                    // Only the first character is uppercased, using the current culture, and the
                    // rest is kept as is, so "hELLO" becomes "HELLO".
                    return input[0].ToString().ToUpper() + input.Substring(1);
            }
        }
    }
}
