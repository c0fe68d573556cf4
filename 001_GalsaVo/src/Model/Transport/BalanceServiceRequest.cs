/*
 * Carries the values of a service balance request: an issuer number, a reference and a customer
 * id. Amount, Commission and Tax are sent as whole-number longs, and all fields go under JSON keys
 * matching the property names.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class BalanceServiceRequest
    {
        [JsonProperty("Emisor")]
        public long Emisor { get; set; }

        [JsonProperty("Amount")]
        public long Amount { get; set; }

        [JsonProperty("Commission")]
        public long Commission { get; set; }

        [JsonProperty("Tax")]
        public long Tax { get; set; }

        [JsonProperty("Ref1")]
        public string Ref1 { get; set; }

        [JsonProperty("CustomerId")]
        public int CustomerId { get; set; }
    }
}
