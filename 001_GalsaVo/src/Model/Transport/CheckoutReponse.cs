/*
 * Holds a checkout reply read from camelCase JSON keys such as nuAut and nbResponse, all kept as
 * strings apart from the success flag. IsApproved derives approval from NbResponse alone,
 * independent of Success.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class CheckoutReponse
    {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("nuAut")]
        public string NuAut { get; set; }

        [JsonProperty("operacion")]
        public string Operacion { get; set; }

        /// <summary>
        /// fecha is kept as a string and not parsed into a date.
        /// </summary>
        [JsonProperty("fecha")]
        public string Fecha { get; set; }

        [JsonProperty("marca")]
        public string Marca { get; set; }

        [JsonProperty("tpTdc")]
        public string TpTdc { get; set; }

        [JsonProperty("nbResponse")]
        public string NbResponse { get; set; }

        [JsonProperty("sucursal")]
        public string Sucursal { get; set; }

        [JsonProperty("empresa")]
        public string Empresa { get; set; }

        [JsonProperty("referencia")]
        public string Referencia { get; set; }

        [JsonProperty("referenciaPayment")]
        public string ReferenciaPayment { get; set; }

        [JsonProperty("nbMoneda")]
        public string NbMoneda { get; set; }

        [JsonProperty("cdEmpresa")]
        public string CdEmpresa { get; set; }

        [JsonProperty("urlTokenId")]
        public string UrlTokenId { get; set; }

        [JsonProperty("idLiga")]
        public string IdLiga { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// NbResponse must equal "Aprobado" as a whole, ignoring case under the current culture.
        /// "APROBADO" gives true, while "Aprobado " with a trailing space, "Rechazado" or null
        /// gives false. Because of JsonIgnore, the flag is neither written nor read.
        /// </summary>
        [JsonIgnore]
        public bool IsApproved => NbResponse?.Equals("Aprobado", System.StringComparison.CurrentCultureIgnoreCase) ?? false;
    }
}
