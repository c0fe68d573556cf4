/*
 * Reply envelope whose Result key fills UserProfile; Messages is a single string here.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class UserProfileResult
    {
        [JsonProperty("Result")]
        public UserProfile UserProfile { get; set; }
        [JsonProperty("Success")]
        public bool Success { get; set; }
        [JsonProperty("Messages")]
        public string Messages { get; set; }
    }
}
