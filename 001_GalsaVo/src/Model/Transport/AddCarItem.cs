/*
 * Carries one item to add for a client: a barcode, a description, a unit count and two
 * prescription image strings, under JSON keys matching the property names.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class AddCarItem
    {
        [JsonProperty("IdClient")]
        public int IdClient { get; set; }

        [JsonProperty("Barcode")]
        public string Barcode { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("Units")]
        public int Units { get; set; }

        /// <summary>
        /// Both image fields are plain strings and stay null when not set.
        /// </summary>
        [JsonProperty("PrescriptionImage1")]
        public string PrescriptionImage1 { get; set; }

        [JsonProperty("PrescriptionImage2")]
        public string PrescriptionImage2 { get; set; }

    }
}
