/*
 * Models a bank card registration for Newtonsoft.Json: the card number, the name on the card, a
 * phone number, the expiry month and year as strings, and a billing address. Every field except
 * the IDs and InteriorNumber is marked Required, which only a DataAnnotations validator checks.
 * The expiry parts are strings, so nothing here checks their range or format.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class RegisterBankCard
    {
        [JsonProperty("IdCard")]
        public int IdCard { get; set; }
        [JsonProperty("User_Id")]
        public int UserId { get; set; }
        /// <summary>
        /// Required comes from DataAnnotations, and Newtonsoft.Json ignores it while deserializing.
        /// </summary>
        [JsonProperty("Card_Number")]
        [Required]
        public string CardNumber { get; set; }
        [JsonProperty("Name_Card")]
        [Required]
        public string NameCard { get; set; }
        [JsonProperty("Phone_Number")]
        [Required]
        public string PhoneNumber { get; set; }
        [JsonProperty("Expiration_Month")]
        [Required]
        public string ExpirationMonth { get; set; }
        [JsonProperty("Expiration_Year")]
        [Required]
        public string ExpirationYear { get; set; }

        [JsonProperty("Street")]
        [Required]
        public string Street { get; set; }
        [JsonProperty("Exterior_Number")]
        [Required]
        public string ExteriorNumber { get; set; }
        [JsonProperty("Interior_Number")]
        public string InteriorNumber { get; set; }
        [JsonProperty("Suburb")]
        [Required]
        public string Suburb { get; set; }
        /// <summary>
        /// The key here is Zip_Code with an underscore, while RegisterAddress uses ZipCode, so the
        /// two types cannot share JSON for this field.
        /// </summary>
        [JsonProperty("Zip_Code")]
        [Required]
        public string ZipCode { get; set; }
        [JsonProperty("City")]
        [Required]
        public string City { get; set; }
        [JsonProperty("State")]
        [Required]
        public string State { get; set; }
    }
}
