// Stand-in for the shop's back-end data (not reachable here): the records seeded from seed.json and the state kept
// in memory while the server runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShopApi
{
    public class Seed
    {
        public Dictionary<string, string> Config { get; set; } = new Dictionary<string, string>();
        public List<CategoryRec> Categories { get; set; } = new List<CategoryRec>();
        public List<ProductRec> Products { get; set; } = new List<ProductRec>();
        public List<StoreRec> Stores { get; set; } = new List<StoreRec>();
        public List<EventRec> Events { get; set; } = new List<EventRec>();
        public List<AdRec> Ads { get; set; } = new List<AdRec>();
        public List<ImageRec> Images { get; set; } = new List<ImageRec>();
        public List<ActionRec> Actions { get; set; } = new List<ActionRec>();
        public List<AllianceRec> Alliances { get; set; } = new List<AllianceRec>();
        public List<User> Users { get; set; } = new List<User>();
        public List<EmployeeRec> Employees { get; set; } = new List<EmployeeRec>();
        public List<SlotRec> DeliverySlots { get; set; } = new List<SlotRec>();
        public List<StateRec> States { get; set; } = new List<StateRec>();
        public List<CityRec> Cities { get; set; } = new List<CityRec>();
        public List<PlaceRec> Places { get; set; } = new List<PlaceRec>();
        public List<LoyaltyCardRec> LoyaltyCards { get; set; } = new List<LoyaltyCardRec>();
        public List<ProgrammeRec> Programmes { get; set; } = new List<ProgrammeRec>();
        public List<StatementRec> Statements { get; set; } = new List<StatementRec>();
        public List<ServiceTileRec> ServiceTiles { get; set; } = new List<ServiceTileRec>();
        public List<BillerRec> Billers { get; set; } = new List<BillerRec>();
        public List<BillRec> Bills { get; set; } = new List<BillRec>();
    }

    /// <summary>A loyalty card (ORBIS): its balance changes with the movements added while the server runs.</summary>
    public class LoyaltyCardRec
    {
        public string Card { get; set; }
        public string Phone { get; set; }
        public string BirthDate { get; set; }
        public string Name { get; set; }
        public decimal Balance { get; set; }
        public List<MovementRec> Movements { get; set; } = new List<MovementRec>();
        public string Code { get; set; }
        public DateTime CodeUntil { get; set; }
    }

    public class MovementRec
    {
        public string Date { get; set; }
        public string Store { get; set; }
        public string Invoice { get; set; }
        public decimal Earned { get; set; }
        public decimal Redeemed { get; set; }
    }

    /// <summary>A medicine loyalty programme (CDSO).</summary>
    public class ProgrammeRec
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Order { get; set; }
        public string Place { get; set; }
    }

    /// <summary>A line of a CDSO card's statement.</summary>
    public class StatementRec
    {
        public string Card { get; set; }
        public string Date { get; set; }
        public string Pharmacy { get; set; }
        public string Code { get; set; }
        public string Presentation { get; set; }
        public long PurchasedParts { get; set; }
        public long GiftsGiven { get; set; }
        public float DiscountsAmount { get; set; }
        public float DiscountsPercentage { get; set; }
        public string GiftsEarrings { get; set; }
    }

    public class ServiceTileRec
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public int Order { get; set; }
        public string DeepLink { get; set; }
    }

    /// <summary>A biller (Type "Service") or a top-up amount of an operator (Type "Prepaid", Description "Operator-Amount").</summary>
    public class BillerRec
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Order { get; set; }
        public int Strlength { get; set; }
        public int TranType { get; set; }
        public int Emisor { get; set; }
        public int Commision { get; set; }
        public bool ReqConfirm { get; set; }
        public float Tax { get; set; }
        public string Type { get; set; }
        public string Operator { get; set; }
        public string EntryMode { get; set; }
        public string Sku { get; set; }
    }

    /// <summary>An unpaid bill of a biller, found by its reference.</summary>
    public class BillRec
    {
        public int Emisor { get; set; }
        public string Reference { get; set; }
        public decimal Amount { get; set; }
        public string Customer { get; set; }
        public string Contract { get; set; }
        public decimal Paid { get; set; }
    }

    public class StateRec
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string ShortDescription { get; set; }
    }

    public class CityRec
    {
        public int Id { get; set; }
        public long IdState { get; set; }
        public string Description { get; set; }
    }

    /// <summary>A place the maps stand-in knows: found by its text, or as the nearest to a point.</summary>
    public class PlaceRec
    {
        public string Street { get; set; }
        public string Number { get; set; }
        public string Suburb { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public double Lat { get; set; }
        public double Lng { get; set; }
    }

    public class CategoryRec
    {
        public long Id { get; set; }
        public string Es { get; set; }
        public string En { get; set; }
        public string Code { get; set; }
    }

    public class ProductRec
    {
        public string BarCode { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ShortDescription { get; set; }
        public string LongDescription { get; set; }
        public long CategoryId { get; set; }
        public string Subcategory { get; set; }
        public string Brand { get; set; }
        public string ActiveSubstance { get; set; }
        public decimal Price { get; set; }
        public decimal? PromoPrice { get; set; }
        public decimal IvaPercent { get; set; }
        public bool Prescription { get; set; }
        public int Antibiotic { get; set; }
        public int Alcoholic { get; set; }
        public int Cigarette { get; set; }
        public bool IsGeneric { get; set; }
        public bool IsCDSO { get; set; }
        public bool Featured { get; set; }
        public int Sold { get; set; }
        public string SATCode { get; set; }
        public string Status { get; set; } = "A";
        public Dictionary<string, int> Stock { get; set; } = new Dictionary<string, int>();

        public decimal GeneralPrice => PromoPrice ?? Price;
        public bool IsPromotion => PromoPrice.HasValue && PromoPrice < Price;
        public decimal TaxAmount => Math.Round(GeneralPrice * IvaPercent / (100 + IvaPercent), 2);
        public int TotalStock => Stock.Values.Sum();

        public int StockIn(string city) =>
            Stock.Where(s => Text.Same(s.Key, city)).Sum(s => s.Value);
    }

    public class StoreRec
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Hours { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Reference { get; set; }
        public string City { get; set; }
        public bool Clinic { get; set; }
        public string ClinicHours { get; set; }
        public bool BeerService { get; set; }
        public bool InmedicaService { get; set; }
        public bool AllDayService { get; set; }
        public bool SadService { get; set; }
        public bool AtmService { get; set; }
        public bool PayService { get; set; }
    }

    public class EventRec
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Barcode { get; set; }
        public string Description { get; set; }
        public int Order { get; set; }
        public string RedirectURL { get; set; }
        public int StartInDays { get; set; }
        public int EndInDays { get; set; }
        public string EventType { get; set; }
        public decimal Price { get; set; }
        public string EventPlace { get; set; }
        public string EventCity { get; set; }
        public int EventInDays { get; set; }
        public string EventTime { get; set; }
        public string TicketType { get; set; }
        public int Tickets { get; set; }
    }

    public class AdRec
    {
        public string Image { get; set; }
        public string Description { get; set; }
        public int StartInDays { get; set; }
        public int EndInDays { get; set; }
        public long Ordering { get; set; }
        public string BarCode { get; set; }
    }

    public class ImageRec
    {
        public long Id { get; set; }
        public string Type { get; set; }
        public string Image { get; set; }
        public string Description { get; set; }
        public int Ordering { get; set; }
        public string Language { get; set; }
        public string ClickAction { get; set; }
    }

    public class ActionRec
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public long Order { get; set; }
    }

    public class AllianceRec
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public long Order { get; set; }
        public string Place { get; set; }
        public string Type { get; set; }
    }

    public class EmployeeRec
    {
        public int Number { get; set; }
        public decimal Credit { get; set; }
    }

    public class SlotRec
    {
        public int Id { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
    }

    public class User
    {
        public long Id { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string PasswordHash { get; set; }
        public string Name { get; set; }
        public string PaternalSurname { get; set; }
        public string MotherSurname { get; set; }
        public DateTime? BirthDate { get; set; }
        public string Phone { get; set; }
        public string Phone360 { get; set; }
        public string Sex { get; set; }
        public string Role { get; set; } = "Customer";
        public int? EmployeeNumber { get; set; }
        public string Language { get; set; } = "es";
        public bool OtpVerified { get; set; }
        public string OtpCode { get; set; }
        public DateTime OtpIssued { get; set; }
        public string ResetCode { get; set; }
        public bool Deleted { get; set; }
        public string LoyaltyCard { get; set; }
        public string CdsoCard { get; set; }
        public List<string> DeviceTokens { get; set; } = new List<string>();
        public List<string> Favorites { get; set; } = new List<string>();
        public List<CartLine> Cart { get; set; } = new List<CartLine>();
        public List<CartLine> TicketCart { get; set; } = new List<CartLine>();

        public string FullName => string.Join(" ", new[] { Name, PaternalSurname, MotherSurname }.Where(s => !string.IsNullOrEmpty(s)));
    }

    public class CartLine
    {
        public string Barcode { get; set; }
        public int Units { get; set; }
    }

    public class Order
    {
        public int Number { get; set; }
        public long UserId { get; set; }
        public string Type { get; set; }
        public DateTime Created { get; set; }
        /// <summary>When the order starts moving through its statuses (a scheduled order: its slot; online payment: once paid).</summary>
        public DateTime? StartAt { get; set; }
        public List<OrderLine> Lines { get; set; } = new List<OrderLine>();
        public List<OrderPayment> Payments { get; set; } = new List<OrderPayment>();
        public string City { get; set; }
        public int AddressId { get; set; }
        public int StoreId { get; set; }
        public bool IsPickup { get; set; }
        public DateTime? DatePickUp { get; set; }
        public string PickupCode { get; set; }
        public string SadOrder { get; set; }
        public int BillingId { get; set; }
        public string ContactNumber { get; set; }
        public string Reference { get; set; }
        public bool IsProg { get; set; }
        public string HourProg { get; set; }
        public string PromCode { get; set; }
        public bool PostDelivery { get; set; }
        public bool HasPrescription { get; set; }
        public string GatewayId { get; set; }
        public DateTime? ImHereAt { get; set; }
        public int? Qualification { get; set; }
        public string Comments { get; set; }
        public DateTime? RatedAt { get; set; }
        public bool RatingSkipped { get; set; }

        public decimal Total => Lines.Sum(l => l.UnitPrice * l.Units);
        public decimal Tax => Lines.Sum(l => l.Tax * l.Units);
        public bool IsRated => Qualification.HasValue;
    }

    public class OrderLine
    {
        public string Barcode { get; set; }
        public int Units { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Tax { get; set; }
    }

    public class OrderPayment
    {
        public int IdPaymentType { get; set; }
        public decimal TotalAmount { get; set; }
    }

    public class Address
    {
        public int Id { get; set; }
        public long UserId { get; set; }
        public string Street { get; set; }
        public string Number { get; set; }
        public string Interior { get; set; }
        public string Suburb { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Reference { get; set; }
        public string Alias { get; set; }
        public bool DefaultAddress { get; set; }
    }

    public class Billing
    {
        public int Id { get; set; }
        public long IdClient { get; set; }
        public string Name { get; set; }
        public string BusinessName { get; set; }
        public string Rfc { get; set; }
        public string Street { get; set; }
        public string Number { get; set; }
        public string Interior { get; set; }
        public string Suburb { get; set; }
        public string BetweenStreet1 { get; set; }
        public string BetweenStreet2 { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Email { get; set; }
        public bool DefaultAddress { get; set; }
        public string RfcType { get; set; }
    }

    /// <summary>A saved bank card: only the last four digits of its number are kept.</summary>
    public class BankCard
    {
        public int IdCard { get; set; }
        public long UserId { get; set; }
        public string LastFour { get; set; }
        public string NameCard { get; set; }
        public string Phone { get; set; }
        public string ExpirationMonth { get; set; }
        public string ExpirationYear { get; set; }
        public string Street { get; set; }
        public string Number { get; set; }
        public string Interior { get; set; }
        public string Suburb { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
    }

    /// <summary>A charge handed to the payment-gateway stand-in (an order paid by bank card, or a bill payment).</summary>
    public class GatewayCharge
    {
        public string Id { get; set; }
        public string Kind { get; set; }
        public decimal Amount { get; set; }
        public string Reference { get; set; }
        public long UserId { get; set; }
        public DateTime Created { get; set; }
        public bool Approve { get; set; }
        public string Answer { get; set; }
        public string Authorization { get; set; }
    }

    /// <summary>A bill payment or top-up: asked for with GetPaymentUrl, recorded once by SendServicePay/SendServicePrePay.</summary>
    public class ServicePayment
    {
        public string RequestId { get; set; }
        public long UserId { get; set; }
        public BillerRec Biller { get; set; }
        public string Ref1 { get; set; }
        public decimal Amount { get; set; }
        public long Folio { get; set; }
        public object Answer { get; set; }
    }
}
