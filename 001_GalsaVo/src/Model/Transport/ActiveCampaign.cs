/*
 * Wraps the campaign settings found under the JSON key Activecampaign, read into the Activeampaign
 * property.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class ActiveCampaign
    {
        [JsonProperty("Activecampaign")]
        public ActiveCampaignProperties Activeampaign { get; set; }
    }
}
