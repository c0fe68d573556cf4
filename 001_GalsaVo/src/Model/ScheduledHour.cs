/*
 * Represents one selectable time slot with an id, start and end times, and view-state properties.
 * HourString formats the slot, so 9:00 to 11:30 reads "09:00 - 11:30 HRS". CornerRadius,
 * BorderColor, TextColor and Icon change through SetProperty, which notifies bound views only on a
 * real change. The color fields read GrisSistema and GrisDark from Application.Current.Resources
 * when an instance is built, so construction needs a running Xamarin.Forms application that holds
 * those keys.
 */
using Xamarin.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalsaVo.Model
{
    public class ScheduledHour : INotifyPropertyChanged
    {
        public int Id { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }

        [JsonIgnore]
        public string HourString { get => $"{StartTime:hh\\:mm} - {EndTime:hh\\:mm} HRS"; }

        [JsonIgnore]
        CornerRadius _cornerRadius;
        public CornerRadius CornerRadius
        {
            get { return _cornerRadius; }
            set
            {
                SetProperty(ref _cornerRadius, value);
            }
        }

        [JsonIgnore]
        Color _borderColor = (Color)Xamarin.Forms.Application.Current.Resources["GrisSistema"];
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                SetProperty(ref _borderColor, value);
            }
        }

        [JsonIgnore]
        Color _textColor = (Color)Xamarin.Forms.Application.Current.Resources["GrisDark"];
        public Color TextColor
        {
            get { return _textColor; }
            set
            {
                SetProperty(ref _textColor, value);
            }
        }

        [JsonIgnore]
        string _icon = "scheduledorder_question.png";
        public string Icon
        {
            get { return _icon; }
            set
            {
                SetProperty(ref _icon, value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and notifies nothing when the value is equal under default equality.
        /// Otherwise it stores the value, runs onChanged, then raises PropertyChanged for the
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
    }
}
