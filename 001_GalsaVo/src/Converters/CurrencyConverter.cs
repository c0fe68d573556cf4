/*
 * Formats a number as currency text and parses typed currency text back into a decimal, reading
 * its digits as cents.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace GalsaVo.Converters
{
    public class CurrencyConverter: IValueConverter
    {
        bool convertBackReady;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            convertBackReady = false;

            var val = value?.ToString();

            if (val == null)
            {
                val = "0";
            }

            // Both parsing and the "C" format use the current culture; the culture argument is not
            // used.
            return decimal.Parse(val).ToString("C");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (convertBackReady)
            {
                convertBackReady = false;

                return value;
            }

            // All non-digits are dropped, so "$12.34" becomes 1234 and yields 12.34. Empty input,
            // zero, or digits beyond the long range yield 0.
            var numericValue = Regex.Replace(value.ToString(), @"\D", "");

            if (numericValue.Length <= 0)
            {
                return 0m;
            }

            if (!long.TryParse(numericValue, out var convertedValue))
            {
                return 0m;
            }

            if (convertedValue <= 0)
            {
                return 0m;
            }

            // After a positive result, the next ConvertBack returns its input unchanged unless
            // Convert runs first and clears the flag.
            convertBackReady = true;
            return (decimal)(convertedValue / 100.00);
        }
    }
}
