/*
 * Maps a JSON loyalty entry (name, description, image link, order and place) and adds two
 * view-only flags, ShowImage and ShowDescription, that JSON never reads or writes. The flags start
 * with the image shown and the description hidden. Their setters go through SetProperty, so
 * PropertyChanged fires only on a real change.
 */
using GalsaVo.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalsaVo.Model
{
    public class Loyalty : INotifyPropertyChanged
    {
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("ImageLink")]
        public Uri ImageLink { get; set; }

        [JsonProperty("Order")]
        public int Order { get; set; }

        [JsonProperty("Place")]
        public string Place { get; set; }

        bool _showImage = true;
        [JsonIgnore]
        public bool ShowImage
        {
            get { return _showImage; }
            set
            {
                SetProperty(ref _showImage, value);
            }
        }

        bool _showDescription = false;
        [JsonIgnore]
        public bool ShowDescription
        {
            get { return _showDescription; }
            set
            {
                SetProperty(ref _showDescription, value);
            }
        }

        /// <summary>
        /// Returns false and notifies nothing when the new value equals the stored one under the
        /// type's default equality. Otherwise it stores the value, runs onChanged, then raises
        /// PropertyChanged with the caller's property name.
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
