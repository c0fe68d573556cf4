/*
 * Defines the JSON shapes for creating an order and reading the reply, serialized with
 * Newtonsoft.Json. CreateOrderRequest is the outgoing body: user, addresses, payment flags,
 * totals, and arrays of OrderProductRequest lines and OrderPaymentsRequest parts.
 * CreateOrderResponse is what comes back: order numbers, a Message of code lists, a
 * ShuttleProductValidationResponse that sorts products into groups with per-branch DetailSearch
 * stock, and flags plus a payment URL. JsonProperty fixes the wire names, so renaming a C#
 * property leaves the JSON unchanged while editing an attribute string changes the contract.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalsaVo.Model.Transport
{
    public class CreateOrderRequest
    {
        /// <summary>
        /// Goes out under "User_Id", not under the property name.
        /// </summary>
        [JsonProperty("User_Id")]
        public int UserId { get; set; }

        [JsonProperty("CollaboratorNumber")]
        public int CollaboratorNumber { get; set; }

        [JsonProperty("IdPaymentType")]
        public int IdPaymentType { get; set; }

        [JsonProperty("IdAddress")]
        public int IdAddress { get; set; }

        [JsonProperty("IdBilling")]
        public int IdBilling { get; set; }

        [JsonProperty("IdStoreAddress")]
        public int IdStoreAddress { get; set; }

        [JsonProperty("IsPayDelivery")]
        public bool IsPayDelivery { get; set; }

        [JsonProperty("IsPayCredit")]
        public bool IsPayCredit { get; set; }

        [JsonProperty("IsCashInPostDelivery")]
        public bool IsCashInPostDelivery { get; set; }

        [JsonProperty("IsPayGalnoVia")]
        public bool IsPayGalnoVia { get; set; }

        [JsonProperty("IsPickupStore")]
        public bool IsPickupStore { get; set; }

        [JsonProperty("DatePickUp")]
        public DateTime? DatePickUp { get; set; }

        [JsonProperty("IsOnlinePayment")]
        public bool IsOnlinePayment { get; set; }

        [JsonProperty("GalnoViaNumber")]
        public string GalnoViaNumber { get; set; }

        [JsonProperty("CDSONumber")]
        public string CDSONumber { get; set; }

        [JsonProperty("TorvoVel")]
        public decimal TorvoVel { get; set; }

        [JsonProperty("Tax")]
        public decimal Tax { get; set; }

        [JsonProperty("SubTotal")]
        public decimal SubTotal { get; set; }

        [JsonProperty("Total")]
        public decimal Total { get; set; }

        [JsonProperty("Discount")]
        public decimal Discount { get; set; }

        /// <summary>
        /// IsSplit has no JsonProperty, so Newtonsoft writes it under its own name; the same holds
        /// for PostDelivery below.
        /// </summary>
        public bool IsSplit { get; set; }

        /// <summary>
        /// Both images travel as strings under underscore keys, unlike the PrescriptionImage1Path
        /// and PrescriptionImage2Path fields of CreateOrder.
        /// </summary>
        [JsonProperty("Prescription_Image1")]
        public string PrescriptionImage1 { get; set; }

        [JsonProperty("Prescription_Image2")]
        public string PrescriptionImage2 { get; set; }

        public bool PostDelivery { get; set; }

        [JsonProperty("CVV")]
        public int CVV { get; set; }

        [JsonProperty("ContactNumber")]
        public string ContactNumber { get; set; }

        [JsonProperty("OptionalReference")]
        public string OptionalReference { get; set; }

        /// <summary>
        /// Serialized as lowercase "products" while the neighboring keys start with capitals.
        /// </summary>
        [JsonProperty("products")]
        public OrderProductRequest[] Products { get; set; }

        [JsonProperty("Payments")]
        public OrderPaymentsRequest[] Payments { get; set; }

        [JsonProperty("OrderType")]
        public string OrderType { get; set; }

        /// <summary>
        /// Here the C# names differ from the wire keys: IsScheduleOrder goes out as "IsProg",
        /// SelectedScheduleOrder as "HourProg" and PromotionCode as "PromCode".
        /// </summary>
        [JsonProperty("IsProg")]
        public bool IsScheduleOrder { get; set; }

        [JsonProperty("HourProg")]
        public string SelectedScheduleOrder { get; set; }

        [JsonProperty("PromCode")]
        public string PromotionCode { get; set; }
    }

    public class OrderPaymentsRequest
    {
        [JsonProperty("IdPaymentType")]
        public int IdPaymentType { get; set; }

        /// <summary>
        /// TotalAmount is a double while the request totals are decimal, so a decimal amount needs
        /// converting before it is passed to Create.
        /// </summary>
        [JsonProperty("TotalAmount")]
        public double TotalAmount { get; set; }

        /// <summary>
        /// Builds one payment part by casting the enum member to its underlying integer; for
        /// example, a member with value 2 and an amount of 150.0 yields IdPaymentType 2 and
        /// TotalAmount 150.0.
        /// </summary>
        public static OrderPaymentsRequest Create(OrderPaymentsTypeRequest type, double amount)
        {
            return new OrderPaymentsRequest
            {
                IdPaymentType = (int)type,
                TotalAmount = amount,
            };
        }
    }

    /// <summary>
    /// One order line, with customer prices, employee prices, tax percentages and keys, and loyalty
    /// points side by side; all money fields are decimal.
    /// </summary>
    public class OrderProductRequest
    {
        [JsonProperty("Bar_Code")]
        public string BarCode { get; set; }

        [JsonProperty("Units")]
        public int Units { get; set; }

        [JsonProperty("UnitPrice")]
        public decimal UnitPrice { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("GrossPrice")]
        public decimal GrossPrice { get; set; }

        [JsonProperty("GeneralDiscount")]
        public decimal GeneralDiscount { get; set; }

        [JsonProperty("GeneralPrice")]
        public decimal GeneralPrice { get; set; }

        [JsonProperty("Discount")]
        public decimal Discount { get; set; }

        [JsonProperty("SubTotal")]
        public decimal SubTotal { get; set; }

        [JsonProperty("Tax")]
        public decimal Tax { get; set; }

        [JsonProperty("Total")]
        public decimal Total { get; set; }

        [JsonProperty("ShuttleStore")]
        public int ShuttleStore { get; set; }

        [JsonProperty("PickupStore")]
        public int PickupStore { get; set; }

        [JsonProperty("DeliveryTime")]
        public string DeliveryTime { get; set; }

        [JsonProperty("Prescription")]
        public bool Prescription { get; set; }

        [JsonProperty("IsPromotion")]
        public bool IsPromotion { get; set; }

        [JsonProperty("IsCDSO")]
        public bool IsCdso { get; set; }

        [JsonProperty("SATCode")]
        public string SatCode { get; set; }

        [JsonProperty("EmployeeDiscount")]
        public decimal EmployeeDiscount { get; set; }

        [JsonProperty("EmployeePrice")]
        public decimal EmployeePrice { get; set; }

        [JsonProperty("TRPercent")]
        public decimal TrPercent { get; set; }

        [JsonProperty("IvaPercent")]
        public decimal IvaPercent { get; set; }

        [JsonProperty("IvaCve")]
        public int IvaCve { get; set; }

        [JsonProperty("IepsPercent")]
        public decimal IepsPercent { get; set; }

        [JsonProperty("IepsCve")]
        public int IepsCve { get; set; }

        [JsonProperty("EmployeeNetPrice")]
        public decimal EmployeeNetPrice { get; set; }

        [JsonProperty("TRCustomerPoints")]
        public decimal TrCustomerPoints { get; set; }

        /// <summary>
        /// TREmployeePoints is a long while TRCustomerPoints is decimal.
        /// </summary>
        [JsonProperty("TREmployeePoints")]
        public long TrEmployeePoints { get; set; }

        /// <summary>
        /// These three are nullable, so a missing or null JSON value leaves them null instead of 0.
        /// </summary>
        [JsonProperty("Antibiotic")]
        public int? Antibiotic { get; set; }

        [JsonProperty("Alcoholic")]
        public int? Alcoholic { get; set; }

        [JsonProperty("Cigarette")]
        public int? Cigarette { get; set; }

        [JsonProperty("ActiveSubstance")]
        public string ActiveSubstance { get; set; }

        [JsonProperty("Status")]
        public string Status { get; set; }

        [JsonProperty("Category")]
        public string Category { get; set; }

        [JsonProperty("Subcategory")]
        public string Subcategory { get; set; }
    }

    public class CreateOrderResponse
    {
        [JsonProperty("Order_Number")]
        public List<string> OrderNumber { get; set; }

        [JsonProperty("ShuttleProductValidationResponse")]
        public ShuttleProductValidationResponse ShuttleProductValidationResponse { get; set; }

        [JsonProperty("Message")]
        public Message Message { get; set; }

        [JsonProperty("isInCity")]
        public bool IsInCity { get; set; }

        [JsonProperty("isOutCity")]
        public bool IsOutCity { get; set; }

        [JsonProperty("isOutStock")]
        public bool IsOutStock { get; set; }

        [JsonProperty("IsReadyToPay")]
        public bool IsReadyToPay { get; set; }

        [JsonProperty("UrlCobro")]
        public string UrlCobro { get; set; }

        /// <summary>
        /// Computed, not read from JSON. It is true when at least one order number came back:
        /// ["A1"] gives true, while a null or empty list gives false.
        /// </summary>
        [JsonIgnore]
        public bool IsSuccess => OrderNumber != null && OrderNumber.Any();

        /// <summary>
        /// True only when all four flags are false and UrlCobro is null or empty; IsOutStock true
        /// on its own makes it false. It ignores OrderNumber, Message and the validation block, so
        /// a reply that carries order numbers can still count as empty.
        /// </summary>
        [JsonIgnore]
        public bool IsEmpty => !IsInCity && !IsOutCity && !IsOutStock && !IsReadyToPay && string.IsNullOrEmpty(UrlCobro);
    }

    /// <summary>
    /// Groups the reply's string lists by kind; any array is null when its key is absent.
    /// </summary>
    public class Message
    {
        [JsonProperty("OrderStat")]
        public string[] OrderStat { get; set; }

        [JsonProperty("ProdNotCity")]
        public string[] ProdNotCity { get; set; }

        [JsonProperty("ProdNoExist")]
        public string[] ProdNoExist { get; set; }
    }

    public class ShuttleProductValidationResponse
    {
        /// <summary>
        /// The three groups hold products by validation outcome; the JSON keys are in Spanish and
        /// the property names follow them unchanged.
        /// </summary>
        [JsonProperty("ProductosOk")]
        public Productos[] ProductosOk { get; set; }

        [JsonProperty("ProductosMenosUnidades")]
        public Productos[] ProductosMenosUnidades { get; set; }

        [JsonProperty("ProductosNoExitentes")]
        public Productos[] ProductosNoExitentes { get; set; }
    }

    public class Productos
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("barCode")]
        public string BarCode { get; set; }

        /// <summary>
        /// The per-branch rows found for this one barcode.
        /// </summary>
        [JsonProperty("detailSearch")]
        public DetailSearch[] DetailSearch { get; set; }
    }

    /// <summary>
    /// Latitude and Longitude arrive as strings and need parsing before any arithmetic, while both
    /// distances are already doubles.
    /// </summary>
    public class DetailSearch
    {
        [JsonProperty("sucursal")]
        public int Sucursal { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("currentExistence")]
        public int CurrentExistence { get; set; }

        [JsonProperty("latitude")]
        public string Latitude { get; set; }

        [JsonProperty("longitude")]
        public string Longitude { get; set; }

        [JsonProperty("isShuttle")]
        public bool IsShuttle { get; set; }

        [JsonProperty("distanceFromLocation")]
        public double DistanceFromLocation { get; set; }

        [JsonProperty("distanceFromShuttler")]
        public double DistanceFromShuttler { get; set; }
    }
}
