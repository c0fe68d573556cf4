/*
 * Carries a card number plus the customer's phone, birthdate, email, first, middle and last names,
 * and client id, each under the JSON key of the same name.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class CardValidateRequest
    {
        [JsonProperty("Card")]
        public string Card { get; set; }

        [JsonProperty("Phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Birthdate is a plain string, so its format is set by the caller.
        /// </summary>
        [JsonProperty("Birthdate")]
        public string Birthdate { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [JsonProperty("MiddleName")]
        public string MiddleName { get; set; }

        [JsonProperty("LastName")]
        public string LastName { get; set; }

        [JsonProperty("IdClient")]
        public int IdClient { get; set; }
    }
}
