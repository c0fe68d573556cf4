/*
 * Content view exposing Title, Detail and IsChecked as bindable properties, stored through
 * SetValue and GetValue so they can take part in data binding. The constructor builds the
 * XAML-defined layout with InitializeComponent. A tap flips IsChecked, and a toggle of the switch
 * is relayed to outside subscribers through the OnToggled event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabeledSwitch : ContentView
    {
        public event ToggledHandler OnToggled;
        public delegate void ToggledHandler(object sender, ToggledEventArgs e);

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
                "Title",
                typeof(string),
                typeof(LabeledSwitch),
                null,
                propertyChanged: null);

        public static readonly BindableProperty DetailProperty =
            BindableProperty.Create(
                "Detail",
                typeof(string),
                typeof(LabeledSwitch),
                null,
                propertyChanged: null);

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(
                "IsChecked",
                typeof(bool),
                typeof(LabeledSwitch),
                null,
                propertyChanged: null);


        public string Title
        {
            set => SetValue(TitleProperty, value);
            get => (string)GetValue(TitleProperty);
        }

        public string Detail
        {
            set => SetValue(DetailProperty, value);
            get => (string)GetValue(DetailProperty);
        }

        public bool IsChecked
        {
            set => SetValue(IsCheckedProperty, value);
            get => (bool)GetValue(IsCheckedProperty);
        }

        public LabeledSwitch() => InitializeComponent();

        /// <summary>
        /// Inverts the stored value, e.g. false becomes true, going through SetValue so listeners
        /// on IsCheckedProperty see the change.
        /// </summary>
        void OnTapped(object sender, EventArgs e) => IsChecked = !IsChecked;

        /// <summary>
        /// Relays the original sender and event args unchanged; nothing happens if no handler is
        /// subscribed.
        /// </summary>
        void Switch_Toggled(object sender, ToggledEventArgs e) => OnToggled?.Invoke(sender, e);
    }
}
