/*
 * Models one product line of an order for Newtonsoft.Json and derives prices and eligibility flags
 * from its fields. IsEmployee is not read from or written to JSON, so it is false after
 * deserialization. While it is false, FinalPrice, FinalDiscount, SubTotal and Total use the
 * general figures; a caller must set it to switch them to the employee figures. IsFavorite is the
 * only property that raises PropertyChanged, through SetProperty, so a bound view can follow it
 * while every other property changes silently.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class OrderDetailProduct : INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by code: false selects GeneralPrice and GeneralDiscount, and true selects
        /// EmployeeNetPrice and EmployeeDiscount.
        /// </summary>
        [JsonIgnore]
        public bool IsEmployee { get; set; }
        [JsonProperty("Bar_Code")]
        public string BarCode { get; set; }
        [JsonProperty("Category")]
        public string Category { get; set; }
        [JsonProperty("Units")]
        public long Units { get; set; }
        [JsonProperty("UnitPrice")]
        public long UnitPrice { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("Discount")]
        public Int64 Discount { get; set; }
        [JsonProperty("TaxAmount")]
        public decimal TaxAmount { get; set; }
        [JsonProperty("Subtotal")]
        public decimal Subtotal { get; set; }
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("ShortDescription")]
        public string ShortDescription { get; set; }
        [JsonProperty("LongDescription")]
        public string LongDescription { get; set; }
        [JsonProperty("Antibiotic")]
        public long Antibiotic { get; set; }
        [JsonProperty("Alcoholic")]
        public long Alcoholic { get; set; }
        [JsonProperty("Cigarette")]
        public long Cigarette { get; set; }
        [JsonProperty("ActiveSubstance")]
        public string ActiveSubstance { get; set; }
        [JsonProperty("GrossPrice")]
        public long GrossPrice { get; set; }
        [JsonProperty("GeneralDiscount")]
        public long GeneralDiscount { get; set; }
        [JsonProperty("GeneralPrice")]
        public long GeneralPrice { get; set; }
        [JsonProperty("Image")]
        public string Image { get; set; }
        [JsonProperty("Status")]
        public string Status { get; set; }
        [JsonProperty("Prescription")]
        public bool Prescription { get; set; }
        [JsonProperty("EmployeeDiscount")]
        public decimal EmployeeDiscount { get; set; }
        [JsonProperty("EmployeeNetPrice")]
        public decimal EmployeeNetPrice { get; set; }
        [JsonProperty("TRCustomerPoints")]
        public decimal TrCustomerPoints { get; set; }
        [JsonProperty("TREmployeePoints")]
        public long? TrEmployeePoints { get; set; }
        [JsonProperty("ProductCategory")]
        public string ProductCategory { get; set; }
        /// <summary>
        /// TaxAmount is taken off each unit's price before multiplying: FinalPrice 100, TaxAmount
        /// 16 and Units 3 give (100 - 16) * 3 = 252.
        /// </summary>
        public decimal SubTotal => (FinalPrice - TaxAmount) * Units;
        /// <summary>
        /// With the same figures, FinalPrice 100 and Units 3 give 300, so Total minus SubTotal is
        /// TaxAmount * Units, here 48.
        /// </summary>
        public decimal Total => FinalPrice * Units;
        /// <summary>
        /// GeneralDiscount is a long widened to decimal here, while EmployeeDiscount is already
        /// decimal.
        /// </summary>
        [JsonIgnore]public decimal FinalDiscount => !IsEmployee ? GeneralDiscount : EmployeeDiscount;
        [JsonIgnore]public decimal FinalPrice => !IsEmployee ? GeneralPrice : EmployeeNetPrice;
        /// <summary>
        /// Exact, case-sensitive comparison, so a null or differently cased ProductCategory gives
        /// false.
        /// </summary>
        [JsonIgnore]public bool IsFromTickets => ProductCategory == "11 BOLETOS";
        /// <summary>
        /// True only when Cigarette is 0 and the category is not tickets; stock and Status are not
        /// checked here.
        /// </summary>
        [JsonIgnore]public bool CanAddToCartOrFavorites => Cigarette == 0 && !IsFromTickets;      
        
        /// <summary>
        /// The JSON key OutOfStock fills IsOutOfStock, which CanAddToCart reads.
        /// </summary>
        [JsonProperty("OutOfStock")]
        public Boolean IsOutOfStock { get; set; }
        
        
        /// <summary>
        /// Only status A or S, in any case, in stock and with Cigarette 0 qualifies; a null
        /// status does not.
        /// </summary>
        [JsonIgnore]
        public bool CanAddToCart =>
            Cigarette == 0 &&
             !IsOutOfStock &&
             (Status?.ToUpper() == "A" || Status?.ToUpper() == "S");
        

        #region FRAVORITES
        /// <summary>
        /// Changed only through the IsFavorite setter, so every real change raises PropertyChanged.
        /// </summary>
        bool _isFavorite;
        public bool IsFavorite { get => _isFavorite; set => SetProperty(ref _isFavorite, value); }
        /// <summary>
        /// Returns false and raises nothing when EqualityComparer&lt;T&gt;.Default finds the values
        /// equal; otherwise it stores the value and raises PropertyChanged. Called from the
        /// IsFavorite setter, CallerMemberName fills propertyName with "IsFavorite".
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName]string propertyName = "", Action onChanged = null)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            // Copying the delegate to a local makes the null check and the Invoke use the same
            // handler list, even if a handler is removed in between.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
