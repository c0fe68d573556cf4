/*
 * Builds in code the visual template for one suggested-product card on the product detail page.
 * The card is a tappable framed tile holding an image with an overlaid icon, a one-line
 * description, an original and a final price, and an add-to-cart button above a busy spinner.
 * Every visual takes its data from bindings to property names, so the frame shows nothing until an
 * item is assigned as its BindingContext. Colors and converters come through FindTemplateResource,
 * which prefers page resources over application resources. Taps on the tile and clicks on the
 * button are routed to handlers on the page.
 */
using GalsaVo.Util;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    public partial class ProductDetailPage : ContentPage
    {
        private Frame LoadProductOfInterestTemplate()
        {
            // A single tap recognizer for the whole card; it is attached to the outer stack
            // further down, so a tap on the tile's content raises OnItemSelected.
            var tapGestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            tapGestureRecognizer.Tapped += OnItemSelected;

            // With DownsampleToViewSize off, the image is not reduced to the view's size when
            // decoded; if the bound Image fails to load, the fixed error placeholder converted
            // below is shown instead.
            var cachedImage = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                DownsampleToViewSize = false
            };
            cachedImage.SetBinding(CachedImage.SourceProperty, "Image");
            cachedImage.SetValue(CachedImage.ErrorPlaceholderProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("https://storage.example/images/NoDisponible.jpg"));

            // The icon is added to the same grid as the product image, and that grid defines no
            // rows or columns, so both sit in cell 0,0; the icon is added second and is drawn
            // above the image at its top-left.
            var image = new Image
            {
                WidthRequest = 25d,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            image.SetBinding(Image.SourceProperty, new Binding("Icon", converter: (IValueConverter)FindTemplateResource("StringToImageSourceConverter")));

            var parentGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 90d,
                Margin = new Thickness(0d, 0d, 0d, 10d)
            };
            parentGrid.Children.Add(cachedImage);
            parentGrid.Children.Add(image);

            // The style is applied as a dynamic resource, and the font size, weight and margin set
            // after it are local values that take precedence over the style's setters. The top
            // margin of -10 cancels the image grid's 10-unit bottom margin, so the text sits right
            // under the image.
            var label = new Label
            {
                TextColor = (Color)FindTemplateResource("BrandBlue"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1
            };
            label.SetBinding(Label.TextProperty, "Description");
            label.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
            label.FontSize = 10d;
            label.FontAttributes = FontAttributes.Bold;
            label.Margin = new Thickness(0d, -10d, 0d, 0d);

            // The struck-through original price goes in row 0 and is shown only while
            // HasDifference is true.
            var label1 = new Label
            {
                FontFamily = "Arial",
                TextDecorations = TextDecorations.Strikethrough,
                TextColor = (Color)FindTemplateResource("GrisDark"),
                FontSize = 9d,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0d, 5d, 0d, 0d)
            };
            Grid.SetColumn(label1, 0);
            Grid.SetRow(label1, 0);
            label1.SetBinding(Label.TextProperty, new Binding("GrossPrice", converter: (IValueConverter)FindTemplateResource("PriceOriginalTextConverter")));
            label1.SetBinding(VisualElement.IsVisibleProperty, "HasDifference");

            // The final price goes in row 1 and has no visibility binding.
            var label2 = new Label
            {
                FontFamily = "Arial",
                TextColor = (Color)FindTemplateResource("BrandRed"),
                FontSize = 10d,
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(0d, 1d, 0d, 0d)
            };
            Grid.SetColumn(label2, 0);
            Grid.SetRow(label2, 1);
            label2.SetBinding(Label.TextProperty, new Binding("FinalPrice", converter: (IValueConverter)FindTemplateResource("PriceDiscountTextConverter")));

            // Three equal star rows share the height, but only rows 0 and 1 receive labels, so the
            // third row stays empty as spacing.
            var parentGrid1 = new Grid();
            parentGrid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            parentGrid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            parentGrid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            parentGrid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            parentGrid1.Children.Add(label1);
            parentGrid1.Children.Add(label2);

            var button = new Button
            {
                StyleId = "AddProductOfInterestToCart",
                TextColor = Color.White,
                FontSize = 9d,
                Padding = new Thickness(0d),
                HeightRequest = 20d,
                Margin = new Thickness(0d, 8d, 0d, 0d),
                BackgroundColor = (Color)FindTemplateResource("LightBlue")
            };
            // The button text is a binding supplied by the translation extension for the key
            // "AddItemFull", obtained with a null service provider.
            button.SetBinding(Button.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "AddItemFull" }).ProvideValue(null));
            button.SetBinding(VisualElement.IsVisibleProperty, "CanAddToCart");
            button.Clicked += AddProductOfInterestToCart_Clicked;

            // Proportional bounds centre the spinner horizontally and vertically, at 10% of the
            // layout's width and its full height.
            var activityIndicator = new ActivityIndicator
            {
                HeightRequest = 25d,
                IsVisible = true,
                IsRunning = true,
                Color = (Color)FindTemplateResource("BrandBlue")
            };
            AbsoluteLayout.SetLayoutBounds(activityIndicator, new Rectangle(0.5, 0.5, 0.1, 1d));
            AbsoluteLayout.SetLayoutFlags(activityIndicator, AbsoluteLayoutFlags.All);

            var absoluteLayout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(absoluteLayout, new Rectangle(0.5, 0.5, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(absoluteLayout, AbsoluteLayoutFlags.All);
            // The spinner's container is visible only while IsBussySuggestAddingProduct is true.
            absoluteLayout.SetBinding(VisualElement.IsVisibleProperty, "IsBussySuggestAddingProduct");
            absoluteLayout.Children.Add(activityIndicator);

            var stackLayout = new StackLayout();
            stackLayout.Children.Add(button);
            stackLayout.Children.Add(absoluteLayout);

            // Fixed 130 by 130 tile with 5 units of inner padding and no spacing between its four
            // parts.
            var stackLayout1 = new StackLayout
            {
                Padding = new Thickness(5d),
                Margin = new Thickness(0d),
                WidthRequest = 130d,
                HeightRequest = 130d,
                Spacing = 0d
            };
            stackLayout1.GestureRecognizers.Add(tapGestureRecognizer);
            stackLayout1.Children.Add(parentGrid);
            stackLayout1.Children.Add(label);
            stackLayout1.Children.Add(parentGrid1);
            stackLayout1.Children.Add(stackLayout);

            var parentFrame = new Frame
            {
                Margin = new Thickness(8d, 10d, 8d, 10d),
                Padding = new Thickness(0d),
                Content = stackLayout1
            };

            // Each call creates its own name scope on the frame, so registering the button under
            // "AddProductOfInterestToCart" does not collide with other cards built by this method.
            var scopeProvider = new NameScope();
            NameScope.SetNameScope(parentFrame, scopeProvider);
            ((INameScope)scopeProvider).RegisterName("AddProductOfInterestToCart", button);

            return parentFrame;
        }

        /// <summary>
        /// Looks in the page's own Resources first; otherwise it falls back to the application's
        /// dictionary, whose indexer throws KeyNotFoundException when the key is missing there too.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
