/*
 * Holds a service balance reply: a response flag, messages, a reference, a folio, ticket text, an
 * authorization string, and a nested Saldo with the balance figures. Saldo is declared beside it
 * and bound the same way, key for key.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class BalanceServiceResponse
    {
        /// <summary>
        /// CodigoRespuesta is a bool, so the JSON value must convert to true or false.
        /// </summary>
        [JsonProperty("CodigoRespuesta")]
        public bool CodigoRespuesta { get; set; }

        [JsonProperty("MsgRespuesta")]
        public string MsgRespuesta { get; set; }

        [JsonProperty("Ref1")]
        public string Ref1 { get; set; }

        [JsonProperty("Folio")]
        public long Folio { get; set; }

        /// <summary>
        /// MsgResponse and MsgRespuesta come from two distinct keys and are stored separately.
        /// </summary>
        [JsonProperty("MsgResponse")]
        public string MsgResponse { get; set; }

        [JsonProperty("MsgTicket")]
        public string MsgTicket { get; set; }

        [JsonProperty("Authorization")]
        public string Authorization { get; set; }

        [JsonProperty("Saldo")]
        public Saldo Saldo { get; set; }
    }

    public class Saldo
    {
        [JsonProperty("Emisor")]
        public string Emisor { get; set; }

        /// <summary>
        /// SaldoFactura is decimal and keeps exact decimal digits. SaldoActual, SaldoTotal and
        /// Comision are float, holding about seven significant digits, and Cargo is a whole-number
        /// long.
        /// </summary>
        [JsonProperty("SaldoFactura")]
        public decimal SaldoFactura { get; set; }

        [JsonProperty("SaldoActual")]
        public float SaldoActual { get; set; }

        [JsonProperty("SaldoTotal")]
        public float SaldoTotal { get; set; }

        [JsonProperty("Comision")]
        public float Comision { get; set; }

        [JsonProperty("Cargo")]
        public long Cargo { get; set; }

        [JsonProperty("Contrato")]
        public string Contrato { get; set; }

        [JsonProperty("Cliente")]
        public string Cliente { get; set; }
    }
}
