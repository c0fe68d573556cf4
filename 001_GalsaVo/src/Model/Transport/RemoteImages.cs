/*
 * Describes one remote image entry: its id, route, description, integer sort order, type and
 * language. Note the mapping on ClickAction.
 */
using System;
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class RemoteImages
    {
        [JsonProperty("Id")]
        public Int64 Id { get; set; }
        [JsonProperty("ImageRoute")]
        public string ImageRoute { get; set; }
        [JsonProperty("Description")]
        public String Description { get; set; }
        [JsonProperty("Ordering")]
        public int Ordering { get; set; }
        [JsonProperty("Type")]
        public string Type { get; set; }
        [JsonProperty("Language")]
        public string Language { get; set; }
        /// <summary>
        /// The JSON key ImageUrl fills ClickAction, not ImageRoute.
        /// </summary>
        [JsonProperty("ImageUrl")]
        public string ClickAction { get; set; }
    }
}
