/*
 * Carries a virtual card enrollment: personal details sent under card-prefixed keys, the client
 * id, and Store, Pos, Employee and AuthCode values preset by initializers. Gender, Country, Media,
 * Permission and Privacy are plain integers whose encoding is set by the caller.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class CardAffiliationVirtualRequest
    {
        [JsonProperty("cardName")]
        public string Name { get; set; }

        [JsonProperty("cardLastName")]
        public string LastName { get; set; }

        /// <summary>
        /// BirthDate is a string, so its format is whatever the caller writes; nothing here parses
        /// or checks it.
        /// </summary>
        [JsonProperty("cardBirthDate")]
        public string BirthDate { get; set; }

        [JsonProperty("cardGender")]
        public int Gender { get; set; }

        [JsonProperty("cardEmail")]
        public string Email { get; set; }

        [JsonProperty("cardPhone")]
        public string Phone { get; set; }

        [JsonProperty("cardCellPhone")]
        public string CellPhone { get; set; }

        [JsonProperty("cardZipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("cardCountry")]
        public int Country { get; set; }
        [JsonProperty("cardMedia")]
        public int Media { get; set; }
        [JsonProperty("cardPermission")]
        public int Permission { get; set; }
        [JsonProperty("cardPrivacy")]
        public int Privacy { get; set; }

        [JsonProperty("idClient")]
        public long IdClient { get; set; }

        /// <summary>
        /// Store, Pos and Employee start with preset string values, which callers may overwrite.
        /// </summary>
        [JsonProperty("store")]
        public string Store { get; set; } = "9995";

        [JsonProperty("pos")]
        public string Pos { get; set; } = "9995";

        [JsonProperty("employee")]
        public string Employee { get; set; } = "999";

        /// <summary>
        /// The private setter stops other code from changing AuthCode. Newtonsoft can still set it
        /// when deserializing, because the JsonProperty attribute opts the private setter in.
        /// </summary>
        [JsonProperty("authCode")]
        public string AuthCode { get; private set; } = "1234";
    }
}
