/*
 * Four converters test whether the bound value's text equals one of the Search section names:
 * history, categories, results or suggestions. Each compares the value's ToString result using
 * ordinal, case-sensitive string equality. Converting back always yields false.
 */
using System;
using System.Globalization;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.Converters
{
    //Busqueda Principal 

    public class IsHistorySectionConverter : IValueConverter
    {
        /// <summary>
        /// True only when the value's text equals Search.Historial exactly; a difference in letter
        /// case gives false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
           => value?.ToString() == Search.Historial;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => false;
    }

    public class IsCategorySectionConverter : IValueConverter
    {
        /// <summary>
        /// Same test, against the categories section name.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
           => value?.ToString() == Search.Categorias;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => false;
    }

    public class IsResultSectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
           => value?.ToString() == Search.Resultados;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => false;
    }

    public class IsSuggerenceSectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
           => value?.ToString() == Search.Sugerencias;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => false;
    }

}
