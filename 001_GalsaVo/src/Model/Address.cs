/*
 * Holds one client address as read from and written to JSON, and builds two display strings from
 * its fields. It also has a Background color that a bound view can change and observe. Only
 * Background raises PropertyChanged, through SetProperty and then OnPropertyChanged. The JSON
 * fields and the computed strings raise no notifications.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace GalsaVo.Model
{ 
    public class Address : INotifyPropertyChanged
    {
        [JsonProperty("Id")]
        public  int IdAddress { get; set; }

        [JsonProperty("IdClient")]
        public  int IdClient { get; set; }

        [JsonProperty("Street")]
        public  string Street { get; set; }

        [JsonProperty("Number")]
        public  string Number { get; set; }

        [JsonProperty("Interior")]
        public  string Interior { get; set; }

        [JsonProperty("Suburb")]
        public  string Suburb { get; set; }

        [JsonProperty("ZipCode")]
        public  string ZipCode { get; set; }

        [JsonProperty("City")]
        public  string City { get; set; }

        [JsonProperty("State")]
        public  string State { get; set; }
        
        [JsonProperty("Latitude")]
        public  double Latitude { get; set; }
        
        [JsonProperty("Longitude")]
        public  double Longitude { get; set; }
        
        [JsonProperty("Reference")]
        public  string Reference { get; set; }
        
        [JsonProperty("Alias")]
        public  string Alias { get; set; }
        
        [JsonProperty("DefaultAddress")]
        public  bool DefaultAddress { get; set; }
        
        [JsonIgnore]
        public string Name => ($"{Alias} ({Street} {Number})").ToUpper();

        /// <summary>
        /// Starts from Name, so only that prefix is upper-case. The remaining parts keep their
        /// stored case and are joined with spaces and commas.
        /// </summary>
        [JsonIgnore]
        public string Full => Name + " " + Number + " " + Interior + ", " + Suburb + ", " + City + ", " + State + ", " + ZipCode;

        [JsonIgnore]
        public Color Background { get => _background; set => SetProperty(ref _background, value); }
        /// <summary>
        /// Starts white, so assigning white again raises no event because SetProperty sees no
        /// change.
        /// </summary>
        Color _background = Color.White;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            // Equal values return false with no write and no event. Otherwise the field is written
            // before the callback and the notification run, so handlers already read the new
            // value.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
