/*
 * Carries sign-up data. Only BirthDate and IsPhone360 (JSON key Is_Phone360) have explicit JSON
 * names; the rest serialize under their property names. BirthDate is a plain string, and the
 * employee flag and number travel with the personal fields.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model
{
    public class Register
    {
        public string Name { get; set; }
        public string PaternalSurname { get; set; }
        public string MotherSurname { get; set; }
        public string Sex { get; set; }
        [JsonProperty("BirthDate")]
        public string BirthDate { get; set; }
        public string Phone { get; set; }
        [JsonProperty("Is_Phone360")]
        public bool IsPhone360 { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public bool IsEmployee { get; set; }
        public string EmployeeNumber { get; set; }
    }
}
