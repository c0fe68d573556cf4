/*
 * Holds one search suggestion string with a list of product strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class ProductSearchWithSugerenceDTO
    {
        [JsonProperty("Sugerence")]
        public string Sugerence { get; set; }
        /// <summary>
        /// Starts empty, so a reply without Products leaves an empty list rather than null.
        /// </summary>
        [JsonProperty("Products")]
        public List<string> Products { get; set; } = new List<string>();
    }
}
