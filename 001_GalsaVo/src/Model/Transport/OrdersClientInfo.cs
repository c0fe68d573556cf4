/*
 * Groups a client's order summary: a list of orders still in process and the rating state of the
 * last order. The two order types hold OrderNumber differently, as a string in OrderInProcess and
 * as a long in LastOrderRatingStatus, so comparing them needs a conversion.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class OrdersClientInfo
    {
        [JsonProperty("OrdersInProcess")]
        public List<OrderInProcess> OrdersInProcess { get; set; }
        [JsonProperty("LastOrderRatingStatus")]
        public LastOrderRatingStatus LastOrderRatingStatus { get; set; }
    }

    public class LastOrderRatingStatus
    {
        [JsonProperty("OrderNumber")]
        public long OrderNumber { get; set; }
        [JsonProperty("IsRated")]
        public bool IsRated { get; set; }
    }

    public class OrderInProcess
    {
        [JsonProperty("OrderNumber")]
        public string OrderNumber { get; set; }
        [JsonProperty("Status")]
        public string Status { get; set; }
        [JsonProperty("PickupCode")]
        public string PickupCode { get; set; }
        [JsonProperty("SadOrder")]
        public String SadOrder { get; set; }
        /// <summary>
        /// Nullable, so an order with no completion date deserializes to null instead of
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("CompletedDate")]
        public DateTime? CompletedDate { get; set; }
        
        /// <summary>
        /// Defaults to "" when the key is absent, matching OrderDetailResponse.
        /// </summary>
        [JsonProperty("OrderTrackingURL")]
        public String OrderTrackingURL { get; set; } = "";
    }
}
