/*
 * Maps a purchase order from JSON: its list of Product items, amounts, payment and address ids,
 * status, prescription images, and pickup and scheduling details. Nullable fields let the JSON
 * omit dates, amounts, payment type, bank card, and the pickup or schedule flags. The read-only
 * properties format the two dates for display and pass Status to OrderStatusLanguage.Change for
 * the status text shown.
 */
using GalsaVo.Util;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GalsaVo.Model {
    public class Order {
        public const string IsReadyToPickupStatus = "En camino";
        public const string CompletedOrder = "Entregado";

        [JsonProperty("Order_Number")]
        public int OrderNumber { get; set; }

        [JsonProperty("User_Id")]
        public int UserId { get; set; }

        [JsonProperty("PurchaseDate")]
        public System.DateTime? PurchaseDate { get; set; }

        [JsonProperty("DeliveryDate")]
        public System.DateTime? DeliveryDate { get; set; }

        [JsonProperty("IdPaymentType")]
        public int? IdPaymentType { get; set; }

        [JsonProperty("IdAddress")]
        public int IdAddress { get; set; }

        [JsonProperty("IdBankCard")]
        public int? IdBankCard { get; set; }

        [JsonProperty("products")]
        public List<Product> Products { get; set; }

        [JsonProperty("TaxAmount")]
        public double? TaxAmount { get; set; }

        [JsonProperty("Subtotal")]
        public double? Subtotal { get; set; }

        [JsonProperty("Total")]
        public double Total { get; set; }

        [JsonProperty("SadOrder")]
        public string SadOrder { get; set; }

        [JsonProperty("Status")]
        public string Status { get; set; }

        [JsonProperty("OrderTrackingURL")]
        public string OrderTrackingURL { get; set; } = "";

        [JsonProperty("Discount")]
        public double? Discount { get; set; }

        [JsonProperty("PrescriptionImage1")]
        public string PrescriptionImage1 { get; set; }

        [JsonProperty("PrescriptionImage2")]
        public string PrescriptionImage2 { get; set; }

        [JsonProperty("ActiveOrder")]
        public bool ActiveOrder { get; set; }

        [JsonProperty("IsRated")]
        public bool IsRated { get; set; }

        /// <summary>
        /// Has no JsonProperty, so JSON maps it under its own name, Rating.
        /// </summary>
        public Rating Rating { get; set; }

        [JsonProperty("IsPickupStore")]
        public bool? IsPickupStore { get; set; }

        [JsonProperty("PickupCode")]
        public string PickupCode { get; set; }

        /// <summary>
        /// Yields "-" when the date is absent. Otherwise it gives a two-digit day, month and year,
        /// and in this .NET custom format "/" becomes the current culture's date separator.
        /// PurchaseDateFormat below works the same way.
        /// </summary>
        public string DeliveryDateFormat => DeliveryDate == null ? "-" : DeliveryDate.Value.ToString("dd/MM/yy");

        public string PurchaseDateFormat => PurchaseDate == null ? "-" : PurchaseDate.Value.ToString("dd/MM/yy");

        public string DisplayedStatus => OrderStatusLanguage.Change(Status);

        /// <summary>
        /// The JSON keys IsProg and HourProg carry the scheduled-order flag and its hour, and the
        /// hour is kept as a string.
        /// </summary>
        [JsonProperty("IsProg")]
        public bool? IsScheduledOrder { get; set; }

        [JsonProperty("HourProg")]
        public string ScheduledOrderHour { get; set; }

        [JsonProperty("PromCode")]
        public string PromotionalCode { get; set; }
    }
}
