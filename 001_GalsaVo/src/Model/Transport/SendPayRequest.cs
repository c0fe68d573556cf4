/*
 * Models a payment request: customer and issuer ids, an amount, a commission, a tax, a reference,
 * an operator, a charge URL, a nested Confirmation and a service id. SendPayRequestPaid adds
 * RequestId to the same fields.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class SendPayRequest
    {
        [JsonProperty("CustomerId")]
        public int CustomerId { get; set; }
        [JsonProperty("Emisor")]
        public int Emisor { get; set; }
        /// <summary>
        /// Amount is a decimal, while Commission and Tax below are floats with their own binary
        /// rounding.
        /// </summary>
        [JsonProperty("Amount")]
        public decimal Amount { get; set; }
        [JsonProperty("Commission")]
        public float Commission { get; set; }
        [JsonProperty("Tax")]
        public float Tax { get; set; }
        [JsonProperty("Ref1")]
        public string Ref1 { get; set; }
        [JsonProperty("Operator")]
        public string Operator { get; set; }
        [JsonProperty("UrlCobro")]
        public string UrlCobro { get; set; }
        [JsonProperty("Confirmation")]
        public Confirmation Confirmation { get; set; }
        [JsonProperty("ServicePayId")]
        public int ServicePayId { get; set; }
    }

    public class SendPayRequestPaid: SendPayRequest
    {
        [JsonProperty("RequestId")]
        public string RequestId { get; set; }
    }

    /// <summary>
    /// Serialized as a nested object under the Confirmation key, with keys nbResponse and
    /// Referencia.
    /// </summary>
    public class Confirmation
    {
        [JsonProperty("nbResponse")]
        public string NbResponse { get; set; }
        [JsonProperty("Referencia")]
        public string Referencia { get; set; }
    }
}
