/*
 * Builds, in code, the product card view for the home page's item list. LoadDataTemplate assembles
 * a Frame holding an image area, a description and a price row with an add button. Each part binds
 * to properties of the item it is given as binding context: Image, Icon, Description, GrossPrice,
 * FinalPrice, HasDifference and CanAddToCart. Taps on the card or on the add button are routed to
 * handlers on root. Colors and converters come from FindResource, font sizes from ScreenFontSize,
 * and both that helper and the add label's translation run a markup extension through the small
 * ValueTarget service provider.
 */
using GalsaVo.LlamadasWebServices;
using GalsaVo.Models;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using FFImageLoading.Forms;
using OnScreenSizeMarkup.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        private sealed partial class ProductItemTemplate
        {
            /// <summary>
            /// Creates a fresh view tree on every call, so each card gets its own recognizers and
            /// bindings; the object return type matches the Func&lt;object&gt; factory a
            /// DataTemplate accepts.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var itemTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Tapping anywhere on the card's stack raises root's OnItemSelected with the
                // tapped view as sender.
                itemTap.Tapped += root.OnItemSelected;

                var itemStack = new StackLayout
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    WidthRequest = 120,
                    HeightRequest = 50
                };
                itemStack.GestureRecognizers.Add(itemTap);

                // Bound by path only, so the image source comes from the card's binding context; a
                // load failure shows the fixed placeholder image instead.
                var productImage = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    DownsampleToViewSize = false,
                    ErrorPlaceholder = ImageSource.FromUri(new Uri("https://images.example/app/NoDisponible.jpg"))
                };
                productImage.SetBinding(CachedImage.SourceProperty, new Binding("Image"));

                var iconImage = new Image
                {
                    WidthRequest = 25,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start
                };
                // The Icon value goes through the StringToImageSourceConverter resource before it
                // reaches Image.Source.
                iconImage.SetBinding(Image.SourceProperty, new Binding("Icon", converter: (IValueConverter)FindResource("StringToImageSourceConverter")));

                var imageGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 130,
                    Margin = new Thickness(5, 0, 0, 10)
                };
                // Both children sit in the grid's single default cell, so the icon is drawn over
                // the top-left corner of the product image.
                imageGrid.Children.Add(productImage);
                imageGrid.Children.Add(iconImage);
                itemStack.Children.Add(imageGrid);

                var descriptionLabel = new Label
                {
                    TextColor = (Color)FindResource("BrandBlue"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2
                };
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
                // Local values set after this, such as FontSize and FontAttributes, take
                // precedence over the style's setters whatever order they are assigned in.
                descriptionLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
                descriptionLabel.FontSize = ScreenFontSize(descriptionLabel, "10", "10", "10", "10");
                descriptionLabel.FontAttributes = FontAttributes.Bold;
                // The negative top margin pulls the description up by 10 units toward the image
                // grid.
                descriptionLabel.Margin = new Thickness(5, -10, 0, 0);
                itemStack.Children.Add(descriptionLabel);

                var priceGrid = new Grid { HeightRequest = 50 };
                priceGrid.ColumnDefinitions.Add(new ColumnDefinition());
                // The first column takes the remaining width for the prices, while the second is
                // fixed at 40 units for the add button.
                priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

                var pricesStack = new StackLayout
                {
                    Spacing = 0,
                    Margin = new Thickness(5, 0, 0, 5),
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(pricesStack, 0);

                var grossPriceLabel = new Label
                {
                    FontFamily = "Arial",
                    TextDecorations = TextDecorations.Strikethrough,
                    TextColor = (Color)FindResource("GrisDark")
                };
                // The format string treats $ as literal text, so a GrossPrice of 12.5 shows as "De
                // $12.50 MXN", using the current culture's decimal separator.
                grossPriceLabel.SetBinding(Label.TextProperty, new Binding("GrossPrice", stringFormat: "De ${0:0.00} MXN"));
                grossPriceLabel.FontSize = ScreenFontSize(grossPriceLabel, "8", "10", "8", "8");
                grossPriceLabel.HorizontalTextAlignment = TextAlignment.Start;
                grossPriceLabel.Margin = new Thickness(0, 1, 0, 0);
                // The struck-through gross price is shown only when HasDifference is true, so
                // items without a discount show just the final price.
                grossPriceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasDifference"));
                pricesStack.Children.Add(grossPriceLabel);

                var finalPriceLabel = new Label
                {
                    FontFamily = "Arial",
                    TextColor = (Color)FindResource("GrisDark")
                };
                // A FinalPrice of 9 renders as "a $9.00 MXN".
                finalPriceLabel.SetBinding(Label.TextProperty, new Binding("FinalPrice", stringFormat: "a ${0:0.00} MXN"));
                finalPriceLabel.FontSize = ScreenFontSize(finalPriceLabel, "8", "8", "9", "8");
                finalPriceLabel.HorizontalTextAlignment = TextAlignment.Start;
                finalPriceLabel.FontAttributes = FontAttributes.Bold;
                finalPriceLabel.Margin = new Thickness(0, 1, 0, 0);
                pricesStack.Children.Add(finalPriceLabel);
                priceGrid.Children.Add(pricesStack);

                var addButton = new PancakeView
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(5, 5),
                    BackgroundColor = (Color)FindResource("Green"),
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    CornerRadius = new CornerRadius(5, 0, 0, 5)
                };
                Grid.SetColumn(addButton, 1);
                // The add button is hidden when CanAddToCart is false, and the empty 40-unit
                // column then stays blank.
                addButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanAddToCart"));

                var addTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Taps on the add button go to root's AddProductButton_Clicked.
                addTap.Tapped += root.AddProductButton_Clicked;
                addButton.GestureRecognizers.Add(addTap);

                var addStack = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 40
                };
                addStack.Children.Add(new Image { Source = "cart", WidthRequest = 10 });

                var addLabel = new Label();
                // TranslateExtension yields a binding rather than a string, so the label text for
                // the "Add" key is bound to it, not assigned once.
                addLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "Add" }).ProvideValue(new ValueTarget(addLabel, Label.TextProperty)));
                addLabel.TextColor = Color.White;
                addLabel.FontSize = ScreenFontSize(addLabel, "8", "8", "8", "8");
                addLabel.VerticalOptions = LayoutOptions.Center;
                addLabel.HorizontalOptions = LayoutOptions.Center;
                addStack.Children.Add(addLabel);

                addButton.Content = addStack;
                priceGrid.Children.Add(addButton);
                itemStack.Children.Add(priceGrid);

                return new Frame
                {
                    Margin = new Thickness(8, 10, 8, 10),
                    Padding = new Thickness(0),
                    Content = itemStack
                };
            }

            /// <summary>
            /// Looks the key up in root's resources first, then falls back to the application-wide
            /// dictionary; no handling is added here for a key missing from both.
            /// </summary>
            private object FindResource(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// The four strings are passed unchanged to OnScreenSize, which returns the value for
            /// the current screen category; the result is cast to double, and
            /// Label.FontSizeProperty is always given as the target property.
            /// </summary>
            private static double ScreenFontSize(BindableObject target, string defaultSize, string small, string medium, string large)
            {
                var size = new OnScreenSize
                {
                    DefaultSize = defaultSize,
                    Small = small,
                    Medium = medium,
                    Large = large
                };
                return (double)((IMarkupExtension)size).ProvideValue(new ValueTarget(target, Label.FontSizeProperty));
            }

            /// <summary>
            /// Markup extensions called from code need an IServiceProvider; this one supplies only
            /// the target object and property.
            /// </summary>
            private sealed class ValueTarget : IServiceProvider, IProvideValueTarget
            {
                public ValueTarget(object targetObject, object targetProperty)
                {
                    TargetObject = targetObject;
                    TargetProperty = targetProperty;
                }

                public object TargetObject { get; }

                public object TargetProperty { get; }

                public object GetService(Type serviceType)
                {
                    // Any other service request gets null, so an extension that needs more than
                    // IProvideValueTarget cannot be run through this class.
                    return serviceType == typeof(IProvideValueTarget) ? this : null;
                }
            }
        }
    }
}
