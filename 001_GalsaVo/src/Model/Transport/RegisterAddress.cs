/*
 * Models a user address for Newtonsoft.Json, with DataAnnotations Required marks on the street,
 * exterior number, suburb, zip code, city and state. It also builds a one-line display string and
 * reports whether coordinates are present.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class RegisterAddress
    {
        [JsonProperty("Id")]
        public int IdAddress { get; set; }
        [JsonProperty("User_Id")]
        public int UserId { get; set; }
        /// <summary>
        /// DataAnnotations Required is checked only where a validator such as
        /// Validator.TryValidateObject runs; Newtonsoft.Json does not enforce it.
        /// </summary>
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
        [JsonProperty("ZipCode")]
        [Required]
        public string ZipCode { get; set; }
        [JsonProperty("City")]
        [Required]
        public string City { get; set; }
        [JsonProperty("State")]
        [Required]
        public string State { get; set; }
        [JsonProperty("Reference")]
        public string Reference { get; set; }
        [JsonProperty("Alias")]
        public string Alias { get; set; }
        [JsonProperty("Latitude")]
        public double? Latitude { get; set; }
        [JsonProperty("Longitude")]
        public double? Longitude { get; set; }
        [JsonProperty("Default_Address")]
        public bool DefaultAddress { get; set; }

        /// <summary>
        /// Joins six parts with spaces: "Main", "12", "Centro", "City", "State", "01000" give "Main
        /// 12 Centro City State 01000". InteriorNumber, Reference and Alias are left out, and a
        /// null part leaves a double space.
        /// </summary>
        public string Full => $"{Street} {ExteriorNumber} {Suburb} {City} {State} {ZipCode}";

        /// <summary>
        /// Both coordinates must be present; a latitude without a longitude gives false.
        /// </summary>
        public bool HasLocation() => Latitude.HasValue && Longitude.HasValue;
    }
}
