/*
 * Turns a hex color string into a Color via Color.FromHex, with black for null or empty input. A
 * non-string value makes the cast throw, and converting back always yields null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GalsaVo.Converters
{
    public class ColorConverterFromString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var hex = (string) value;

            if (!string.IsNullOrEmpty(hex))
            {
                return Color.FromHex(hex);
            }

            return Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

    }
}
