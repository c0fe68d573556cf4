/*
 * Builds the cart page's layout in code: a white two-row grid whose top row stacks a localized
 * title, a pull-to-refresh product list and bound currency summary lines, and whose bottom row
 * holds the continue button. Texts and font sizes come from markup extensions given a hand-built
 * service provider. The "inverter" resource is added first because the button's visibility binding
 * reads it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using GalsaVo.Util;
using GalsaVo.Converters;
using GalsaVo.Controls.ui;
using OnScreenSizeMarkup.Forms;


namespace GalsaVo.Views
{
    public partial class CartPage : ContentPage
    {
        // The list this layout builds (what x:Name would declare in XAML).
        private CollectionView ItemsCollectionView;

        /// <summary>
        /// One row of ItemsCollectionView: the card of CartPage.cs, whose taps reach this page's handlers and whose
        /// resource lookups climb from the list to the page ("inverter") and the application.
        /// </summary>
        private object LoadItemTemplate() => new CartItemTemplate { root = this, parentValues = new object[] { ItemsCollectionView, this } }.LoadDataTemplate();

        private void InitializeComponent()
        {
            Resources.Add("inverter", new NegateBooleanConverter());

            var gridCart = new Grid
            {
                Background = (Brush)new BrushTypeConverter().ConvertFromInvariantString("white"),
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition{Height = (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString("115")}
                }
            };

            var stackLayout = new StackLayout { Padding = 5 };
            Grid.SetRow(stackLayout, 0);

            var titleLabel = new Label
            {
                FontFamily = "SFProBold",
                TextColor = (Color)Application.Current.Resources["BrandBlue"],
                Margin = new Thickness(15, 10, 0, 0)
            };
            titleLabel.SetBinding(Label.TextProperty, Translate(titleLabel, Label.TextProperty, "CartOrderDetail"));
            titleLabel.FontSize = ScreenSize(titleLabel, Label.FontSizeProperty, "25", "35");
            stackLayout.Children.Add(titleLabel);

            var refreshView = new RefreshView { Padding = new Thickness(0, 0, 0, 10) };
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.TwoWay));
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("LoadProductsCommand"));

            ItemsCollectionView = new CollectionView { SelectionMode = SelectionMode.None };
            ItemsCollectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Products"));
            ItemsCollectionView.Scrolled += ItemsCollectionView_Scrolled;
            ItemsCollectionView.ItemTemplate = new DataTemplate(LoadItemTemplate);
            refreshView.Content = ItemsCollectionView;
            stackLayout.Children.Add(refreshView);

            var pointsLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrandBlue"],
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            pointsLabel.FontSize = ScreenSize(pointsLabel, Label.FontSizeProperty, "12", "15");
            var pointsTitleSpan = new Span();
            pointsTitleSpan.SetBinding(Span.TextProperty, Translate(pointsTitleSpan, Span.TextProperty, "CartAlnotroPoints"));
            var pointsValueSpan = new Span();
            pointsValueSpan.SetBinding(Span.TextProperty, new Binding
            {
                StringFormat = "{0:C}",
                Path = "AlnotroPoints"
            });
            pointsLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    pointsTitleSpan,
                    new Span{
                        Text = " "
                    },
                    pointsValueSpan
                }
            };
            stackLayout.Children.Add(pointsLabel);

            var titleSubTotalLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrandBlue"],
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            titleSubTotalLabel.FontSize = ScreenSize(titleSubTotalLabel, Label.FontSizeProperty, "12", "15");
            var subTotalTitleSpan = new Span();
            subTotalTitleSpan.SetBinding(Span.TextProperty, Translate(subTotalTitleSpan, Span.TextProperty, "CartSubTotal"));
            var subTotalValueSpan = new Span();
            subTotalValueSpan.SetBinding(Span.TextProperty, new Binding
            {
                StringFormat = "{0:C}",
                Path = "SubTotal"
            });
            titleSubTotalLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    subTotalTitleSpan,
                    new Span{
                        Text = " "
                    },
                    subTotalValueSpan
                }
            };
            stackLayout.Children.Add(titleSubTotalLabel);

            var titleDisccountLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrandBlue"],
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            titleDisccountLabel.FontSize = ScreenSize(titleDisccountLabel, Label.FontSizeProperty, "12", "15");
            var disccountTitleSpan = new Span();
            disccountTitleSpan.SetBinding(Span.TextProperty, Translate(disccountTitleSpan, Span.TextProperty, "CartDisccount"));
            var disccountValueSpan = new Span();
            disccountValueSpan.SetBinding(Span.TextProperty, new Binding
            {
                StringFormat = "{0:C}",
                Path = "Discount"
            });
            titleDisccountLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    disccountTitleSpan,
                    new Span{
                        Text = " "
                    },
                    disccountValueSpan
                }
            };
            stackLayout.Children.Add(titleDisccountLabel);

            var titleTotalLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrandBlue"],
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            titleTotalLabel.FontSize = ScreenSize(titleTotalLabel, Label.FontSizeProperty, "18", "20");
            var totalTitleSpan = new Span();
            totalTitleSpan.SetBinding(Span.TextProperty, Translate(totalTitleSpan, Span.TextProperty, "CartTotal"));
            var totalValueSpan = new Span();
            totalValueSpan.SetBinding(Span.TextProperty, new Binding
            {
                StringFormat = "{0:C}",
                Path = "Total"
            });
            titleTotalLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    totalTitleSpan,
                    new Span{
                        Text = " "
                    },
                    totalValueSpan,
                    new Span{
                        Text = " "
                    },
                    new Span{
                        Text = "MXN"
                    }
                }
            };
            stackLayout.Children.Add(titleTotalLabel);

            var titleTotalsLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrandBlue"],
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            titleTotalsLabel.FontSize = ScreenSize(titleTotalsLabel, Label.FontSizeProperty, "12", "15");
            var totalUsdTitleSpan = new Span();
            totalUsdTitleSpan.SetBinding(Span.TextProperty, Translate(totalUsdTitleSpan, Span.TextProperty, "CartTotal"));
            var totalUsdValueSpan = new Span();
            totalUsdValueSpan.SetBinding(Span.TextProperty, new Binding
            {
                StringFormat = "{0:C}",
                Path = "TotalUSD"
            });
            titleTotalsLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    totalUsdTitleSpan,
                    new Span{
                        Text = " "
                    },
                    totalUsdValueSpan,
                    new Span{
                        Text = " "
                    },
                    new Span{
                        Text = "USD"
                    },
                    new Span(){
                        Text = " ESTIMATED",
                        FontSize = 9
                    }
                }
            };
            stackLayout.Children.Add(titleTotalsLabel);

            gridCart.Children.Add(stackLayout);

            var nextButton = new AlnotroButton
            {
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Fill,
                FrameBackgroundColor = (Color)Application.Current.Resources["Green"],
                TextColor = Color.White,
                Icon = "\uF138"
            };
            nextButton.SetBinding(AlnotroButton.TextProperty, Translate(nextButton, AlnotroButton.TextProperty, "CartContinue"));
            nextButton.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Converter = (Xamarin.Forms.IValueConverter)Resources["inverter"],
                Path = "IsBusy"
            });
            nextButton.SetBinding(AlnotroButton.IsButtonEnabledProperty, new Binding("HasProducts"));
            nextButton.Clicked += NextButton_Clicked;

            var gridNext = new StackLayout { Children = { nextButton }, Margin = new Thickness(10, 0, 10, 0) };
            Grid.SetRow(gridNext, 1);
            gridCart.Children.Add(gridNext);

            Content = gridCart;
        }

        private IServiceProvider CreateServiceProvider(object target, object property)
        {
            var serviceProvider = new XamlServiceProvider();
            // Reports the element and this page as the target chain, plus the property being set,
            // so each extension knows what it is providing for.
            serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { target, this }, property, null));
            return serviceProvider;
        }

        private BindingBase Translate(object target, BindableProperty property, string key)
        {
            var translate = new TranslateExtension { Text = key };
            // Yields a binding rather than fixed text, so callers apply it with SetBinding.
            return ((IMarkupExtension<BindingBase>)translate).ProvideValue(CreateServiceProvider(target, property));
        }

        private double ScreenSize(object target, BindableProperty property, string small, string defaultSize)
        {
            var onScreenSize = new OnScreenSize { Small = small, DefaultSize = defaultSize };
            // Picks between the two sizes by screen, e.g. the title gets 25 or 35; the result is
            // cast to double for FontSize.
            return (double)((IMarkupExtension)onScreenSize).ProvideValue(CreateServiceProvider(target, property));
        }
    }
}
