/*
 * Defines the init payload: ads, categories, grouped products, actions, service hours and campaign
 * data, each read from the same-named JSON key.
 */
using Newtonsoft.Json;
using System;

namespace GalsaVo.Model.Transport
{
    public class Result
    {
        [JsonProperty("Ads")]
        public InitAd[] Ads { get; set; }

        [JsonProperty("Categories")]
        public InitCategory[] Categories { get; set; }

        /// <summary>
        /// This is a jagged array, so the JSON must hold an array of product arrays.
        /// </summary>
        [JsonProperty("Products")]
        public Product[][] Products { get; set; }

        [JsonProperty("Actions")]
        public Action[] Actions { get; set; }

        [JsonProperty("ServiceHours")]
        public ServiceHours ServiceHours { get; set; }

        [JsonProperty("Activecampaign")]
        public ActiveCampaignProperties Activecampaign { get; set; }
    }

    /// <summary>
    /// There are no JsonProperty attributes, so Newtonsoft matches Begining and Ending to keys by
    /// property name, ignoring case by default. Both stay strings and are not parsed as times here.
    /// </summary>
    public class ServiceHours
    {
        public string Begining { get; set; }
        public string Ending { get; set; }
    }
}
