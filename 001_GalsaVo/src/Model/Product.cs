/*
 * Represents a catalog product mapped from JSON, together with values derived for display and cart
 * logic. IsEmployee is set by code rather than JSON and chooses between the employee and general
 * price pairs; FinalPrice then feeds SubTotal, Total and HasDifference. Eligibility flags combine
 * Cigarette, stock, Status and ProductCategory, and labels and icons come from
 * LocalizationResourceManager keys or fixed file names. Units, IsFavorite and
 * IsBussySuggestAddingProduct notify bound views through SetProperty, which fires only on a real
 * change.
 */
using GalsaVo.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalsaVo.Model {
    public class Product : INotifyPropertyChanged {
        /// <summary>
        /// Only TICKETS_CATEGORY is used in this class, by IsFromTickets. NA is the ActiveSubstance
        /// value that marks a product as not a medicine.
        /// </summary>
        public const string MEDICINE_CATEGORY = "MEDICAMENTOS";
        public const string TICKETS_CATEGORY = "11 BOLETOS";
        public const string NA = "N/A";

        /// <summary>
        /// Must be set before prices are read: true makes FinalPrice use EmployeeNetPrice and
        /// FinalDiscount use EmployeeDiscount.
        /// </summary>
        [JsonIgnore] public bool IsEmployee { get; set; }

        [JsonProperty("BarCode")] public string BarCode { get; set; }

        [JsonProperty("Category")] public string Category { get; set; }

        [JsonProperty("ProductCategory")] public string ProductCategory { get; set; }
        [JsonProperty("ShortDescription")] public string ShortDescription { get; set; }
        [JsonProperty("LongDescription")] public string LongDescription { get; set; }

        [JsonProperty("Name")] public string Name { get; set; }

        [JsonProperty("Description")] public string Description { get; set; }

        [JsonProperty("Antibiotic")] public int Antibiotic { get; set; }

        [JsonProperty("Alcoholic")] public int Alcoholic { get; set; }

        [JsonProperty("Cigarette")] public int Cigarette { get; set; }

        [JsonProperty("ActiveSubstance")] public string ActiveSubstance { get; set; }

        [JsonProperty("GrossPrice")] public decimal GrossPrice { get; set; }

        [JsonProperty("GeneralDiscount")] public decimal GeneralDiscount { get; set; }

        [JsonProperty("GeneralPrice")] public decimal GeneralPrice { get; set; }

        [JsonProperty("TaxAmount")] public decimal TaxAmount { get; set; }

        [JsonProperty("Image")] public string Image { get; set; }

        [JsonProperty("Status")] public string Status { get; set; }

        [JsonProperty("Subcategory")] public string Subcategory { get; set; }

        [JsonProperty("Prescription")]
        public bool Prescription { get; set; }

        /// <summary>
        /// Picks one of two localized text keys from Prescription and looks the text up on each
        /// read.
        /// </summary>
        [JsonIgnore]
        public string NeedsPrescriptionText =>
            Prescription == false
                ? LocalizationResourceManager.Instance["ProductDetailsPageNoPrescriptionNeeded"]
                : LocalizationResourceManager.Instance["ProductDetailsPagePrescriptionNeeded"];

        [JsonProperty("IsPromotion")] public bool IsPromotion { get; set; }

        [JsonProperty("IsCDSO")] public bool IsCdso { get; set; }

        [JsonProperty("SATCode")] public string SatCode { get; set; }

        [JsonProperty("EmployeeDiscount")] public decimal EmployeeDiscount { get; set; }

        [JsonProperty("EmployeePrice")] public decimal EmployeePrice { get; set; }

        [JsonProperty("TRPercent")] public decimal TrPercent { get; set; }

        [JsonProperty("IvaPercent")] public decimal IvaPercent { get; set; }

        [JsonProperty("IvaCve")] public int IvaCve { get; set; }

        [JsonProperty("IepsPercent")] public decimal IepsPercent { get; set; }

        [JsonProperty("IepsCve")] public int IepsCve { get; set; }

        [JsonProperty("EmployeeNetPrice")] public decimal EmployeeNetPrice { get; set; }

        [JsonProperty("TRCustomerPoints")] public decimal TrCustomerPoints { get; set; }

        [JsonProperty("TREmployeePoints")] public long? TrEmployeePoints { get; set; }

        [JsonProperty("Icon")] public string Icon { get; set; }

        [JsonProperty("Image2")] public string Image2 { get; set; }

        [JsonProperty("Image3")] public string Image3 { get; set; }

        [JsonProperty("Brand")] public string Brand { get; set; }

        [JsonProperty("MediaKit")] public string MediaKit { get; set; }

        [JsonProperty("Substitute")] public string Substitute { get; set; }

        [JsonProperty("IsGeneric")] public bool IsGeneric { get; set; }

        /// <summary>
        /// Chooses the generic or patent label from IsGeneric and looks it up from localized keys
        /// on each read.
        /// </summary>
        [JsonIgnore]
        public string MedicineTypeLabel => IsGeneric 
            ? LocalizationResourceManager.Instance["ProductTypeGeneric"] 
            : LocalizationResourceManager.Instance["ProductTypePatent"];

        [JsonProperty("OutOfStock")] public bool IsOutOfStock { get; set; }

        bool _isBussySuggestAddingProduct;
        [JsonIgnore]
        public bool IsBussySuggestAddingProduct
        {
            get { return _isBussySuggestAddingProduct; }
            set
            {
                SetProperty(ref _isBussySuggestAddingProduct, value);
            }
        }

        int _units;
        [JsonProperty("Units")]
        public int Units
        {
            get { return _units; }
            // Raises Units through SetProperty first. It then always raises Total, even when the
            // value was unchanged, so a bound total refreshes after a quantity change.
            set
            {
                SetProperty(ref _units, value);
                OnPropertyChanged(nameof(Total));
            }
        }

        /// <summary>
        /// Removes tax per unit before multiplying: FinalPrice 50, TaxAmount 8 and Units 3 give (50
        /// - 8) * 3 = 126, while Total gives 150.
        /// </summary>
        public decimal SubTotal => (FinalPrice - TaxAmount) * Units;

        public decimal Total => FinalPrice * Units;

        [JsonIgnore] public decimal FinalDiscount => IsEmployee ? EmployeeDiscount : GeneralDiscount;

        [JsonIgnore] public decimal FinalPrice => IsEmployee ? EmployeeNetPrice : GeneralPrice;

        /// <summary>
        /// True whenever the final price differs from the gross one. For example, GrossPrice 120
        /// and FinalPrice 100 leave 20, so the result is true; equal prices give false.
        /// </summary>
        [JsonIgnore] public bool HasDifference => GrossPrice - FinalPrice != decimal.Zero;

        /// <summary>
        /// An exact, case-sensitive match against TICKETS_CATEGORY.
        /// </summary>
        [JsonIgnore] public bool IsFromTickets => ProductCategory == TICKETS_CATEGORY;

        /// <summary>
        /// Cigarette must be 0 and the product must not be in the tickets category.
        /// </summary>
        [JsonIgnore] public bool CanAddToFavorites => Cigarette == 0 && !IsFromTickets;

        /// <summary>
        /// Only status "A" or "S" lets an in-stock, non-cigarette item be added; a null status
        /// does not.
        /// </summary>
        [JsonIgnore] public bool CanAddToCart =>
            Cigarette == 0 && !IsOutOfStock && (Status?.ToUpper() == "A" || Status?.ToUpper() == "S");

        bool _isFavorite;
        /// <summary>
        /// Has neither JsonProperty nor JsonIgnore, so JSON reads and writes it under its own name,
        /// and changes notify bound views.
        /// </summary>
        public bool IsFavorite
        {
            get { return _isFavorite; }
            set { SetProperty(ref _isFavorite, value); }
        }

        [JsonIgnore]
        public string GenericOrPattentIcon => IsGeneric ? 
            "icon_medicine_generic.png" : "icon_medicine_pattent.png";

        /// <summary>
        /// True when the trimmed ActiveSubstance equals NA, so a padded " N/A " also counts.
        /// IsMedicine is its negation.
        /// </summary>
        [JsonIgnore]
        public bool DisableActiveSustanceGesture => ActiveSubstance.Trim() == NA;

        [JsonIgnore]
        public bool IsMedicine => !DisableActiveSustanceGesture;

        /// <summary>
        /// Returns false without notifying when the value is equal under default equality.
        /// Otherwise it stores the value, runs onChanged and raises PropertyChanged for the
        /// caller's name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
