/*
 * Request body that verifies a one-time code by email, under the lowercase keys email and otpcode.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class VerifyOTPRequest
    {
        [JsonProperty("email")]
        public string Email { get; set; }
        
        [JsonProperty("otpcode")]
        public string OTPCode { get; set; }
    }
}
