/*
 * Wraps an inner Xamarin.Forms Picker named ItemPicker in a content view that also exposes frame,
 * title and icon bindable properties. The list properties ItemsSource, ItemDisplayBinding,
 * SelectedItem and SelectedIndex are passed down into ItemPicker by property-changed callbacks, so
 * callers bind to this view instead of the inner picker. Selections flow back the other way. The
 * constructor subscribes to ItemPicker's SelectedIndexChanged, and that handler copies the chosen
 * item and index into this view's two-way properties before raising this view's own
 * SelectedIndexChanged.
 */
using System;
using System.Collections;
using GalsaVo.Controls.ui.Increased;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Controls.ui
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlnotroPicker : ContentView
    {
        #region BindableProperty
        /// <summary>
        /// The styling properties in this group only store values through GetValue and SetValue.
        /// This class never reads them back itself; the only exception is the constructor, which
        /// sets FrameHeight.
        /// </summary>
        public static readonly BindableProperty BgColor = BindableProperty.Create(propertyName: "FrameBackgroundColor", typeof(Color), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty BorderColor = BindableProperty.Create(propertyName: "FrameBorderColor", typeof(Color), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty LabelColorText = BindableProperty.Create(propertyName: "LabelColor", typeof(Color), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.OneWay);



        public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(string), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty IconRightProperty = BindableProperty.Create("IconRight", typeof(string), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty IconFontFamilyProperty = BindableProperty.Create("IconFontFamily", typeof(string), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty TitleColorProperty = BindableProperty.Create("TitleColor", typeof(Color), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty HideLeftIconProperty = BindableProperty.Create("HideLeftIcon", typeof(bool), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Defaults to true, so HideRightIcon reads true unless a caller sets it; HideLeftIcon has
        /// no such default.
        /// </summary>
        public static readonly BindableProperty HideRightIconProperty = BindableProperty.Create("HideRightIcon", typeof(bool), typeof(AlnotroPicker), true, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty FrameHeightProperty = BindableProperty.Create("FrameHeight", typeof(double), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.OneWay);


        /// <summary>
        /// This property and the next three have property-changed callbacks that forward each new
        /// value into ItemPicker. A bindable property runs its callback only when the stored value
        /// actually changes.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(propertyName: "ItemsSource", typeof(IList), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldVal, newVal) => ((AlnotroPicker)bindable).OnItemsSourceChanged((IList)newVal));

        public static readonly BindableProperty ItemDisplayBindingProperty = BindableProperty.Create(propertyName: "ItemDisplayBinding", typeof(string), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) => ((AlnotroPicker)bindable).OnItemDisplayBindingChanged((string)newVal));

        /// <summary>
        /// Two-way, so a selection made in the inner picker is written back to whatever is bound
        /// here.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(propertyName: "SelectedItem", typeof(object), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) => ((AlnotroPicker)bindable).OnSelectedItemChanged(newVal));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(propertyName: "SelectedIndex", typeof(int), typeof(AlnotroPicker), null, defaultBindingMode: BindingMode.TwoWay,
           propertyChanged: (bindable, oldVal, newVal) => ((AlnotroPicker)bindable).OnSelectedIndexChanged((int)newVal));
        #endregion

        #region events
        public event EventHandler ClickedLeft;
        public event EventHandler ClickedRight;


        /// <summary>
        /// Raised only after SelectedItem and SelectedIndex have been updated, and it passes the
        /// inner picker as the sender.
        /// </summary>
        public event EventHandler SelectedIndexChanged;
        #endregion
        #region Properties

        public Color FrameBackgroundColor
        {
            get => (Color)GetValue(BgColor);
            set => SetValue(BgColor, value);
        }

        public Color FrameBorderColor
        {
            get => (Color)GetValue(BorderColor);
            set => SetValue(BorderColor, value);
        }

        public Color LabelColor
        {
            get => (Color)GetValue(LabelColorText);
            set => SetValue(LabelColorText, value);
        }

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public string IconRight
        {
            get => (string)GetValue(IconRightProperty);
            set => SetValue(IconRightProperty, value);
        }

        public string IconFontFamily
        {
            get => (string)GetValue(IconFontFamilyProperty);
            set => SetValue(IconFontFamilyProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        public Color TitleColor
        {
            get => (Color)GetValue(TitleColorProperty);
            set => SetValue(TitleColorProperty, value);
        }


        public bool HideLeftIcon
        {
            get => (bool)GetValue(HideLeftIconProperty);
            set => SetValue(HideLeftIconProperty, value);
        }

        public bool HideRightIcon
        {
            get => (bool)GetValue(HideRightIconProperty);
            set => SetValue(HideRightIconProperty, value);
        }

        public double FrameHeight
        {
            get => (double)GetValue(FrameHeightProperty);
            set => SetValue(FrameHeightProperty, value);
        }
        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// Hands ItemPicker the same list instance, so the index-based lookup in
        /// ItemPicker_SelectedIndexChanged reads from the list the picker shows.
        /// </summary>
        void OnItemsSourceChanged(IList list)
        {
            ItemPicker.ItemsSource = list;
        }
        public string ItemDisplayBinding
        {
            get { return (string)GetValue(ItemDisplayBindingProperty); }
            set { SetValue(ItemDisplayBindingProperty, value); }
        }
        void OnItemDisplayBindingChanged(string newvalue)
        {
            // The string is a binding path: for example, "Name" makes each entry show that item's
            // Name property. Every change builds a fresh Binding.
            ItemPicker.ItemDisplayBinding = new Binding(newvalue);
        }
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        void OnSelectedItemChanged(object obj)
        {
            ItemPicker.SelectedItem = obj;
        }


        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// If the index differs, ItemPicker raises SelectedIndexChanged and
        /// ItemPicker_SelectedIndexChanged runs. That handler then writes back the index
        /// SelectedIndex already holds, so this callback does not run again.
        /// </summary>
        void OnSelectedIndexChanged(int index)
        {
            ItemPicker.SelectedIndex = index;
        }
        #endregion
        public AlnotroPicker()
        {
            InitializeComponent();
            // Set after InitializeComponent; this gives the control a starting height of 40
            // instead of the property's own default.
            this.FrameHeight = 40;
            // ItemPicker is created by InitializeComponent, so this subscription must come after
            // that call.
            ItemPicker.SelectedIndexChanged += ItemPicker_SelectedIndexChanged;

        }

        void ItemPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 (no selection) or one past the last item gives null. With 3 items,
            // index 2 maps to ItemsSource[2] and index 3 maps to null. The bounds are checked
            // against ItemPicker.Items, but the item itself is read from ItemsSource.
            SelectedItem = ItemPicker.SelectedIndex < 0 || ItemPicker.SelectedIndex > ItemPicker.Items.Count - 1 ? null : ItemsSource[ItemPicker.SelectedIndex];
            // Both properties are updated before the event below fires, so its handlers already
            // see the new SelectedItem and SelectedIndex.
            SelectedIndex = ItemPicker.SelectedIndex;
            SelectedIndexChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Focusing a Xamarin.Forms Picker brings up its selection list, so this tap handler opens
        /// the inner picker.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ItemPicker.Focus();
        }
    }
}
