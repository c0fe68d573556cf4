/*
 * Declares the bindable properties of the AlnotroEntry control and its constructor, which builds
 * the XAML layout through InitializeComponent. Each property is registered once per type with
 * BindableProperty.Create, under the name passed as its first argument. Nearly all of them default
 * to two-way binding, so a value changed inside the control is written back to the bound source as
 * well as read from it. The static fields are initialised before any instance is built, so they
 * are ready when the layout first binds to them.
 */
using GalsaVo.Controls.ui.Increased;
using Xamarin.Forms;

namespace GalsaVo.Controls.ui
{
    public partial class AlnotroEntry
    {
        /// <summary>
        /// The registered name here is the literal "IsEntryDisabled" rather than a nameof
        /// expression. The fourth argument, false, is the default value, and BindingMode.TwoWay is
        /// passed by position as the default binding mode.
        /// </summary>
        public static readonly BindableProperty IsDisabledEntryProperty = BindableProperty.Create("IsEntryDisabled", typeof(bool), typeof(AlnotroEntry), false, BindingMode.TwoWay);
        /// <summary>
        /// Properties registered without a default value start at the default of their return type.
        /// For a Color that is the struct default, for a string it is null, and for bool, double
        /// and int it is false or zero.
        /// </summary>
        public static readonly BindableProperty BgColor = BindableProperty.Create(nameof(FrameBackgroundColor), typeof(Color), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty BorderColor = BindableProperty.Create(nameof(FrameBorderColor), typeof(Color), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty LabelColorText = BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IsPasswordEntry = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IconRightProperty = BindableProperty.Create(nameof(IconRight), typeof(string), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IconFontFamilyProperty = BindableProperty.Create(nameof(IconFontFamily), typeof(string), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IsSpellCheckEnabledProperty = BindableProperty.Create(nameof(IsSpellCheckEnabled), typeof(bool), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IsTextPredictionEnabledProperty = BindableProperty.Create(nameof(IsTextPredictionEnabled), typeof(bool), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty HideLeftIconProperty = BindableProperty.Create(nameof(HideLeftIcon), typeof(bool), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// HideRightIcon, HideLeftImage and HideRightImage default to true, while HideLeftIcon
        /// defaults to false. So, with nothing set, only the left icon is not hidden.
        /// </summary>
        public static readonly BindableProperty HideRightIconProperty = BindableProperty.Create(nameof(HideRightIcon), typeof(bool), typeof(AlnotroEntry), true, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty HideLeftImageProperty = BindableProperty.Create(nameof(HideLeftImage), typeof(bool), typeof(AlnotroEntry), true, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty HideRightImageProperty = BindableProperty.Create(nameof(HideRightImage), typeof(bool), typeof(AlnotroEntry), true, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty LeftImageProperty = BindableProperty.Create(nameof(LeftImage), typeof(ImageSource), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty RightImageProperty = BindableProperty.Create(nameof(RightImage), typeof(ImageSource), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty FrameHeightProperty = BindableProperty.Create(nameof(FrameHeight), typeof(double), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// The default of int.MaxValue means the length is effectively unbounded until a caller
        /// sets a smaller value.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(AlnotroEntry), int.MaxValue, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty ForceNumericProperty = BindableProperty.Create(nameof(ForceNumeric), typeof(bool), typeof(AlnotroEntry), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// The cast to float is required because BindableProperty.Create checks that the default
        /// value matches the return type. A plain int 25 would fail that check and throw when the
        /// type is first used.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(AlnotroEntry), (float)25,defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// InitializeComponent loads the control's XAML and creates its named elements, so it must
        /// run before any of them are used.
        /// </summary>
        public AlnotroEntry() => InitializeComponent();
    }
}
