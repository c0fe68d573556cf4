using System;
using System.Globalization;
using Xamarin.Forms;

namespace GalsaVo.Converters
{
    public class StringToImageSourceConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string values give null, so no image is shown.
            var path = value as string;

            if (path != null)
            {
                return ImageSource.FromFile(path);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
