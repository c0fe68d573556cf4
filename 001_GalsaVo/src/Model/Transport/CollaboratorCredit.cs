/*
 * Holds a credit reply whose Result is a decimal amount, alongside a success flag and a message.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class CollaboratorCredit
    {
        [JsonProperty("Result")]
        public decimal Result { get; set; }

        [JsonProperty("Success")]
        public bool Success { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }
    }
}
