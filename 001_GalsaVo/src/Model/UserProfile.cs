/*
 * Holds a user profile read from JSON. The snake_case keys Paternal_Surname and Mother_Surname map
 * to PascalCase properties, and the other keys match their property names.
 */
using Newtonsoft.Json;
using System;

namespace GalsaVo.Model
{
    public class UserProfile
    {
        [JsonProperty("IdProfile")]
        public long IdProfile { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Paternal_Surname")]
        public string PaternalSurname { get; set; }

        [JsonProperty("Mother_Surname")]
        public string MotherSurname { get; set; }

        /// <summary>
        /// This is nullable, so a missing or null birth date stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("BirthDate")]
        public DateTime? BirthDate { get; set; }

        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// PhoneNumber and PhoneNumber360 come from separate keys and are stored independently.
        /// </summary>
        [JsonProperty("PhoneNumber360")]
        public string PhoneNumber360 { get; set; }

        [JsonProperty("Sex")]
        public string Sex { get; set; }

        [JsonProperty("CustomerType")]
        public string CustomerType { get; set; }

        /// <summary>
        /// This is a nullable int, so a profile without an employee number keeps null rather than
        /// zero.
        /// </summary>
        [JsonProperty("EmployeeNumber")]
        public int? EmployeeNumber { get; set; }

    }
}
