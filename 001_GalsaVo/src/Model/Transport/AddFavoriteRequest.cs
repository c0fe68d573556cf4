/*
 * Names a product to save for a user. IdUser and BarCode travel under the keys User_Id and
 * Bar_Code.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class AddFavoriteRequest
    {
        [JsonProperty("User_Id")]
        public int IdUser { get; set; }

        [JsonProperty("Bar_Code")]
        public string BarCode { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }
    }
}
