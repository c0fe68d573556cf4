/*
 * Holds one action entry read from JSON, with an id, a description, an order and two image links.
 * Inside GalsaVo.Model.Transport the name Action resolves to this class rather than the
 * System.Action delegate, so code in this namespace that needs the delegate has to write
 * System.Action.
 */
using Newtonsoft.Json;
using System;

namespace GalsaVo.Model.Transport
{
    public class Action
    {
        [JsonProperty("Id")]
        public long Id { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("ImageLink1")]
        public string ImageLink1 { get; set; }

        [JsonProperty("ImageLink2")]
        public string ImageLink2 { get; set; }

        [JsonProperty("Order")]
        public long Order { get; set; }
    }
}
