/*
 * Pairs a barcode with a unit count. Without attributes, Newtonsoft uses the property names as
 * keys.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class CartItem
    {
        public string Barcode { get; set; }

        public int Units { get; set; }
    }
}
