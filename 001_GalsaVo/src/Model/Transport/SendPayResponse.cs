/*
 * Maps a payment reply: a response code and messages, three references, the amount and commission
 * as whole numbers, trace, folio and authorization numbers, ticket and response messages, and
 * three info strings.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class SendPayResponse
    {
        [JsonProperty("Id")]
        public long Id { get; set; }
        [JsonProperty("CodigoRespuesta")]
        public long CodigoRespuesta { get; set; }
        [JsonProperty("MsgRespuesta")]
        public string MsgRespuesta { get; set; }
        [JsonProperty("Referencia1")]
        public string Referencia1 { get; set; }
        [JsonProperty("Referencia2")]
        public string Referencia2 { get; set; }
        [JsonProperty("Referencia3")]
        public string Referencia3 { get; set; }
        /// <summary>
        /// Importe and Comision are longs here, unlike the decimal and float used for the amount
        /// and commission in SendPayRequest.
        /// </summary>
        [JsonProperty("Importe")]
        public long Importe { get; set; }
        [JsonProperty("Comision")]
        public long Comision { get; set; }
        [JsonProperty("Trace")]
        public long Trace { get; set; }
        [JsonProperty("Folio")]
        public long Folio { get; set; }
        [JsonProperty("Authorization")]
        public long Authorization { get; set; }
        [JsonProperty("MsgTicket")]
        public string MsgTicket { get; set; }
        [JsonProperty("MsgResponse")]
        public string MsgResponse { get; set; }
        /// <summary>
        /// The info keys are lowercase, info1 to info3, while the other keys here are capitalized.
        /// </summary>
        [JsonProperty("info1")]
        public string Info1 { get; set; }
        [JsonProperty("info2")]
        public string Info2 { get; set; }
        [JsonProperty("info3")]
        public string Info3 { get; set; }
    }
}
