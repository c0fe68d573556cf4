/*
 * Holds one named configuration entry with a numeric Configuration id, a description and a Hide
 * flag. Value is kept as a string, so callers convert it to the type they need.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class ConfigurationValue
    {
        [JsonProperty("Configuration")]
        public long Configuration { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("Value")]
        public string Value { get; set; }

        [JsonProperty("Hide")]
        public bool Hide { get; set; }
    }
}
