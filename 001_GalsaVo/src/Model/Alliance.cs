/*
 * Describes one alliance entry loaded from JSON and adds two display flags, ShowImage and
 * ShowDescription, that a view can toggle and observe. The flags are left out of JSON. Each flag's
 * setter goes through SetProperty, which notifies only when the value actually changes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalsaVo.Model
{
    public class Alliance : INotifyPropertyChanged
    {
        [JsonProperty("Id")]
        public long Id { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("ImageLink")]
        public Uri ImageLink { get; set; }

        [JsonProperty("Order")]
        public long Order { get; set; }

        [JsonProperty("Place")]
        public string Place { get; set; }

        [JsonProperty("Type")]
        public string Type { get; set; }

        [JsonIgnore]
        public bool ShowImage { get => _showImage; set => SetProperty(ref _showImage, value); }

        [JsonIgnore]
        public bool ShowDescription 
        {
            get => _showDescription; 
            set => SetProperty(ref _showDescription, value); 
        }

        /// <summary>
        /// A new entry shows its image and hides its description until one of the flags is set.
        /// </summary>
        bool _showImage = true;
        bool _showDescription;

        #region INotifyPropertyChangedImplementation

        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            // Returns false without writing or notifying when the new value equals the stored one.
            // So setting ShowDescription to false on a new entry raises nothing, while setting it
            // to true raises one PropertyChanged for "ShowDescription".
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
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
