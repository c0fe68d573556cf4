/*
 * Maps a payment reply in which the JSON key PaymentUrl fills Url, alongside RequestId.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class PaymentUrlResponse
    {
        [JsonProperty("PaymentUrl")]
        public string Url { get; set; }
        [JsonProperty("RequestId")]
        public string RequestId { get; set; }
    }
}
