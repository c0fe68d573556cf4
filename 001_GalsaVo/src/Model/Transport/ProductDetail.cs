/*
 * Models a product detail reply: JSON key ProductInfo fills Product, UrlImages fills
 * ProductImages, and three lists of related Product items come from SameActiveSubstance,
 * LastShopping and SameCategory.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class ProductDetail
    {
        [JsonProperty("ProductInfo")]
        public Product Product { get; set; }
        [JsonProperty("UrlImages")]
        public string[] ProductImages { get; set; }
        [JsonProperty("SameActiveSubstance")]
        public List<Product> SameActiveSubstance { get; set; }
        [JsonProperty("LastShopping")]
        public List<Product> LastShopping { get; set; }
        [JsonProperty("SameCategory")]
        public List<Product> SameCategory { get; set; }
    }
}
