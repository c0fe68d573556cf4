/*
 * Holds one state record read from JSON, where the key Id lands in IdState and the other keys
 * match their property names.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model
{
    public class State
    {

        [JsonProperty("Id")]
        public int IdState { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("ShortDescription")]
        public string ShortDescription { get; set; }
    }
}
