/*
 * Same envelope as PredectiveListResponse, except that Result is a ProductSearchWithSugerenceDTO
 * holding a Sugerence string plus product strings.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class PredectiveListWithSugerenceResponse
    {
        [JsonProperty("Result")]
        public ProductSearchWithSugerenceDTO Result { get; set; }
        [JsonProperty("Success")]
        public bool Success { get; set; }
        [JsonProperty("Messages")]
        public object Messages { get; set; }
    }
}
