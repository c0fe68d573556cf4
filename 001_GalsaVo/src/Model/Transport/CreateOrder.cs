/*
 * Holds the checkout choices gathered on the client before an order goes out: delivery or store
 * pickup, the payment flags and per-source amounts, prescription image paths, scheduling and a
 * promotion code. Many names match CreateOrderRequest, but products are Product objects and images
 * are file paths rather than that request's wire forms.
 */
using System;
using System.Collections.Generic;

namespace GalsaVo.Model.Transport
{
    public class CreateOrder
    {
        public int IdAddress { get; set; }
        public int IdBankCard { get; set; }
        public int IdBilling { get; set; }
        public List<Product> Products { get; set; }
        public bool IsPayDelivery { get; set; }
        public bool IsPayCredit { get; set; }
        public bool IsCashInPostDelivery { get; set; }
        public bool IsPayGalnoVia { get; set; }
        public bool IsPickupStore { get; set; }
        public bool IsOnlinePayment { get; set; }
        public DateTime? DatePickUp { get; set; }
        /// <summary>
        /// The bank card, GalnoVia and credit amounts split one payment across sources, and nothing
        /// here checks their sum.
        /// </summary>
        public decimal BankCardAmount { get; set; }
        public decimal GalnoViaAmount { get; set; }
        public decimal CreditAmount { get; set; }
        public bool IsSplit { get; set; }
        public bool PostDelivery { get; set; }
        public bool RemoveMissingProducts { get; set; }
        /// <summary>
        /// Lets a CreateOrderResponse be kept next to the choices; nothing in this class sets it.
        /// </summary>
        public CreateOrderResponse LastResponse { get; set; }
        public string PrescriptionImage1Path { get; set; }
        public string PrescriptionImage2Path { get; set; }
        public int CVV { get; set; } = 0;
        public int IdStoreAddress { get; set; }
        public string ContactNumber { get; set; }
        public string OptionalReference { get; set; }
        public bool IsTicketsCheckout { get; set; }
        public bool IsScheduleOrder { get; set; }
        public string SelectedScheduleOrder { get; set; }
        public string PromotionCode { get; set; }
    }
}
