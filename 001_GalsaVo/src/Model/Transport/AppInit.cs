/*
 * Envelope for an init reply, holding a Result payload and a success flag. Messages is typed
 * object, so it accepts any JSON value.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class AppInit
    {
        [JsonProperty("Result")]
        public Result Result { get; set; }

        [JsonProperty("Success")]
        public bool Success { get; set; }

        [JsonProperty("Messages")]
        public object Messages { get; set; }
    }
}
