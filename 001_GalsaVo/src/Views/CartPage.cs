/*
 * Builds the visual tree for one cart row: a white rounded card with a shadow and border, holding
 * a four-column grid with a favorite toggle, the product image, description text, and the price
 * with quantity controls. Data values come from bindings against the row's binding context, and
 * every tap or click goes to a handler on root. Screen-dependent sizes go through ScreenSize, and
 * colors, converters and the icon font go through Resource, so root and parentValues must both be
 * set before LoadDataTemplate runs. The quantity controls are built twice, as a horizontal row
 * hidden on Android and a vertical column hidden on iOS, so any other platform shows both.
 */
using System;

using FFImageLoading.Forms;
using OnScreenSizeMarkup.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace GalsaVo.Views {
    public partial class CartPage {

        private sealed partial class CartItemTemplate {

            // The page whose handlers the row's taps call, and the parents the row's markup values resolve against.
            internal CartPage root;
            /// <summary>
            /// Ordered nearest parent first. ScreenSize copies it behind the target element, and
            /// Resource walks it in this order. A null array would throw in both.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call builds a fresh ContentView tree, so rows share only root's handlers and
            /// the looked-up resources, never views.
            /// </summary>
            internal object LoadDataTemplate() {
                var card = new ContentView();
                var cardFrame = new Xamarin.Forms.PancakeView.PancakeView();
                var layout = new Grid();
                var favoriteImage = new Image();
                var notFavoriteImage = new Image();

                // Each card gets its own scope, so every row can register the same two names
                // without them clashing across rows.
                var nameScope = new NameScope();
                NameScope.SetNameScope(card, nameScope);
                ((INameScope)nameScope).RegisterName("IsFavImage", favoriteImage);
                // The registered name is copied into StyleId only when StyleId is still null, so a
                // StyleId that is already set is kept.
                if (favoriteImage.StyleId == null)
                    favoriteImage.StyleId = "IsFavImage";
                ((INameScope)nameScope).RegisterName("IsNotFavImage", notFavoriteImage);
                if (notFavoriteImage.StyleId == null)
                    notFavoriteImage.StyleId = "IsNotFavImage";

                // OnScreenSize picks the first string on a screen it classes as small and the
                // second otherwise, so the card is 100 high on a small screen and 150 on others.
                // The result comes back as object and must be cast to the property's type.
                card.HeightRequest = (double)ScreenSize(card, VisualElement.HeightRequestProperty, "100", "150");

                cardFrame.BackgroundColor = Color.White;
                cardFrame.Margin = new Thickness(10.0, 10.0, 10.0, 2.0);
                cardFrame.Padding = new Thickness(5.0);
                cardFrame.CornerRadius = new CornerRadius(8);
                // The grey shadow is offset 4 right and 4 down, with a blur of 4.
                cardFrame.Shadow = new Xamarin.Forms.PancakeView.DropShadow {
                    Color = new Color(0.4588235318660736, 0.45098039507865906, 0.45098039507865906, 1.0),
                    BlurRadius = 4f,
                    Offset = new Point(4, 4)
                };
                // Outside draws the 1-unit light-grey border around the card's outer edge.
                cardFrame.Border = new Xamarin.Forms.PancakeView.Border {
                    Thickness = 1,
                    Color = new Color(0.8627451062202454, 0.8627451062202454, 0.8627451062202454, 1.0),
                    DrawingStyle = Xamarin.Forms.PancakeView.BorderDrawingStyle.Outside
                };

                // Column widths are 25 for the heart, 100 for the image, a star column for the
                // text, and 120 for the price. On a 360-wide row, the 10+10 margin and 5+5 padding
                // leave 330, and the fixed 245 leaves at most 85 for the description.
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25) });
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
                // A ColumnDefinition with no width set is a star column, so it takes whatever
                // width remains.
                layout.ColumnDefinitions.Add(new ColumnDefinition());
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });

                // Favorite toggle
                var favoriteLayout = new StackLayout {
                    Margin = new Thickness(5.0, 5.0, 0.0, 0.0),
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(favoriteLayout, 0);
                // The whole toggle, both hearts included, is hidden when CanAddToFavorites is
                // false.
                favoriteLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanAddToFavorites", BindingMode.OneWay));
                var favoriteTap = new TapGestureRecognizer();
                // The recognizer sits on the stack layout, not on either image, so a tap on
                // whichever heart is visible reaches the same handler. This dereferences root,
                // which throws if root was not set.
                favoriteTap.Tapped += root.TapGestureRecognizer_Tapped;
                favoriteLayout.GestureRecognizers.Add(favoriteTap);

                // Both hearts read IsFavorite. This one uses the raw value, and the outline heart
                // below passes it through the inverter resource.
                favoriteImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFavorite", BindingMode.OneWay));
                favoriteImage.HeightRequest = 25;
                // The returned string converts implicitly to a file image source. On platforms
                // other than Android and iOS, PhoneImage gives null and the heart has no image.
                favoriteImage.Source = PhoneImage("heart.png");
                favoriteLayout.Children.Add(favoriteImage);

                notFavoriteImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFavorite", BindingMode.OneWay, (IValueConverter)Resource("inverter")));
                notFavoriteImage.HeightRequest = 25;
                notFavoriteImage.Source = PhoneImage("heart_outline.png");
                favoriteLayout.Children.Add(notFavoriteImage);
                layout.Children.Add(favoriteLayout);

                // Product image
                var imageLayout = new Grid {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0.0)
                };
                Grid.SetColumn(imageLayout, 1);
                // DownsampleToViewSize decodes the bitmap at the view's size instead of full
                // resolution. ErrorPlaceholder is shown when the bound image fails to load.
                var productImage = new CachedImage {
                    HeightRequest = 140,
                    Aspect = Aspect.AspectFit,
                    DownsampleToViewSize = true,
                    ErrorPlaceholder = ImageSource.FromUri(new Uri("https://images.example/app/NoDisponible.jpg"))
                };
                productImage.SetBinding(CachedImage.SourceProperty, "Image");
                imageLayout.Children.Add(productImage);
                layout.Children.Add(imageLayout);

                // Description
                var descriptionLayout = new StackLayout {
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };
                Grid.SetColumn(descriptionLayout, 2);

                var descriptionLabel = new Label();
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                descriptionLabel.TextColor = (Color)Resource("BrandBlue");
                descriptionLabel.HorizontalTextAlignment = TextAlignment.Start;
                descriptionLabel.LineBreakMode = LineBreakMode.WordWrap;
                // The style is looked up dynamically, so it follows later changes to that
                // resource. The color, alignment, font size and margin set locally on this label
                // override the same setters in the style.
                descriptionLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
                descriptionLabel.FontSize = (double)ScreenSize(descriptionLabel, Label.FontSizeProperty, "10", "12");
                descriptionLabel.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                descriptionLayout.Children.Add(descriptionLabel);

                var substanceLabel = new Label();
                substanceLabel.SetBinding(Label.TextProperty, "ActiveSubstance");
                substanceLabel.TextColor = (Color)Resource("GrisDark");
                substanceLabel.HorizontalTextAlignment = TextAlignment.Start;
                substanceLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
                // Unlike the description, this size is fixed and does not vary with screen size.
                substanceLabel.FontSize = 10;
                substanceLabel.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                descriptionLayout.Children.Add(substanceLabel);
                layout.Children.Add(descriptionLayout);

                // Price and quantity
                var priceView = new ContentView();
                Grid.SetColumn(priceView, 3);
                var priceLayout = new StackLayout {
                    Margin = new Thickness(0.0, 0.0, 5.0, 0.0),
                    VerticalOptions = LayoutOptions.Center
                };

                var totalLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                var totalLabel = new Label();
                // The C format uses the current culture's currency pattern. Under en-US, a Total
                // of 12.5 shows "$12.50", and the MXN label then follows it on the same line.
                totalLabel.SetBinding(Label.TextProperty, new Binding("Total", stringFormat: "{0:C}"));
                totalLabel.FontSize = (double)ScreenSize(totalLabel, Label.FontSizeProperty, "10", "15");
                totalLabel.TextColor = (Color)Resource("BrandBlue");
                totalLabel.HorizontalTextAlignment = TextAlignment.Start;
                totalLabel.FontAttributes = FontAttributes.Bold;
                totalLabel.Margin = new Thickness(0.0, 5.0, 0.0, 0.0);
                totalLayout.Children.Add(totalLabel);

                var currencyLabel = new Label { Text = "MXN" };
                currencyLabel.TextColor = (Color)Resource("BrandBlue");
                currencyLabel.FontSize = (double)ScreenSize(currencyLabel, Label.FontSizeProperty, "8", "10");
                currencyLabel.VerticalTextAlignment = TextAlignment.Center;
                totalLayout.Children.Add(currencyLabel);
                priceLayout.Children.Add(totalLayout);

                // Quantity in a row (all platforms but Android)
                var quantityRow = new Grid {
                    IsVisible = Device.RuntimePlatform != Device.Android
                };
                quantityRow.ColumnDefinitions.Add(new ColumnDefinition());
                quantityRow.ColumnDefinitions.Add(new ColumnDefinition());
                quantityRow.ColumnDefinitions.Add(new ColumnDefinition());

                var minusFrame = new Frame();
                // The minus control is disabled while the item's IsBusy is true, with the value
                // passed through the inverter resource.
                minusFrame.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", BindingMode.OneWay, (IValueConverter)Resource("inverter")));
                Grid.SetColumn(minusFrame, 0);
                minusFrame.Padding = new Thickness(0.0);
                minusFrame.WidthRequest = (double)ScreenSize(minusFrame, VisualElement.WidthRequestProperty, "20", "30");
                minusFrame.HeightRequest = (double)ScreenSize(minusFrame, VisualElement.HeightRequestProperty, "20", "30");
                // The corner radius is half of the width and height, so the frame is a circle: 20
                // wide gives radius 10, and 30 wide gives radius 15.
                minusFrame.CornerRadius = (float)ScreenSize(minusFrame, Frame.CornerRadiusProperty, "10", "15");
                minusFrame.HasShadow = false;
                minusFrame.BackgroundColor = (Color)Resource("LightBlue");
                minusFrame.HorizontalOptions = LayoutOptions.Center;
                var minusFrameTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                minusFrameTap.Tapped += root.MinusTapGestureRecognizer_Tapped;
                minusFrame.GestureRecognizers.Add(minusFrameTap);

                // The text is a glyph in the FontAwesomeSolid font assigned below. It shows as an
                // icon only with that font.
                var minusLabel = new Label {
                    Text = "\uF068",
                    Margin = new Thickness(0.0)
                };
                minusLabel.FontSize = (double)ScreenSize(minusLabel, Label.FontSizeProperty, "12", "15");
                minusLabel.TextColor = Color.White;
                minusLabel.HorizontalOptions = LayoutOptions.Center;
                minusLabel.VerticalOptions = LayoutOptions.Center;
                // The resource is an OnPlatform<string>, and the assignment converts it implicitly
                // to the current platform's font name.
                minusLabel.FontFamily = (OnPlatform<string>)Resource("FontAwesomeSolid");
                var minusLabelTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                minusLabelTap.Tapped += root.MinusTapGestureRecognizer_Tapped;
                // The label fills the frame and gets its own recognizer, so a tap landing on the
                // glyph also reaches the minus handler.
                minusLabel.GestureRecognizers.Add(minusLabelTap);
                minusFrame.Content = minusLabel;
                quantityRow.Children.Add(minusFrame);

                var unitsLabel = new Label();
                Grid.SetColumn(unitsLabel, 1);
                unitsLabel.SetBinding(Label.TextProperty, "Units");
                unitsLabel.TextColor = (Color)Resource("BrandBlue");
                unitsLabel.FontSize = (double)ScreenSize(unitsLabel, Label.FontSizeProperty, "15", "20");
                unitsLabel.HorizontalOptions = LayoutOptions.Center;
                unitsLabel.VerticalOptions = LayoutOptions.Center;
                quantityRow.Children.Add(unitsLabel);

                var plusFrame = new Frame();
                Grid.SetColumn(plusFrame, 2);
                plusFrame.Padding = new Thickness(1.0);
                plusFrame.WidthRequest = (double)ScreenSize(plusFrame, VisualElement.WidthRequestProperty, "20", "30");
                plusFrame.HeightRequest = (double)ScreenSize(plusFrame, VisualElement.HeightRequestProperty, "20", "30");
                plusFrame.CornerRadius = (float)ScreenSize(plusFrame, Frame.CornerRadiusProperty, "10", "15");
                plusFrame.HasShadow = false;
                plusFrame.BackgroundColor = (Color)Resource("LightBlue");
                plusFrame.HorizontalOptions = LayoutOptions.Center;
                var plusFrameTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                plusFrameTap.Tapped += root.PlusTapGestureRecognizer_Tapped;
                plusFrame.GestureRecognizers.Add(plusFrameTap);

                var plusLabel = new Label { Text = "\uF067" };
                plusLabel.FontSize = (double)ScreenSize(plusLabel, Label.FontSizeProperty, "12", "15");
                plusLabel.TextColor = Color.White;
                plusLabel.HorizontalOptions = LayoutOptions.Center;
                plusLabel.VerticalOptions = LayoutOptions.Center;
                plusLabel.FontFamily = (OnPlatform<string>)Resource("FontAwesomeSolid");
                plusFrame.Content = plusLabel;
                quantityRow.Children.Add(plusFrame);
                priceLayout.Children.Add(quantityRow);

                // Quantity in a column (all platforms but iOS)
                var quantityColumn = new Grid {
                    IsVisible = Device.RuntimePlatform != Device.iOS
                };
                quantityColumn.RowDefinitions.Add(new RowDefinition());
                quantityColumn.RowDefinitions.Add(new RowDefinition());
                quantityColumn.RowDefinitions.Add(new RowDefinition());

                var minusButton = new Button { InputTransparent = false };
                Grid.SetRow(minusButton, 0);
                minusButton.FontSize = (double)ScreenSize(minusButton, Button.FontSizeProperty, "10", "12");
                minusButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", BindingMode.OneWay, (IValueConverter)Resource("inverter")));
                minusButton.BackgroundColor = (Color)Resource("LightBlue");
                minusButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                minusButton.Text = "\uF068";
                minusButton.FontFamily = (OnPlatform<string>)Resource("FontAwesomeSolid");
                minusButton.TextColor = Color.White;
                minusButton.Padding = new Thickness(0);
                // The same handler is attached to both Tapped and Clicked, so its signature has to
                // fit both events.
                minusButton.Clicked += root.MinusTapGestureRecognizer_Tapped;
                quantityColumn.Children.Add(minusButton);

                var columnUnitsLabel = new Label();
                Grid.SetRow(columnUnitsLabel, 1);
                columnUnitsLabel.SetBinding(Label.TextProperty, "Units");
                columnUnitsLabel.TextColor = (Color)Resource("BrandBlue");
                columnUnitsLabel.FontSize = (double)ScreenSize(columnUnitsLabel, Label.FontSizeProperty, "10", "15");
                columnUnitsLabel.HorizontalOptions = LayoutOptions.Center;
                columnUnitsLabel.VerticalOptions = LayoutOptions.Center;
                quantityColumn.Children.Add(columnUnitsLabel);

                var plusButton = new Button();
                Grid.SetRow(plusButton, 2);
                plusButton.FontSize = (double)ScreenSize(plusButton, Button.FontSizeProperty, "10", "12");
                plusButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", BindingMode.OneWay, (IValueConverter)Resource("inverter")));
                plusButton.BackgroundColor = (Color)Resource("LightBlue");
                plusButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                plusButton.Text = "\uF067";
                plusButton.FontFamily = (OnPlatform<string>)Resource("FontAwesomeSolid");
                plusButton.TextColor = Color.White;
                plusButton.Padding = new Thickness(0);
                // Like the minus button, this is disabled through the IsBusy binding, which stops
                // Clicked from being raised while the item is busy.
                plusButton.Clicked += root.PlusTapGestureRecognizer_Tapped;
                quantityColumn.Children.Add(plusButton);
                priceLayout.Children.Add(quantityColumn);

                priceView.Content = priceLayout;
                layout.Children.Add(priceView);

                cardFrame.Content = layout;
                card.Content = cardFrame;
                return card;
            }

            /// <summary>
            /// Returns the file name only on Android and iOS. Every other platform gets null, so
            /// these images appear on phones only.
            /// </summary>
            private static ImageSource PhoneImage(string file) {
                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                    return file;
                return null;
            }

            /// <summary>
            /// Builds the parent chain the markup extension expects, with the target element first:
            /// two parentValues give the array [target, parentValues[0], parentValues[1]]. The
            /// provider offers only IProvideValueTarget, and the property tells OnScreenSize which
            /// type to produce.
            /// </summary>
            private object ScreenSize(object target, BindableProperty property, string small, string defaultSize) {
                var parents = new object[parentValues.Length + 1];
                parents[0] = target;
                Array.Copy(parentValues, 0, parents, 1, parentValues.Length);
                var services = new XamlServiceProvider();
                services.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(parents, property, null));
                var size = new OnScreenSize { Small = small, DefaultSize = defaultSize };
                return size.ProvideValue(services);
            }

            /// <summary>
            /// Looks a key up through the parent chain in order, nearest first, then in
            /// Application.Current. The first match wins, so a key defined on a closer element
            /// shadows the application-wide one. It returns null when no dictionary has the key;
            /// the casts to Color and to OnPlatform (App.xaml's icon font) at the call sites would
            /// then throw, while the casts to IValueConverter would pass null on.
            /// </summary>
            private object Resource(string key) {
                object value;
                foreach (var parent in parentValues) {
                    // Only VisualElement and Application parents are searched. Parents of any
                    // other type are skipped, as are those whose Resources is null.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value))
                        return value;
                    if (parent is Application application && application.Resources != null && application.Resources.TryGetValue(key, out value))
                        return value;
                }
                // The null-conditional means a missing Application.Current falls through to null
                // instead of throwing.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}
