/*
 * Reply envelope with a Result array of strings, a Success flag, and a Messages field that accepts
 * any JSON shape as object.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class PredectiveListResponse
    { 
        [JsonProperty("Result")]
        public string[] Result { get; set; }
        [JsonProperty("Success")]
        public bool Success { get; set; }
        [JsonProperty("Messages")]
        public object Messages { get; set; }
    }
}
