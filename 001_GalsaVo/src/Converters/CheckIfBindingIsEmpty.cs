/*
 * Yields true when the bound value is a non-empty string, and false for null, empty strings and
 * any non-string value. Converting back is not supported and throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GalsaVo.Converters
{
    public class CheckIfBindingIsEmpty : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                return !string.IsNullOrEmpty((string)value);
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
