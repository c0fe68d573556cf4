/*
 * Carries a client id with a device token, with no JSON names set.
 */
namespace GalsaVo.Model.Transport
{
    public class DeviceTokenRequest
    {
        public string ClientId { get; set; }

        public string Token { get; set; }
    }
}
