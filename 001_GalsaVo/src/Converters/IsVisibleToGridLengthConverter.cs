/*
 * Turns a visibility flag into a fixed grid size, inverted: true collapses the row or column to 0
 * and false gives 50 units. Null yields null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GalsaVo.Converters
{
    public class IsVisibleToGridLengthConverter : IValueConverter
    {
        //IValueConverter
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo language)
        {
            try
            {
                if (value == null)
                {
                    return null;
                }

                // A non-bool value makes the cast throw, which the catch turns into a null result.
                return ((bool)value)
                    ? new GridLength(0, GridUnitType.Absolute)
                    : new GridLength(50, GridUnitType.Absolute);
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo language)
        {
            return null;
        }
    }

}
