/*
 * Models a whole order for Newtonsoft.Json, with its product lines as an array of
 * OrderDetailProduct. DeliveryDate, IdBilling, TaxAmount, Subtotal, SadOrder and Discount are
 * typed object, so they hold whatever JSON value arrives and readers must check its runtime type.
 * Total alone among the money fields is typed, as a long.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace GalsaVo.Model.Transport
{
    public class OrderDetailResponse
    {
        [JsonProperty("Order_Number")]
        public long OrderNumber { get; set; }
        [JsonProperty("User_Id")]
        public long UserId { get; set; }
        [JsonProperty("PurchaseDate")]
        public DateTimeOffset PurchaseDate { get; set; }
        [JsonProperty("DeliveryDate")]
        public object DeliveryDate { get; set; }
        /// <summary>
        /// Nullable, so a JSON null or a missing key leaves it null; IdAddress beside it is a plain
        /// int and defaults to 0.
        /// </summary>
        [JsonProperty("IdPaymentType")]
        public int? IdPaymentType { get; set; }
        [JsonProperty("IdAddress")]
        public int IdAddress { get; set; }
        [JsonProperty("IdBankCard")]
        public int? IdBankCard { get; set; }
        [JsonProperty("IdBilling")]
        public object IdBilling { get; set; }
        /// <summary>
        /// The JSON key here is lowercase "products", unlike the capitalized keys around it.
        /// </summary>
        [JsonProperty("products")]
        public OrderDetailProduct[] Products { get; set; }
        [JsonProperty("TaxAmount")]
        public object TaxAmount { get; set; }
        [JsonProperty("Subtotal")]
        public object Subtotal { get; set; }
        [JsonProperty("Total")]
        public long Total { get; set; }
        [JsonProperty("SadOrder")]
        public object SadOrder { get; set; }
        [JsonProperty("Status")]
        public string Status { get; set; }
        [JsonProperty("Discount")]
        public object Discount { get; set; }
        [JsonProperty("PrescriptionImage1")]
        public String PrescriptionImage1 { get; set; }
        [JsonProperty("PrescriptionImage2")]
        public String PrescriptionImage2 { get; set; }
        [JsonProperty("IsRated")]
        public Boolean IsRated { get; set; }
        [JsonProperty("Rating")]
        public Rating Rating { get; set; }
        
        /// <summary>
        /// Starts as an empty string, so a reply without this key leaves "" rather than null, while
        /// an explicit JSON null still overwrites it.
        /// </summary>
        [JsonProperty("OrderTrackingURL")]
        public String OrderTrackingURL { get; set; } = "";
    }
}
