/*
 * Holds the startup settings returned for the app. These are flags for onboarding, forced update,
 * cache clearing and a deleted or blocked user, plus service hours, campaign data, ads and
 * actions.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GalsaVo.Model.Transport
{
    public class AppConfigurationInit
    {
        [JsonProperty("ShowOnBoarding")]
        public bool ShowOnBoarding { get; set; }

        [JsonProperty("IsUpdateRequired")]
        public bool IsUpdateRequired { get; set; }

        [JsonProperty("IsClearCacheNeeded")]
        public bool IsClearCacheNeeded { get; set; }

        [JsonProperty("UserIsDeletedOrBlocked")]
        public bool UserIsDeletedOrBlocked { get; set; }

        [JsonProperty("ServiceHours")]
        public ServiceHours ServiceHours { get; set; }

        [JsonProperty("Activecampaign")]
        public ActiveCampaignProperties Activecampaign { get; set; }

        /// <summary>
        /// Starts as an empty list, so a reply without this key leaves a list that can be
        /// enumerated without a null check. An explicit JSON null still replaces it with null.
        /// </summary>
        [JsonProperty("Ads")]
        public List<InitAd> Ads { get; set; } = new List<InitAd>();

        /// <summary>
        /// Action here is the class in this namespace, not the System.Action delegate. The list
        /// starts empty in the same way as Ads.
        /// </summary>
        [JsonProperty("Actions")]
        public List<Action> Actions { get; set; } = new List<Action>();
    }
}
