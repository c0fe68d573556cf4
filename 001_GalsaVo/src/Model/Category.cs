/*
 * Holds a category read from JSON: a numeric id, a description and two image link strings, each
 * under the same-named key.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model
{
    public class Category
    {
        [JsonProperty("Id")]
        public long Id { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("ImageLink1")]
        public string ImageLink1 { get; set; }

        [JsonProperty("ImageLink2")]
        public string ImageLink2 { get; set; }
    }


}
