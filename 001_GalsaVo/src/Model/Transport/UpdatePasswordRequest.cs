/*
 * Request body with a new password typed twice; UserId is a long here but an int in the other user
 * requests.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class UpdatePasswordRequest
    {
        [JsonProperty("User_Id")]
        public long UserId { get; set; }
        [JsonProperty("NewPassword")]
        public string NewPassword { get; set; }
        [JsonProperty("ConfirmPassword")]
        public string ConfirmPassword { get; set; }
    }
}
