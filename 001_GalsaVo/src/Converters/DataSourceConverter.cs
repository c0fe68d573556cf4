/*
 * Yields true when the bound list is empty and false otherwise. A null value throws, as does one
 * that is not an IList. Converting back returns the value unchanged.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace GalsaVo.Converters
{
    public class DataSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var list = (IList)value;

            return list.Count == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
