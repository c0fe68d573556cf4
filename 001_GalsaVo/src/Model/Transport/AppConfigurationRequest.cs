/*
 * Sends the app's build number as an integer together with the user's email, under JSON keys
 * matching the property names.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class AppConfigurationRequest
    {
        [JsonProperty("BuildVersion")]
        public int BuildVersion { get; set; }

        [JsonProperty("UserEmail")]
        public string UserEmail { get; set; }
    }
}
