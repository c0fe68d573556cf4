/*
 * Works like the discount text but with the ProductPriceOriginal template, so a price of 12.5 is
 * inserted as 12.50. Values that are not decimals throw on the cast.
 */
using System;
using System.Globalization;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.Converters
{
    public class PriceOriginalTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var price = (decimal)value;
            return string.Format(LocalizationResourceManager.Instance["ProductPriceOriginal"], string.Format("{0:0.00}", price));
           
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
