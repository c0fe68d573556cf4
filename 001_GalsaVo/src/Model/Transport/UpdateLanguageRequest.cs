/*
 * Request body that sets a user's language string by user id.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class UpdateLanguageRequest
    {
        [JsonProperty("User_Id")]
        public int UserId { get; set; }
        [JsonProperty("Language")]
        public string Language { get; set; }
    }
}
