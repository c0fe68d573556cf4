/*
 * Maps a place search reply: a status string and candidates whose geometry holds a point location
 * and a viewport box. Lowercase JSON keys bind to PascalCase properties through JsonProperty.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class FindPlaceResult
    {
        [JsonProperty("candidates")]
        public Candidate[] Candidates { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }

    /// <summary>
    /// Only geometry is mapped; Newtonsoft skips any other candidate keys.
    /// </summary>
    public class Candidate
    {
        [JsonProperty("geometry")]
        public Geometry Geometry { get; set; }
    }

    /// <summary>
    /// Also used by GeocodeResult in Geocode.cs, so changing it affects both replies.
    /// </summary>
    public class Geometry
    {
        [JsonProperty("location")]
        public Location Location { get; set; }

        [JsonProperty("viewport")]
        public Viewport Viewport { get; set; }
    }

    public class Location
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }

    /// <summary>
    /// The bounding box is stored as two Location corners, northeast and southwest.
    /// </summary>
    public class Viewport
    {
        [JsonProperty("northeast")]
        public Location Northeast { get; set; }

        [JsonProperty("southwest")]
        public Location Southwest { get; set; }
    }
}
