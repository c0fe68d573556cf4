/*
 * A Xamarin.Forms composite view that exposes date, label, icon, placeholder, colour and frame
 * settings as bindable properties, which its XAML part and consuming pages can bind to or style.
 * Each CLR property is a thin wrapper that stores and reads its value through GetValue and
 * SetValue on the matching static field. The constructor builds the XAML tree, sets a default
 * height and raises ClickedRight when the right icon label is tapped. On Android, each layout pass
 * also pulls the inner entry upward whenever a label is present.
 */
using System;
using GalsaVo.Controls.ui.Increased;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Controls.ui
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlnotroDatePicker : ContentView
    {
        public event EventHandler ClickedLeft;
        /// <summary>
        /// Raised from the tap recognizer attached to RightIconLabel in the constructor, with the
        /// sender set to this control.
        /// </summary>
        public event EventHandler ClickedRight;
        /// <summary>
        /// The registered name "FrameBackgroundColor" differs from the field name BgColor; the
        /// wrapper property below carries the registered name, so XAML and bindings use
        /// FrameBackgroundColor.
        /// </summary>
        public static readonly BindableProperty BgColor = BindableProperty.Create("FrameBackgroundColor", typeof(Color), typeof(AlnotroDatePicker));
        public static readonly BindableProperty BorderColor = BindableProperty.Create("FrameBorderColor", typeof(Color), typeof(AlnotroDatePicker));
        public static readonly BindableProperty LabelProperty = BindableProperty.Create("Label", typeof(string), typeof(AlnotroDatePicker));
        public static readonly BindableProperty LabelColorText = BindableProperty.Create("LabelColor", typeof(Color), typeof(AlnotroDatePicker));
        public static readonly BindableProperty IsPasswordEntry = BindableProperty.Create("IsPassword", typeof(bool), typeof(AlnotroDatePicker));
        public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(string), typeof(AlnotroDatePicker));
        public static readonly BindableProperty IconRightProperty = BindableProperty.Create("IconRight", typeof(string), typeof(AlnotroDatePicker));
        public static readonly BindableProperty IconFontFamilyProperty = BindableProperty.Create("IconFontFamily", typeof(string), typeof(AlnotroDatePicker));

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(AlnotroDatePicker));
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create("PlaceholderColor", typeof(Color), typeof(AlnotroDatePicker));
        /// <summary>
        /// No default is passed, so Value starts at the default DateTime (DateTime.MinValue) until
        /// a binding or caller sets it.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(DateTime), typeof(AlnotroDatePicker));
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create("Keyboard", typeof(Keyboard), typeof(AlnotroDatePicker));
        public static readonly BindableProperty IsSpellCheckEnabledProperty = BindableProperty.Create("IsSpellCheckEnabled", typeof(bool), typeof(AlnotroDatePicker));
        public static readonly BindableProperty IsTextPredictionEnabledProperty = BindableProperty.Create("IsTextPredictionEnabled", typeof(bool), typeof(AlnotroDatePicker));
        public static readonly BindableProperty HideLeftIconProperty = BindableProperty.Create("HideLeftIcon", typeof(bool), typeof(AlnotroDatePicker), null);
        /// <summary>
        /// Defaults to true, so the right icon starts hidden unless a consumer sets HideRightIcon
        /// to false.
        /// </summary>
        public static readonly BindableProperty HideRightIconProperty = BindableProperty.Create("HideRightIcon", typeof(bool), typeof(AlnotroDatePicker), true);
        public static readonly BindableProperty FrameHeightProperty = BindableProperty.Create("FrameHeight", typeof(double), typeof(AlnotroDatePicker));
        /// <summary>
        /// The f suffix keeps the default a float, matching the declared return type, so
        /// CornerRadius reads 25 until overridden.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(float), typeof(AlnotroEntry), 25.0f);
        /// <summary>
        /// Like HideRightIcon, this defaults to true, so the left image is hidden until explicitly
        /// enabled.
        /// </summary>
        public static readonly BindableProperty HideLeftImageProperty = BindableProperty.Create("HideLeftImage", typeof(bool), typeof(AlnotroDatePicker), true);
        public static readonly BindableProperty LeftImageProperty = BindableProperty.Create("LeftImage", typeof(ImageSource), typeof(AlnotroDatePicker));


        public Color FrameBackgroundColor
        {
            get { return (Color)GetValue(BgColor); }
            set { SetValue(BgColor, value); }
        }

        public Color FrameBorderColor
        {
            get { return (Color)GetValue(BorderColor); }
            set { SetValue(BorderColor, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public Color LabelColor
        {
            get { return (Color)GetValue(LabelColorText); }
            set { SetValue(LabelColorText, value); }
        }

        public bool IsPassword
        {
            get { return (bool)GetValue(IsPasswordEntry); }
            set { SetValue(IsPasswordEntry, value); }
        }

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public string IconRight
        {
            get { return (string)GetValue(IconRightProperty); }
            set { SetValue(IconRightProperty, value); }
        }

        public string IconFontFamily
        {
            get { return (string)GetValue(IconFontFamilyProperty); }
            set { SetValue(IconFontFamilyProperty, value); }
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public Color PlaceholderColor
        {
            get { return (Color)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value); }
        }

        public DateTime Value
        {
            // The cast to DateTime is sound because the property is registered with
            // typeof(DateTime) and starts from a DateTime default rather than null.
            get { return (DateTime)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        public bool IsSpellCheckEnabled
        {
            get { return (bool)GetValue(IsSpellCheckEnabledProperty); }
            set { SetValue(IsSpellCheckEnabledProperty, value); }
        }

        public bool IsTextPredictionEnabled
        {
            get { return (bool)GetValue(IsTextPredictionEnabledProperty); }
            set { SetValue(IsTextPredictionEnabledProperty, value); }
        }


        public bool HideLeftIcon
        {
            get { return (bool)GetValue(HideLeftIconProperty); }
            set { SetValue(HideLeftIconProperty, value); }
        }

        public bool HideRightIcon
        {
            get { return (bool)GetValue(HideRightIconProperty); }
            set { SetValue(HideRightIconProperty, value); }
        }

        public double FrameHeight
        {
            get { return (double)GetValue(FrameHeightProperty); }
            set { SetValue(FrameHeightProperty, value); }
        }

        public float CornerRadius
        {
            get { return (float)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public bool HideLeftImage
        {
            get { return (bool)GetValue(HideLeftImageProperty); }
            set { SetValue(HideLeftImageProperty, value); }
        }

        public ImageSource LeftImage
        {
            get { return (ImageSource)GetValue(LeftImageProperty); }
            set { SetValue(LeftImageProperty, value); }
        }
        /// <summary>
        /// Wires the generated XAML fields first, because RightIconLabel and ItemEntry are used
        /// below and in the layout handler.
        /// </summary>
        public AlnotroDatePicker()
        {
            InitializeComponent();
            // Set after InitializeComponent as an instance value, so it replaces the registered
            // default of 0. Attributes on a consuming page are applied after the constructor runs,
            // so they can still override this 40.
            FrameHeight = 40;
            // A single tap on the right icon label runs the command, which forwards the tap to
            // ClickedRight subscribers.
            RightIconLabel.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command(() =>
                {
                    // The null-conditional call means a tap with no subscribers does nothing
                    // instead of throwing.
                    ClickedRight?.Invoke(this, EventArgs.Empty);
                })
            });
            // LayoutChanged fires on every layout pass, so the handler runs repeatedly; it assigns
            // the same margin each time, so repeated runs give the same result.
            LayoutChanged += AlnotroEntry_LayoutChanged;

        }

        private void AlnotroEntry_LayoutChanged(object sender, EventArgs e)
        {
            // Both conditions must hold, so iOS or any other platform, or an empty or null Label,
            // leaves ItemEntry's margin untouched. Once set, the margin stays as it is even if
            // Label is later cleared, because no branch here changes it back.
            if (Device.RuntimePlatform == Device.Android && !string.IsNullOrEmpty(Label))
            {
                // Thickness takes left, top, right, bottom, so (0, -19, 0, 0) moves ItemEntry up
                // by 19 units and leaves the other sides unchanged.
                ItemEntry.Margin = new Thickness(0, -19, 0, 0);
            }
        }
    }
}
