/*
 * Describes one store read from JSON, from location and contact data to flags for the services it
 * offers. Only Background raises PropertyChanged: it is excluded from JSON, starts white, and goes
 * through SetProperty, so a bound Xamarin.Forms view sees its changes. Every other property is a
 * plain auto-property, so changing one after binding raises no event and bound views won't refresh
 * from it.
 */
namespace GalsaVo.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;

    public class Store : INotifyPropertyChanged
    {
        [JsonProperty("Id")]
        public long Id { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Address")]
        public string Address { get; set; }

        [JsonProperty("Phone")]
        public string Phone { get; set; }

        [JsonProperty("Hours")]
        public string Hours { get; set; }

        [JsonProperty("Latitude")]
        public double Latitude { get; set; }

        [JsonProperty("Longitude")]
        public double Longitude { get; set; }

        [JsonProperty("Reference")]
        public string Reference { get; set; }

        [JsonProperty("Picture")]
        public string Picture { get; set; }

        [JsonProperty("City")]
        public string City { get; set; }

        [JsonProperty("Clinic")]
        public bool Clinic { get; set; }

        [JsonProperty("ClinicHours")]
        public string ClinicHours { get; set; }

        [JsonProperty("BeerService")]
        public bool BeerService { get; set; }

        [JsonProperty("InmedicaService")]
        public bool InmedicaService { get; set; }

        [JsonProperty("AllDayService")]
        public bool AllDayService { get; set; }

        [JsonProperty("SadService")]
        public bool SadService { get; set; }

        [JsonProperty("AtmService")]
        public bool AtmService { get; set; }

        [JsonProperty("PayService")]
        public bool PayService { get; set; }

        /// <summary>
        /// Every new instance starts with white, since deserialization never touches this field.
        /// </summary>
        private Color _background = Color.White;
        [JsonIgnore]
        public Color Background
        {
            get => _background;
            // CallerMemberName passes "Background" as the property name through SetProperty, so
            // listeners learn which property changed.
            set => SetProperty(ref _background, value);
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name. The null-conditional
        /// call skips the event when nobody has subscribed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "", System.Action onChanged = null)
        {
            // An equal value returns false and raises nothing, so assigning white to a new
            // instance, or the same color twice, notifies no one.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // onChanged runs after the backing field is updated and before PropertyChanged fires,
            // so both see the new value.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
