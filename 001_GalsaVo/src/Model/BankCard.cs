/*
 * Maps a client's saved bank card and its billing address from JSON. The class also serves as its
 * own equality comparer, treating two cards as the same when their IdCard values match.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GalsaVo.Model
{
    public class BankCard : IEqualityComparer<BankCard>
    {
        [JsonProperty("IdCard")]
        public int IdCard { get; set; }

        /// <summary>
        /// Written under the key idClient with a lowercase first letter, unlike the other keys
        /// here.
        /// </summary>
        [JsonProperty("idClient")]
        public int IdClient { get; set; }

        [JsonProperty("CardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("NameCard")]
        public string NameCard { get; set; }

        [JsonProperty("Phone")]
        public string Phone { get; set; }

        [JsonProperty("ExpirationMonth")]
        public string ExpirationMonth { get; set; }

        [JsonProperty("ExpirationYear")]
        public string ExpirationYear { get; set; }

        [JsonProperty("Street")]
        public string Street { get; set; }

        /// <summary>
        /// Reads and writes the JSON key Number, not ExternalNumber.
        /// </summary>
        [JsonProperty("Number")]
        public string ExternalNumber { get; set; }

        [JsonProperty("Interior")]
        public string Interior { get; set; }

        [JsonProperty("Suburb")]
        public string Suburb { get; set; }

        [JsonProperty("ZipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("City")]
        public string City { get; set; }

        [JsonProperty("State")]
        public string State { get; set; }

        /// <summary>
        /// Ignores every field except IdCard, and GetHashCode returns IdCard itself so equal cards
        /// hash alike. Passing null for either card throws NullReferenceException at the member
        /// access.
        /// </summary>
        public bool Equals(BankCard x, BankCard y)
        {
            return x.IdCard == y.IdCard;
        }

        public int GetHashCode(BankCard obj)
        {
            return obj.IdCard;
        }
    }
}
