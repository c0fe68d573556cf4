/*
 * Request body with an email, the new password typed twice and a code; nothing here checks that
 * NewPassword equals ConfirmPassword.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class ResetPasswordRequest
    {
        [JsonProperty("Email")]
        public string Email { get; set; }
        [JsonProperty("NewPassword")]
        public string NewPassword { get; set; }
        [JsonProperty("ConfirmPassword")]
        public string ConfirmPassword { get; set; }
        [JsonProperty("Code")]
        public string Code { get; set; }
    }
}
