/*
 * Maps a geocoding reply: a status and results, each carrying address components, a formatted
 * address, the Geometry type from FindPlaceResult.cs, a place id, a plus code and type tags. The
 * snake_case JSON keys bind to PascalCase properties through JsonProperty.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class Geocode
    {
        [JsonProperty("results")]
        public GeocodeResult[] Results { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }

    public class GeocodeResult
    {
        [JsonProperty("address_components")]
        public AddressComponent[] AddressComponents { get; set; }

        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }

        [JsonProperty("geometry")]
        public Geometry Geometry { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("plus_code")]
        public PlusCode PlusCode { get; set; }

        [JsonProperty("types")]
        public string[] Types { get; set; }
    }

    /// <summary>
    /// Gives the long and short forms of one address part, labeled by the tags in Types; a part is
    /// picked by looking for a tag there.
    /// </summary>
    public class AddressComponent
    {
        [JsonProperty("long_name")]
        public string LongName { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        [JsonProperty("types")]
        public string[] Types { get; set; }
    }

    /// <summary>
    /// Holds the compound and global forms of the plus code.
    /// </summary>
    public class PlusCode
    {
        [JsonProperty("compound_code")]
        public string CompoundCode { get; set; }

        [JsonProperty("global_code")]
        public string GlobalCode { get; set; }
    }
}
