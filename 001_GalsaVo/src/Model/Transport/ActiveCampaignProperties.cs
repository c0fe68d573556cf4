/*
 * Pairs a campaign Product with an IsActive flag, each read from the JSON key of the same name.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class ActiveCampaignProperties
    {
        [JsonProperty("Product")]
        public Product Product { get; set; }

        [JsonProperty("IsActive")]
        public bool IsActive { get; set; }
    }
}
