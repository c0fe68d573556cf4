/*
 * Builds in code the item template for the page's product list. Each item is a Frame around a
 * vertical stack holding an image grid with a favorite toggle, a description, two price labels and
 * an add-to-cart button, all bound to properties of the item's binding context. Taps and clicks go
 * to page-level handlers. Colors and converters come from FindResource, which checks page
 * resources before application resources. Screen-size font sizes and translated text come from
 * ProvideMarkupValue, which evaluates a XAML markup extension in code against a given target
 * property.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using MoreLinq;

using Newtonsoft.Json;

using GalsaVo.ViewModels;
using GalsaVo.Services;

using FFImageLoading.Forms;
using Lottie.Forms;
using GalsaVo.Util;

namespace GalsaVo.Views
{
    public partial class HomePage : ContentPage
    {
        DataTemplate LoadDataTemplate()
        {
            // The factory runs once for each realized cell, so every cell gets its own controls
            // and gesture recognizers, while the attached handlers are instance methods of the
            // page that all cells share.
            return new DataTemplate(() =>
            {
                TapGestureRecognizer favoriteTapGestureRecognizer = new TapGestureRecognizer();
                favoriteTapGestureRecognizer.Tapped += FavoriteTapGestureRecognizer_Tapped;

                // If loading the bound image fails, the placeholder image is shown instead.
                CachedImage imgMain = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    DownsampleToViewSize = false,
                    ErrorPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("https://storage.example/images/NoDisponible.jpg")
                };

                imgMain.SetBinding(CachedImage.SourceProperty, new Binding("Image"));

                StackLayout frameStackLayout = new StackLayout
                {
                    Padding = 5,
                    Margin = 0,

                    WidthRequest = 90,
                    HeightRequest = 50,
                    Spacing = 0
                };

                // The single-tap recognizer sits on the whole stack, so a tap on any part of the
                // card that does not handle the gesture itself reaches OnItemSelected.
                TapGestureRecognizer itemSelectTapped = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                itemSelectTapped.Tapped += OnItemSelected;

                frameStackLayout.GestureRecognizers.Add(itemSelectTapped);

                // The grid has no row or column definitions, so every child lands in cell 0,0 and
                // they overlap: the product image fills it, the category icon sits top-left, and
                // the favorite stack sits at the right edge.
                Grid mainGrid = new Grid {
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 70,
                    Margin = new Thickness(0, 0, 0, 10)
                };

                mainGrid.Children.Add(imgMain);

                Image cat_img =  new Image
                {
                    WidthRequest = 25,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start
                };

                // The converter is fetched by key at template build time, so a missing
                // "StringToImageSourceConverter" resource fails here, when the cell is created.
                cat_img.SetBinding(Image.SourceProperty, new Binding("Icon", converter: (IValueConverter)FindResource("StringToImageSourceConverter")));

                mainGrid.Children.Add(cat_img);

                StackLayout FavoriteStackLayout = new StackLayout
                {
                    Margin = new Thickness(5, 5, 0, 0),
                    HorizontalOptions = LayoutOptions.End,
                };

                FavoriteStackLayout.GestureRecognizers.Add(favoriteTapGestureRecognizer);

                // Column 0 is the grid's only column, so the favorite stack overlaps the image
                // instead of sitting beside it.
                Grid.SetColumn(FavoriteStackLayout, 0);

                Image fav_img = new Image
                {
                    HeightRequest = 15,
                    StyleId = "IsFavImage",
                    Source = new OnPlatform<ImageSource>()
                    {
                        Android = "heart.png",
                        iOS = "heart.png"
                    }
                };

                // This image and the outline image below bind to the same IsFavorite value, with
                // the second one going through the "inverter" converter, so exactly one heart
                // shows: true shows the filled heart and false shows the outline.
                fav_img.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFavorite", BindingMode.TwoWay));

                Image not_fav_img = new Image
                {
                    HeightRequest = 15,
                    StyleId = "IsNotFavImage",
                    Source = new OnPlatform<ImageSource>()
                    {
                        Android = "heart_outline.png",
                        iOS = "heart_outline.png"
                    },
                };

                not_fav_img.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFavorite", BindingMode.TwoWay, (IValueConverter)FindResource("inverter")));

                FavoriteStackLayout.Children.Add(fav_img);
                FavoriteStackLayout.Children.Add(not_fav_img);

                mainGrid.Children.Add(FavoriteStackLayout);

                frameStackLayout.Children.Add(mainGrid);

                Label prodLabel = new Label();

                prodLabel.SetBinding(Label.TextProperty, new Binding("Description"));

                prodLabel.TextColor = (Color)FindResource("BrandBlue");
                prodLabel.HorizontalTextAlignment = TextAlignment.Start;
                prodLabel.LineBreakMode = LineBreakMode.TailTruncation;

                prodLabel.MaxLines = 1;

                prodLabel.SetDynamicResource(Label.StyleProperty, "ListItemTextStyle");
                // OnScreenSize picks a size string by screen category, and ProvideMarkupValue
                // returns it as an object that is then unboxed to double. For example, a Large
                // screen gets 12 and every other category gets 10.
                prodLabel.FontSize = (double)ProvideMarkupValue(new OnScreenSizeMarkup.Forms.OnScreenSize
                {
                    DefaultSize = "10",

                    Small = "10",
                    Medium = "10",
                    Large = "12"
                }, prodLabel, Label.FontSizeProperty);

                prodLabel.FontAttributes = FontAttributes.Bold;
                // The negative top margin pulls the description 10 units up, tight against the
                // image grid.
                prodLabel.Margin = new Thickness(0, -10, 0, 0);

                frameStackLayout.Children.Add(prodLabel);

                Label orginalPriceLabel = new Label();

                // With GrossPrice 199.5 the text reads "De $199.50 MXN", shown struck through, and
                // only when HasDifference is true.
                orginalPriceLabel.SetBinding(Label.TextProperty, new Binding("GrossPrice", stringFormat: "De ${0:0.00} MXN"));

                orginalPriceLabel.FontFamily = "Arial";
                orginalPriceLabel.TextColor = (Color)FindResource("GrisDark");

                orginalPriceLabel.FontSize = (double)ProvideMarkupValue(new OnScreenSizeMarkup.Forms.OnScreenSize
                {
                    DefaultSize = "8",

                    Small = "10",
                    Medium = "8",
                    Large = "10"
                }, orginalPriceLabel, Label.FontSizeProperty);

                orginalPriceLabel.HorizontalTextAlignment = TextAlignment.Center;
                orginalPriceLabel.TextDecorations = TextDecorations.Strikethrough;
                orginalPriceLabel.Margin = new Thickness(0, 1, 0, 0);

                orginalPriceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasDifference"));

                frameStackLayout.Children.Add(orginalPriceLabel);

                Label currentPriceLabel = new Label();

                // The format always shows two decimals, so a FinalPrice of 149 renders as
                // "$149.00".
                currentPriceLabel.SetBinding(Label.TextProperty, new Binding("FinalPrice", stringFormat: "${0:0.00}"));

                currentPriceLabel.FontFamily = "Arial";
                currentPriceLabel.TextColor = (Color)FindResource("BrandRed");

                currentPriceLabel.FontSize = (double)ProvideMarkupValue(new OnScreenSizeMarkup.Forms.OnScreenSize
                {
                    DefaultSize = "9",

                    Small = "11",
                    Medium = "9",
                    Large = "12"
                }, currentPriceLabel, Label.FontSizeProperty);

                currentPriceLabel.HorizontalTextAlignment = TextAlignment.Center;
                currentPriceLabel.FontAttributes = FontAttributes.Bold;
                currentPriceLabel.Margin = new Thickness(0, 1, 0, 0);

                frameStackLayout.Children.Add(currentPriceLabel);

                Button addToCartBtn = new Button();

                // The translate extension yields a binding rather than a plain string, so its
                // result is applied with SetBinding instead of being assigned to Text.
                addToCartBtn.SetBinding(Button.TextProperty, (BindingBase)ProvideMarkupValue(new TranslateExtension { Text = "AddItemFull" }, addToCartBtn, Button.TextProperty));

                addToCartBtn.TextColor = Color.White;
                addToCartBtn.FontSize = (double)ProvideMarkupValue(new OnScreenSizeMarkup.Forms.OnScreenSize
                {
                    DefaultSize = "8",

                    Small = "8",
                    Medium = "8",
                    Large = "8"
                }, addToCartBtn, Button.FontSizeProperty);

                addToCartBtn.HeightRequest = 20;
                addToCartBtn.BackgroundColor = (Color)FindResource("LightBlue");

                addToCartBtn.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanAddToCart"));

                addToCartBtn.Padding = new Thickness(1);
                addToCartBtn.Margin = new Thickness(0, 8, 0, 0);

                addToCartBtn.Clicked += AddProductButton_Clicked;

                frameStackLayout.Children.Add(addToCartBtn);

                Frame prodFrame = new Frame()
                {
                    Margin = new Thickness(8, 10, 8, 10),
                    Padding = new Thickness(0),
                    Content = frameStackLayout,
                };

                // Each cell's frame gets its own name scope, so the two heart images can be
                // registered under the same names in every cell without collisions, and can be
                // looked up by name from within that cell.
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(prodFrame, nameScope);
                ((INameScope)nameScope).RegisterName("IsFavImage", fav_img);
                ((INameScope)nameScope).RegisterName("IsNotFavImage", not_fav_img);

                return prodFrame;
            });
        }

        object FindResource(string key)
        {
            // Page resources take priority, and the application dictionary is consulted only when
            // the page has no such key.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;

            return Application.Current.Resources[key];
        }

        object ProvideMarkupValue(IMarkupExtension extension, BindableObject target, BindableProperty property)
        {
            XamlServiceProvider serviceProvider = new XamlServiceProvider();
            // This mimics what the XAML loader supplies: the object array starts with the target
            // element, followed by its parent (the page), together with the property being set.
            // Extensions that query IProvideValueTarget can then see which element and property
            // they are resolving for. No name scope is given.
            serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { target, this }, property, null));

            return extension.ProvideValue(serviceProvider);
        }
    }
}
