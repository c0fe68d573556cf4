/*
 * Request body that rates an order: the order number, an integer Qualification and free-text
 * Comments.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class RatingRequest
    {
        [JsonProperty("OrderNumber")]
        public long OrderNumber { get; set; }
        [JsonProperty("Qualification")]
        public int Qualification { get; set; }
        [JsonProperty("Comments")]
        public string Comments { get; set; }
    }
}
