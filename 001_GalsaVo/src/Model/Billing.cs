/*
 * Holds one client billing profile as exchanged in JSON: name, business name, Rfc fields, fiscal
 * address with cross streets, email and a default flag. It also has a Background color for views.
 * Only Background raises PropertyChanged. Its setter goes through SetProperty, which skips equal
 * values and otherwise stores the value and calls OnPropertyChanged with the name supplied by
 * CallerMemberName.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace GalsaVo.Model
{
    public class Billing : INotifyPropertyChanged
    {
        [JsonProperty("Id")]
        public  int IdBilling { get; set; }

        [JsonProperty("IdClient")]
        public  int IdClient { get; set; }

        [JsonProperty("Name")]
        public  string Name { get; set; }

        [JsonProperty("BusinessName")]
        public  string BusinessName { get; set; }

        [JsonProperty("Rfc")]
        public  string Rfc { get; set; }

        [JsonProperty("Street")]
        public  string Street { get; set; }

        [JsonProperty("Number")]
        public  string Number { get; set; }

        [JsonProperty("Interior")]
        public  string Interior { get; set; }

        [JsonProperty("Suburb")]
        public  string Suburb { get; set; }

        [JsonProperty("BetweenStreet1")]
        public  string BetweenStreet1 { get; set; }

        [JsonProperty("BetweenStreet2")]
        public  string BetweenStreet2 { get; set; }

        [JsonProperty("ZipCode")]
        public  string ZipCode { get; set; }

        [JsonProperty("City")]
        public  string City { get; set; }

        [JsonProperty("State")]
        public  string State { get; set; }

        [JsonProperty("Email")]
        public  string Email { get; set; }

        [JsonProperty("DefaultAddress")]
        public  bool DefaultAddress { get; set; }
       
        [JsonProperty("RfcType")]
        public  string RfcType { get; set; }

        [JsonIgnore]
        public  Color Background { get => _background; set => SetProperty(ref _background, value); }
        /// <summary>
        /// Defaults to white, so the first notification happens only when a different color is
        /// assigned.
        /// </summary>
        Color _background = Color.White;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copies the handler to a local before the null check, so a handler removed between
            // the check and the call cannot cause a null invocation.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            System.Action onChanged = null)
        {
            // Uses the default comparer for T, so two equal Color values count as no change. On a
            // change, the optional onChanged callback runs before listeners are notified, and the
            // method returns true.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
