/*
 * Holds an order rating: the order number as a string from the JSON key Order_Number, a numeric
 * qualification, comments and a creation date.
 */
using Newtonsoft.Json;
using System;

namespace GalsaVo.Model
{
    public class Rating
    {
        [JsonProperty("Order_Number")]
        public string OrderNumber { get; set; }

        public string SadOrder { get; set; }

        public int Qualification { get; set; }

        public string Comments { get; set; }

        public DateTime CreateDate { get; set; }
    }
}
