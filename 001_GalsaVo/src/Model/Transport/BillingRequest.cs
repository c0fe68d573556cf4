/*
 * Carries one billing profile for a user, with fields bound mostly to snake_case JSON keys such as
 * Business_Name and Exterior_Number. The Required attributes from
 * System.ComponentModel.DataAnnotations have no effect on Newtonsoft serialization. They act only
 * when a validator, such as Validator.TryValidateObject, checks the object.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace GalsaVo.Model.Transport
{
    public class BillingRequest
    {
        /// <summary>
        /// IdBilling, UserId and DefaultAddress are value types without Required, so they always
        /// hold a value, zero or false when unset.
        /// </summary>
        [JsonProperty("Billing_Id")]
        public int IdBilling { get; set; }

        [JsonProperty("User_Id")]
        public int UserId { get; set; }

        [JsonProperty("Name")]
        [Required]
        public string Name { get; set; }

        [JsonProperty("Business_Name")]
        [Required]
        public string BusinessName { get; set; }

        [JsonProperty("Rfc")]
        [Required]
        public string Rfc { get; set; }

        [JsonProperty("Street")]
        [Required]
        public string Street { get; set; }

        [JsonProperty("Exterior_Number")]
        [Required]
        public string ExteriorNumber { get; set; }

        /// <summary>
        /// InteriorNumber, BetweenStreet1 and BetweenStreet2 are the only optional strings; the
        /// other eleven string fields are required.
        /// </summary>
        [JsonProperty("Interior_Number")]
        public string InteriorNumber { get; set; }

        [JsonProperty("Suburb")]
        [Required]
        public string Suburb { get; set; }

        [JsonProperty("Between_Street1")]
        public string BetweenStreet1 { get; set; }

        [JsonProperty("Between_Street2")]
        public string BetweenStreet2 { get; set; }

        [JsonProperty("ZipCode")]
        [Required]
        public string ZipCode { get; set; }

        [JsonProperty("City")]
        [Required]
        public string City { get; set; }

        [JsonProperty("State")]
        [Required]
        public string State { get; set; }

        [JsonProperty("Email")]
        [Required]
        public string Email { get; set; }

        [JsonProperty("Default_Address")]
        public bool DefaultAddress { get; set; }

        [JsonProperty("RfcType")]
        [Required]
        public string RfcType { get; set; }

    }
}
