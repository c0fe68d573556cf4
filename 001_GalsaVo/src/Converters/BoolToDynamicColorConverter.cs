/*
 * Picks TrueColor or FalseColor, both set from outside, by a bool value. Anything else, null
 * included, returns Binding.DoNothing so the target keeps its value. ConvertBack likewise never
 * pushes a value to the source.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GalsaVo.Converters
{
    public class BoolToDynamicColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value is bool)
            {
                bool b = (bool)value;
                return b ? TrueColor : FalseColor;
            }
            return Binding.DoNothing;
        }

        public Color TrueColor { get; set; }
        public Color FalseColor { get; set; }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
