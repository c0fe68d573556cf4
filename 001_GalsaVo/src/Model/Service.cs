/*
 * Maps a JSON service entry: id, description, two image links, a sort order number, a language
 * string and a deep link string, each under the same-named JSON key.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model
{
    public class Service
    {
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("ImageLink1")]
        public string ImageLink1 { get; set; }

        [JsonProperty("ImageLink2")]
        public string ImageLink2 { get; set; }

        [JsonProperty("Order")]
        public int Order { get; set; }

        [JsonProperty("Language")]
        public string Language { get; set; }

        [JsonProperty("DeepLink")]
        public string DeepLink { get; set; }
    }
}
