/*
 * Data shapes that Newtonsoft.Json fills from a suggestion search response. SuggestionResponse
 * holds three groups, each pairing a label with an item list. Suggestions and Categories carry
 * plain strings, while Results carries full SuggestionProduct records. JsonProperty attributes
 * bind each listed JSON key to its property.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalsaVo.Services.Models
{
    public class Suggestion
    {
        [JsonProperty("label")]
        public string Label { get; set; }
        [JsonProperty("items")]
        public List<string> Items { get; set; }
    }

    public class SuggestionCategory
    {
        [JsonProperty("label")]
        public string Label { get; set; }
        [JsonProperty("items")]
        public List<string> Items { get; set; }
    }

    public class SuggestionResult
    {
        [JsonProperty("label")]
        public string Label { get; set; }
        [JsonProperty("items")]
        public List<SuggestionProduct> Items { get; set; }
    }

    public class SuggestionProduct
    {
        [JsonProperty("BarCode")]
        public string BarCode { get; set; }
        /// <summary>
        /// The JSON key "Image" is read into ImageUrl, so the property can be renamed without
        /// breaking the binding.
        /// </summary>
        [JsonProperty("Image")]
        public string ImageUrl { get; set; }
        /// <summary>
        /// Properties without JsonProperty, such as Category, bind by their own name, which
        /// Newtonsoft.Json matches case-insensitively when reading.
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// The price comes from "GeneralPrice"; because decimal is not nullable, a JSON null here
        /// fails deserialization.
        /// </summary>
        [JsonProperty("GeneralPrice")]
        public decimal Price { get; set; }
        public bool IsPromotion { get; set; }
        public string Description { get; set; }
        public string Status { get; set; }
        public string ShortDescription { get; set; }
        public string LongDescription { get; set; }
        public string ActiveSubstance { get; set; }
        public string PalabrasClaveComercial { get; set; }
        public int Ranking { get; set; }
    }

    public class SuggestionResponse
    {
        [JsonProperty("suggestions")]
        public Suggestion Suggestions { get; set; }
        [JsonProperty("categories")]
        public SuggestionCategory Categories { get; set; }
        [JsonProperty("results")]
        public SuggestionResult Results { get; set; }
    }
}
