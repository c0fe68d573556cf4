/*
 * Holds one category entry read from JSON: an id, a description and two image links, each under
 * the key of the same name.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class InitCategory
    {
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("ImageLink1")]
        public string ImageLink1 { get; set; }

        [JsonProperty("ImageLink2")]
        public string ImageLink2 { get; set; }
    }
}
