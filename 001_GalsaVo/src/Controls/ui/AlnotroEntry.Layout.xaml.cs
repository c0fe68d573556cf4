/*
 * Builds this control's view tree in code: a frame holding a five-column grid, with icon and image
 * columns on each side and the entry stack in the middle star column. The side columns get their
 * widths from the Hide flags through IsVisibleToGridLength. Every view binds to this control's own
 * properties. Font sizes are computed once by running OnScreenSize against a minimal service
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using OnScreenSizeMarkup.Forms;
using GalsaVo.Controls.ui.Increased;
using GalsaVo.Converters;

namespace GalsaVo.Controls.ui
{
    public partial class AlnotroEntry : ContentView
    {
        // The named views this layout assigns (what x:Name would declare in XAML).
        private AlnotroEntry @this;
        private Frame AlnotroEntryFrame;
        /// <summary>
        /// Widths come from the bound Hide flags, not fixed sizes.
        /// </summary>
        private ColumnDefinition ColumnLeftIcon, ColumnLeftImage, ColumnRightImage, ColumnRightIcon;
        private Image LeftImageElement, RightImageElement;
        private EntryIncreased ItemEntry;
        private Xamarin.Forms.Label LabelEntry, RightIconLabel;

        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            var isVisibleToGridLength = new IsVisibleToGridLengthConverter();
            var nullToVisibilityConverter = new NullToVisibilityConverter();
            Resources = new ResourceDictionary
            {
                { "inverter", inverter },
                { "IsVisibleToGridLength", isVisibleToGridLength },
                { "NullToVisibilityConverter", nullToVisibilityConverter },
            };

            this.@this = this;
            if (StyleId == null)
                StyleId = "this";

            var frame = AlnotroEntryFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(2),
                HasShadow = false,
                Padding = new Thickness(5),
            };
            frame.SetBinding(Frame.BorderColorProperty, new Binding("FrameBorderColor", source: this));
            frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("FrameBackgroundColor", source: this));
            frame.SetBinding(Frame.CornerRadiusProperty, new Binding("CornerRadius", source: this));
            frame.SetBinding(VisualElement.HeightRequestProperty, new Binding("FrameHeight", source: this));

            var grid = new Grid { BackgroundColor = Color.Transparent };
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += OnSearchAreaClicked;
            grid.GestureRecognizers.Add(tapGesture);

            ColumnLeftIcon = new ColumnDefinition();
            ColumnLeftIcon.SetBinding(ColumnDefinition.WidthProperty, new Binding("HideLeftIcon", converter: isVisibleToGridLength, source: this));
            grid.ColumnDefinitions.Add(ColumnLeftIcon);

            ColumnLeftImage = new ColumnDefinition();
            ColumnLeftImage.SetBinding(ColumnDefinition.WidthProperty, new Binding("HideLeftImage", converter: isVisibleToGridLength, source: this));
            grid.ColumnDefinitions.Add(ColumnLeftImage);

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            ColumnRightImage = new ColumnDefinition();
            ColumnRightImage.SetBinding(ColumnDefinition.WidthProperty, new Binding("HideRightImage", converter: isVisibleToGridLength, source: this));
            grid.ColumnDefinitions.Add(ColumnRightImage);

            ColumnRightIcon = new ColumnDefinition();
            ColumnRightIcon.SetBinding(ColumnDefinition.WidthProperty, new Binding("HideRightIcon", converter: isVisibleToGridLength, source: this));
            grid.ColumnDefinitions.Add(ColumnRightIcon);

            var leftIconLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            Grid.SetColumn(leftIconLabel, 0);
            leftIconLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Icon", source: this));
            leftIconLabel.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("LabelColor", source: this));
            leftIconLabel.SetBinding(Xamarin.Forms.Label.FontFamilyProperty, new Binding("IconFontFamily", source: this));
            leftIconLabel.FontSize = ScreenSize(leftIconLabel, Xamarin.Forms.Label.FontSizeProperty, "15", "24");
            grid.Children.Add(leftIconLabel);

            LeftImageElement = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(3, 8),
                StyleId = "LeftImageElement",
            };
            Grid.SetColumn(LeftImageElement, 1);
            LeftImageElement.SetBinding(Image.SourceProperty, new Binding("LeftImage", source: this));
            grid.Children.Add(LeftImageElement);

            var entryStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetColumn(entryStack, 2);

            var captionLabel = new Label
            {
                FontSize = 12,
                TextType = TextType.Html,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0),
            };
            captionLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Label", source: this));
            captionLabel.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("LabelColor", source: this));
            captionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Label", converter: nullToVisibilityConverter, source: this));
            entryStack.Children.Add(captionLabel);

            ItemEntry = new EntryIncreased
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Keyboard = Keyboard.Create(KeyboardFlags.None),
                StyleId = "ItemEntry",
            };
            ItemEntry.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEntryDisabled", converter: inverter, source: this));
            ItemEntry.SetBinding(InputView.IsSpellCheckEnabledProperty, new Binding("IsSpellCheckEnabled", source: this));
            ItemEntry.SetBinding(Entry.IsTextPredictionEnabledProperty, new Binding("IsTextPredictionEnabled", source: this));
            ItemEntry.SetBinding(Entry.IsPasswordProperty, new Binding("IsPassword", source: this));
            ItemEntry.SetBinding(Entry.PlaceholderProperty, new Binding("Placeholder", source: this));
            ItemEntry.SetBinding(Entry.PlaceholderColorProperty, new Binding("PlaceholderColor", source: this));
            ItemEntry.SetBinding(Entry.TextProperty, new Binding("Value", BindingMode.TwoWay, source: this));
            ItemEntry.SetBinding(InputView.MaxLengthProperty, new Binding("MaxLength", BindingMode.TwoWay, source: this));
            ItemEntry.Completed += EntryIncreased_Completed;
            ItemEntry.FontSize = ScreenSize(ItemEntry, Entry.FontSizeProperty, "13", "15");
            ItemEntry.TextChanged += ItemEntry_TextChanged;
            ItemEntry.Margin = new OnPlatform<Thickness>
            {
                Platforms =
                {
                    new On { Platform = new List<string> { Device.Android }, Value = new Thickness(0) },
                },
            };
            entryStack.Children.Add(ItemEntry);

            LabelEntry = new Label
            {
                TextColor = (Color)Application.Current.Resources["PlaceHolderColor"],
                StyleId = "LabelEntry",
            };
            LabelEntry.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEntryDisabled", source: this));
            LabelEntry.FontSize = ScreenSize(LabelEntry, Xamarin.Forms.Label.FontSizeProperty, "13", "15");
            LabelEntry.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Placeholder", source: this));
            entryStack.Children.Add(LabelEntry);

            grid.Children.Add(entryStack);

            RightImageElement = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(3, 8),
                StyleId = "RightImageElement",
            };
            Grid.SetColumn(RightImageElement, 3);
            RightImageElement.SetBinding(Image.SourceProperty, new Binding("RightImage", source: this));
            grid.Children.Add(RightImageElement);

            RightIconLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 24,
                Margin = new Thickness(0, 0, 15, 0),
                StyleId = "RightIconLabel",
            };
            Grid.SetColumn(RightIconLabel, 4);
            RightIconLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("IconRight", source: this));
            RightIconLabel.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("LabelColor", source: this));
            RightIconLabel.SetBinding(Xamarin.Forms.Label.FontFamilyProperty, new Binding("IconFontFamily", source: this));
            grid.Children.Add(RightIconLabel);

            frame.Content = grid;
            this.Content = frame;
        }

        /// <summary>
        /// Returns a fixed double ("small" or "defaultSize") that is assigned directly, so it is
        /// not re-evaluated later.
        /// </summary>
        private static double ScreenSize(BindableObject target, BindableProperty property, string small, string defaultSize)
        {
            var onScreenSize = new OnScreenSize { Small = small, DefaultSize = defaultSize };
            return (double)((IMarkupExtension)onScreenSize).ProvideValue(new MarkupTarget(target, property));
        }

        private sealed class MarkupTarget : IServiceProvider, IProvideValueTarget
        {
            public MarkupTarget(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType)
            {
                // Only IProvideValueTarget is answered, so the extension sees just the target
                // object and property.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
