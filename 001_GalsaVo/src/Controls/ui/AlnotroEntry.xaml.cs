/*
 * A text-input view that wraps an inner entry in a frame, with an optional label, right-hand icon
 * and images. Each bindable property stores its value, and most of them also register a change
 * callback that copies the new value onto a named child: the frame, the label, the inner entry or
 * a grid column. These callbacks run only when a value actually changes, so a property left at its
 * default never reaches its child through them. Several Hide* callbacks write the same frame
 * Padding, so the one changed last decides it. Taps and entry activity are re-raised as the view's
 * own events, and Keyboard is pushed to the inner entry on each layout change rather than by a
 * callback.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Controls.ui
{
    public partial class AlnotroEntry : ContentView
    {
        /// <summary>
        /// Registered under the CLR wrapper's name, so the layout's bindings to "IsEntryDisabled" hear its changes.
        /// </summary>
        public static readonly BindableProperty IsDisabledEntryProperty = BindableProperty.Create(nameof(IsEntryDisabled), typeof(bool), typeof(AlnotroEntry), false);
        public bool IsEntryDisabled
        {
            get { return (bool)GetValue(IsDisabledEntryProperty); }
            set { SetValue(IsDisabledEntryProperty, value); }
        }
        /// <summary>
        /// Mirrors the value onto the frame's BackgroundColor; the frame keeps no separate link to
        /// this property.
        /// </summary>
        public static readonly BindableProperty BgColor = BindableProperty.Create(nameof(FrameBackgroundColor), typeof(Color), typeof(AlnotroEntry), Color.Transparent, propertyChanged: (d, o, n) => ((AlnotroEntry)d).AlnotroEntryFrame.BackgroundColor = (Color)n);
        public Color FrameBackgroundColor
        {
            get { return (Color)GetValue(BgColor); }
            set { SetValue(BgColor, value); }
        }

        public static readonly BindableProperty BorderColor = BindableProperty.Create(nameof(FrameBorderColor), typeof(Color), typeof(AlnotroEntry), Color.LightGray, propertyChanged: (d, o, n) => ((AlnotroEntry)d).AlnotroEntryFrame.BorderColor = (Color)n);
        public Color FrameBorderColor
        {
            get { return (Color)GetValue(BorderColor); }
            set { SetValue(BorderColor, value); }
        }

        /// <summary>
        /// A null or empty label hides the label element as well as clearing its text, so the label
        /// takes no space.
        /// </summary>
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(AlnotroEntry), string.Empty, propertyChanged: (d, o, n) => { ((AlnotroEntry)d).LabelEntry.Text = (string)n; ((AlnotroEntry)d).LabelEntry.IsVisible = !string.IsNullOrEmpty((string)n); });
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public static readonly BindableProperty LabelColorText = BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(AlnotroEntry), Color.Black, propertyChanged: (d, o, n) => ((AlnotroEntry)d).LabelEntry.TextColor = (Color)n);
        public Color LabelColor
        {
            get { return (Color)GetValue(LabelColorText); }
            set { SetValue(LabelColorText, value); }
        }


        /// <summary>
        /// Forwards to the inner entry's IsPassword so the masking follows this property.
        /// </summary>
        public static readonly BindableProperty IsPasswordEntry = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(AlnotroEntry), false, propertyChanged: (d, o, n) => ((AlnotroEntry)d).ItemEntry.IsPassword = (bool)n);
        public bool IsPassword
        {
            get { return (bool)GetValue(IsPasswordEntry); }
            set { SetValue(IsPasswordEntry, value); }
        }

        /// <summary>
        /// Only stores the value; no callback pushes it to a child, so any effect comes from
        /// something that reads the property.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(AlnotroEntry), string.Empty);
        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Sets only the right icon label's text; showing the icon's column is up to HideRightIcon.
        /// </summary>
        public static readonly BindableProperty IconRightProperty = BindableProperty.Create(nameof(IconRight), typeof(string), typeof(AlnotroEntry), string.Empty, propertyChanged: (d, o, n) => ((AlnotroEntry)d).RightIconLabel.Text = (string)n);
        public string IconRight
        {
            get { return (string)GetValue(IconRightProperty); }
            set { SetValue(IconRightProperty, value); }
        }

        public static readonly BindableProperty IconFontFamilyProperty = BindableProperty.Create(nameof(IconFontFamily), typeof(string), typeof(AlnotroEntry), string.Empty, propertyChanged: (d, o, n) => { ((AlnotroEntry)d).RightIconLabel.FontFamily = (string)n; });
        public string IconFontFamily
        {
            get { return (string)GetValue(IconFontFamilyProperty); }
            set { SetValue(IconFontFamilyProperty, value); }
        }

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(AlnotroEntry), string.Empty, propertyChanged: (d, o, n) => ((AlnotroEntry)d).ItemEntry.Placeholder = (string)n);
        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Besides copying the color to the inner entry, every change attaches the static no-op
        /// handlers to the inner entry's PropertyChanging and PropertyChanged events.
        /// </summary>
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(AlnotroEntry), null, propertyChanged: (d, o, n) => { ((AlnotroEntry)d).ItemEntry.PlaceholderColor = (Color)n; ((AlnotroEntry)d).ItemEntry.PropertyChanging += Item_PropertyChanging; ((AlnotroEntry)d).ItemEntry.PropertyChanged += Item_PropertyChanged; });
        public Color PlaceholderColor
        {
            get { return (Color)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value); }
        }

        /// <summary>
        /// Registered two-way; changes flow from Value into the inner entry's Text, while
        /// ItemEntry_TextChanged only forwards the event and does not write Value.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(AlnotroEntry), string.Empty, BindingMode.TwoWay, propertyChanged: (d, o, n) => ((AlnotroEntry)d).ItemEntry.Text = (string)n);
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// The default depends on the platform: Chat on Android, Default elsewhere. With no change
        /// callback, the value reaches the inner entry only through AlnotroEntry_LayoutChanged.
        /// </summary>
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(AlnotroEntry), Device.RuntimePlatform == Device.Android ? Keyboard.Chat : Keyboard.Default);
        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        /// <summary>
        /// Like IsTextPredictionEnabled below, this only stores the value; nothing in the class
        /// copies it to the inner entry.
        /// </summary>
        public static readonly BindableProperty IsSpellCheckEnabledProperty = BindableProperty.Create(nameof(IsSpellCheckEnabled), typeof(bool), typeof(AlnotroEntry), true);
        public bool IsSpellCheckEnabled
        {
            get { return (bool)GetValue(IsSpellCheckEnabledProperty); }
            set { SetValue(IsSpellCheckEnabledProperty, value); }
        }

        public static readonly BindableProperty IsTextPredictionEnabledProperty = BindableProperty.Create(nameof(IsTextPredictionEnabled), typeof(bool), typeof(AlnotroEntry), true);
        public bool IsTextPredictionEnabled
        {
            get { return (bool)GetValue(IsTextPredictionEnabledProperty); }
            set { SetValue(IsTextPredictionEnabledProperty, value); }
        }

        /// <summary>
        /// The callback acts only when the new value is true; setting false leaves the column width
        /// and padding as they are.
        /// </summary>
        public static readonly BindableProperty HideLeftIconProperty = BindableProperty.Create(nameof(HideLeftIcon), typeof(bool), typeof(AlnotroEntry), true, propertyChanged: (d, o, n) =>
        {
            // True collapses the left icon column and gives the frame 15 units of left and right
            // padding.
            if ((bool)n)
            {
                ((AlnotroEntry)d).AlnotroEntryFrame.Padding = new Thickness(15, 0);
                ((AlnotroEntry)d).ColumnLeftIcon.Width = 0;
            }
        });
        public bool HideLeftIcon
        {
            get { return (bool)GetValue(HideLeftIconProperty); }
            set { SetValue(HideLeftIconProperty, value); }
        }

        /// <summary>
        /// True sets the column width and padding to 0; false sets a 40-unit column and 15 units of
        /// left padding. Example: HideLeftIcon set true gives padding (15,0), and a later
        /// HideRightIcon change to true replaces it with 0.
        /// </summary>
        public static readonly BindableProperty HideRightIconProperty = BindableProperty.Create(nameof(HideRightIcon), typeof(bool), typeof(AlnotroEntry), true, propertyChanged: (d, o, n) => { ((AlnotroEntry)d).ColumnRightIcon.Width = (bool)n ? 0 : 40; ((AlnotroEntry)d).AlnotroEntryFrame.Padding = (bool)n ? new Thickness(0) : new Thickness(15, 0, 0, 0); });
        public bool HideRightIcon
        {
            get { return (bool)GetValue(HideRightIconProperty); }
            set { SetValue(HideRightIconProperty, value); }
        }

        /// <summary>
        /// Works the same way as HideLeftIcon: only true is acted on, and it overwrites the same
        /// shared frame Padding.
        /// </summary>
        public static readonly BindableProperty HideLeftImageProperty = BindableProperty.Create(nameof(HideLeftImage), typeof(bool), typeof(AlnotroEntry), true, propertyChanged: (d, o, n) =>
        {
            if ((bool)n)
            {
                ((AlnotroEntry)d).AlnotroEntryFrame.Padding = new Thickness(15, 0);
                ((AlnotroEntry)d).ColumnLeftImage.Width = 0;
            }
        });
        public bool HideLeftImage
        {
            get { return (bool)GetValue(HideLeftImageProperty); }
            set { SetValue(HideLeftImageProperty, value); }
        }

        /// <summary>
        /// Uses the same width and padding values as HideRightIcon, so changing either one
        /// overwrites the frame padding the other set.
        /// </summary>
        public static readonly BindableProperty HideRightImageProperty = BindableProperty.Create(nameof(HideRightImage), typeof(bool), typeof(AlnotroEntry), true, propertyChanged: (d, o, n) => { ((AlnotroEntry)d).ColumnRightImage.Width = (bool)n ? 0 : 40; ((AlnotroEntry)d).AlnotroEntryFrame.Padding = (bool)n ? new Thickness(0) : new Thickness(15, 0, 0, 0); });
        public bool HideRightImage
        {
            get { return (bool)GetValue(HideRightImageProperty); }
            set { SetValue(HideRightImageProperty, value); }
        }

        /// <summary>
        /// Sets only the image source; the column stays collapsed or open according to
        /// HideLeftImage.
        /// </summary>
        public static readonly BindableProperty LeftImageProperty = BindableProperty.Create(nameof(LeftImage), typeof(ImageSource), typeof(AlnotroEntry), null, propertyChanged: (d, o, n) =>
        {
            ((AlnotroEntry)d).LeftImageElement.Source = (ImageSource)n;
        });
        public ImageSource LeftImage
        {
            get { return (ImageSource)GetValue(LeftImageProperty); }
            set { SetValue(LeftImageProperty, value); }
        }

        public static readonly BindableProperty RightImageProperty = BindableProperty.Create(nameof(RightImage), typeof(ImageSource), typeof(AlnotroEntry), null, propertyChanged: (d, o, n) => ((AlnotroEntry)d).RightImageElement.Source = (ImageSource)n);
        public ImageSource RightImage
        {
            get { return (ImageSource)GetValue(RightImageProperty); }
            set { SetValue(RightImageProperty, value); }
        }

        /// <summary>
        /// Only stores the height; no callback applies it to the frame.
        /// </summary>
        public static readonly BindableProperty FrameHeightProperty = BindableProperty.Create(nameof(FrameHeight), typeof(double), typeof(AlnotroEntry), 40.0);
        public double FrameHeight
        {
            get { return (double)GetValue(FrameHeightProperty); }
            set { SetValue(FrameHeightProperty, value); }
        }

        /// <summary>
        /// int.MaxValue as the default means that, in effect, no limit applies until a smaller
        /// value is set and pushed to the inner entry.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(AlnotroEntry), int.MaxValue, propertyChanged: (d, o, n) => ((AlnotroEntry)d).ItemEntry.MaxLength = (int)n);
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// ForceNumeric is a member of the inner entry's own type, so this property depends on that
        /// element being that type.
        /// </summary>
        public static readonly BindableProperty ForceNumericProperty = BindableProperty.Create(nameof(ForceNumeric), typeof(bool), typeof(AlnotroEntry), false, propertyChanged: (d, o, n) => ((AlnotroEntry)d).ItemEntry.ForceNumeric = (bool)n);
        public bool ForceNumeric
        {
            get { return (bool)GetValue(ForceNumericProperty); }
            set { SetValue(ForceNumericProperty, value); }
        }

        /// <summary>
        /// Stored as float to match the frame's CornerRadius, which the callback assigns directly.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(AlnotroEntry), 0f, propertyChanged: (d, o, n) => ((AlnotroEntry)d).AlnotroEntryFrame.CornerRadius = (float)n);
        public float CornerRadius
        {
            get { return (float)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// ClickedRight is raised by taps on the right icon label or right image, and Click by
        /// OnSearchAreaClicked. Completed and TextChanged are raised by the inner-entry handlers
        /// further down.
        /// </summary>
        public event EventHandler ClickedLeft;
        public event EventHandler ClickedRight;
        public event EventHandler Click;
        public event EventHandler Completed;
        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// Re-raises with this view as sender and empty args, so subscribers never see the element
        /// that was tapped.
        /// </summary>
        private void OnSearchAreaClicked(object sender, EventArgs e)
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        public AlnotroEntry()
        {
            // Must run first: the named children used below and in every change callback are
            // created here.
            InitializeComponent();
            // Both values equal the registered defaults, so these assignments cause no change and
            // MaxLength's callback does not run.
            FrameHeight = 40;
            MaxLength = int.MaxValue;

            //right
            RightIconLabel.GestureRecognizers.Add(new TapGestureRecognizer { NumberOfTapsRequired = 1, Command = new Command(() => { ClickedRight?.Invoke(this, EventArgs.Empty); }) });
            // Like the recognizer on the icon label just above, a single tap raises ClickedRight
            // with this view as sender, so handlers cannot tell which of the two was tapped.
            RightImageElement.GestureRecognizers.Add(new TapGestureRecognizer { NumberOfTapsRequired = 1, Command = new Command(() => { ClickedRight?.Invoke(this, EventArgs.Empty); }) });

            // Keyboard is applied on layout rather than through a property callback, so a value
            // set before the first layout still takes effect.
            this.LayoutChanged += AlnotroEntry_LayoutChanged;
        }

        void AlnotroEntry_LayoutChanged(object sender, EventArgs e)
        {
            // Default is never pushed. On Android the default Chat differs and is applied;
            // elsewhere the inner entry keeps its own keyboard unless another one is set. Setting
            // Keyboard back to Default afterwards leaves the previous keyboard on the inner entry.
            if (Keyboard != Keyboard.Default)
            {
                ItemEntry.Keyboard = Keyboard;
            }
        }

        private void EntryIncreased_Completed(object sender, EventArgs e)
        {
            // A completion with an empty or null Value is swallowed, so subscribers only hear
            // about submissions that have text.
            if (!string.IsNullOrEmpty(Value))
            {
                // Passes on the original sender and args, unlike Click, which substitutes this
                // view.
                Completed?.Invoke(sender, e);
            }
        }

        private void ItemEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Forwards the inner entry's args unchanged, so OldTextValue and NewTextValue come
            // straight from it.
            TextChanged?.Invoke(sender, e);
        }

        // The inner entry's property-change hooks that PlaceholderColor subscribes; nothing else needs to follow them.
        private static void Item_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
        }

        private static void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
    }
}
