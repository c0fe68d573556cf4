/*
 * Yields true for any non-null value and false for null, so visibility can follow whether
 * something is set. Converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GalsaVo.Converters
{
    public class NullToVisibilityConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
