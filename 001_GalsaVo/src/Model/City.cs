/*
 * Maps a JSON city record; the JSON key Id fills IdCity, and IdState holds its state's id.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model
{
    public class City
    {
        [JsonProperty("Id")]
        public int IdCity { get; set; }

        [JsonProperty("IdState")]
        public long IdState { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }
    }
}
