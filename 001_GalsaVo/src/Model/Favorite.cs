/*
 * Represents a favorite product read from JSON, with pricing fields and a cart rule that match
 * Product's. IsEmployee is set by code, not JSON, and picks which price and discount pair the
 * derived FinalPrice and FinalDiscount return; SubTotal and Total then multiply that price by
 * Units. Name, ShortDescription and ImageUrl raise PropertyChanged on every set, even when the
 * value is unchanged, so bound views refresh. The other properties raise nothing.
 */
using GalsaVo.Util;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalsaVo.Model
{
    public class Favorite : INotifyPropertyChanged
    {
        private double _price;
        private string _shortDescription;
        private string _name;
        private string _imageUrl;

        /// <summary>
        /// Must be set before the derived prices are read: when true, FinalPrice uses
        /// EmployeeNetPrice and FinalDiscount uses EmployeeDiscount; otherwise they use
        /// GeneralPrice and GeneralDiscount.
        /// </summary>
        [JsonIgnore] public bool IsEmployee { get; set; }

        [JsonProperty("Name")]
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        [JsonProperty("ShortDescription")]
        public string ShortDescription
        {
            get => _shortDescription;
            set
            {
                _shortDescription = value;
                OnPropertyChanged("ShortDescription");
            }
        }

        [JsonProperty("GrossPrice")] public decimal GrossPrice { get; set; }

        [JsonProperty("GeneralDiscount")] public decimal GeneralDiscount { get; set; }

        [JsonProperty("GeneralPrice")] public decimal GeneralPrice { get; set; }

        [JsonProperty("TaxAmount")] public decimal TaxAmount { get; set; }

        [JsonProperty("EmployeeDiscount")] public decimal EmployeeDiscount { get; set; }

        [JsonProperty("EmployeePrice")] public decimal EmployeePrice { get; set; }

        [JsonProperty("EmployeeNetPrice")] public decimal EmployeeNetPrice { get; set; }

        [JsonProperty("Alcoholic")] public int Alcoholic { get; set; }

        [JsonProperty("Cigarette")] public int Cigarette { get; set; }

        /// <summary>
        /// Tax is removed per unit before multiplying: GeneralPrice 100, TaxAmount 16 and Units 2
        /// give (100 - 16) * 2 = 168, while Total gives 200. Both are recomputed on each read and,
        /// lacking JsonIgnore, are written out when serialized.
        /// </summary>
        public decimal SubTotal => (FinalPrice - TaxAmount) * Units;

        public decimal Total => FinalPrice * Units;

        [JsonIgnore] public decimal FinalDiscount => IsEmployee ? EmployeeDiscount : GeneralDiscount;

        [JsonIgnore] public decimal FinalPrice => IsEmployee ? EmployeeNetPrice : GeneralPrice;

        [JsonProperty("OutOfStock")] public bool IsOutOfStock { get; set; }

        [JsonProperty("Status")] public string Status { get; set; }

        /// <summary>
        /// Only "A" or "S", in any case, allows adding; a null status does not.
        /// </summary>
        [JsonIgnore]
        public bool CanAddToCart =>
            Cigarette == 0 && !IsOutOfStock && (Status?.ToUpper() == "A" || Status?.ToUpper() == "S");

        [JsonProperty("BarCode")] public string BarCode { get; set; }

        [JsonProperty("Units")] public int Units { get; set; }

        [JsonProperty("IdProduct")] public int ProductId { get; set; }

        [JsonProperty("Description")] public string Description { get; set; }

        [JsonProperty("Prescription")] public bool Prescription { get; set; }

        [JsonProperty("Image")]
        public string ImageUrl
        {
            get => _imageUrl;
            set
            {
                _imageUrl = value;
                OnPropertyChanged("ImageUrl");
            }
        }

        [JsonProperty("Category")] public string Category { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills the name only when it is omitted; the setters pass it as a
        /// literal string, so renaming a property means updating that string too.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
