/*
 * Colors an order status by exact, case-sensitive match on Spanish and English labels: cancelled
 * is red, pending or on the way is orange, and delivered is green. Null and any other text give
 * black. A non-string value makes the cast throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GalsaVo.Converters
{
    public class OrderStatusColorConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            var status = (string)value;

            switch (status)
            {
                case "Cancelada":
                case "Canceled":
                    return Color.Red;
                case "Pendiente":
                case "Hold":
                case "En Camino":
                case "On the way":
                    return Color.Orange;
                case "Entregado":
                case "Delivered":
                    return Color.Green;
                default:
                    return Color.Black;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
