/*
 * Maps a Result string and a Success flag; Messages is typed object, so any JSON shape there
 * deserializes.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class DigitalCardCodeResponse
    {
        [JsonProperty("Result")]
        public string Result { get; set; }

        [JsonProperty("Success")]
        public bool Success { get; set; }

        [JsonProperty("Messages")]
        public object Messages { get; set; }
    }
}
