/*
 * Localizes an order status by using it, with spaces removed, as the resource key.
 */
using System;

namespace GalsaVo.Util
{
    public class OrderStatusLanguage
    {
        public static string Change(string status)
           => LocalizationResourceManager.Instance[status.Replace(" ", string.Empty)];
    }
}
