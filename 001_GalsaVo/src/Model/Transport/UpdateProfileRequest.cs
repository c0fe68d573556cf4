/*
 * Request body for a profile update, with names, a string birth date, a country code, two phone
 * numbers, sex and language.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class UpdateProfileRequest
    {
        [JsonProperty("User_Id")]
        public int UserId { get; set; }
        /// <summary>
        /// The JSON key is Firts_Name exactly as written, so changing it changes the payload.
        /// </summary>
        [JsonProperty("Firts_Name")]
        public string FirstName { get; set; }
        [JsonProperty("Paternal_Surname")]
        public string PaternalSurname { get; set; }
        [JsonProperty("Mother_Surname")]
        public string MotherSurname { get; set; }
        [JsonProperty("Birth_Date")]
        public string BirthDate { get; set; }
        [JsonProperty("Country_Code")]
        public string CountryCode { get; set; }
        [JsonProperty("Phone_Number")]
        public string PhoneNumber { get; set; }
        [JsonProperty("Phone_Number_360")]
        public string PhoneNumber360 { get; set; }
        [JsonProperty("Sex")]
        public string Sex { get; set; }
        [JsonProperty("Language")]
        public string Language { get; set; }

        /// <summary>
        /// Without JsonProperty these two are serialized under their own property names, IsEmployee
        /// and EmployeeNumber.
        /// </summary>
        public bool IsEmployee { get; set; }
        public string EmployeeNumber { get; set; }
        
    }
}
