/*
 * Shows the detail of one order: each time the page appears it marks the view model busy and runs
 * its LoadOrderDetail command. The handlers act on the OrderDetailProduct bound to the tapped row
 * control. Adding a product puts one unit in the cart, confirms it, logs an analytics event,
 * refreshes the tab cart count and may show a prescription popup. The favorite toggle needs a
 * valid token and otherwise opens login. Other handlers open a rating popup or a modal tracking
 * web page for the loaded order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalsaVo.Converters;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalsaVo.Util;
using GalsaVo.Shared;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms.PancakeView;
using FFImageLoading.Svg.Forms;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrdersContentPage : ContentPage
    {
        private OrdersContentViewModel _viewModel;
        private ICartService _cartService;
        private IProductService _productService;
        private IFirebaseAnalyticsService _analyticsService;
        
        public OrdersContentPage(OrdersContentViewModel viewModel)
        {
            // Services are resolved before InitializeComponent. Only analytics is later called
            // with a null-conditional, so only that registration may be absent without failing.
            _cartService = DependencyService.Get<ICartService>();
            _productService = DependencyService.Get<IProductService>();
            _analyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
            
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(TabNavigation.TabbedPage, LocalizationResourceManager.Instance["Back"]);
            // The same instance becomes both the field used by the handlers and the BindingContext
            // for the XAML bindings.
            BindingContext = _viewModel = viewModel;
        }

        protected override void OnAppearing()
        {
            _viewModel.IsBusy = true;
            _viewModel.LoadOrderDetail.Execute(null);
        }
        
        private async void AddProductButton_Clicked(object sender, EventArgs e)
        {
            // The sender's BindingContext is the list row's item, so the cast assumes the button
            // sits inside a template bound to OrderDetailProduct.
            var button = (BindableObject)sender;
            var product = (OrderDetailProduct)button.BindingContext;

            // Adds exactly one unit by barcode. A failed result skips every following step
            // silently.
            var result = await _cartService.AddCartItem(product.BarCode, 1);
            if (result.Success)
            {
                await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["ProductAdded"]);
                _analyticsService?.LogEvent("add_to_cart",
                    new Dictionary<string, string> { { "item_name", product.Description },
                        { "item_category", product.Category } });

                await TabNavigation.LoadCartCount();
                // The prescription popup appears only after a successful add, on top of the
                // confirmation alert.
                if (product.Prescription)
                {
                    await PopupNavigation.Instance.PushAsync(new PrescriptionAlertPoupPage());
                }
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (TokenStore.IsValidToken())
            {
                OrderDetailProduct product = (OrderDetailProduct)((BindableObject)sender).BindingContext;
                ServiceResult favoriteResult = null;

                // The previous state decides which service call runs. IsFavorite is flipped before
                // the call, so the UI updates at once and stays flipped whatever the result.
                bool was = product.IsFavorite;
                product.IsFavorite = !product.IsFavorite;

                if (was == true)
                {
                    favoriteResult = await _productService.RemoveFavorite(product.BarCode);
                }
                else
                {
                    favoriteResult = await _productService.AddFavorite(product.BarCode, product.Description);
                }

                // Only a successful addition shows an alert; removals stay silent.
                if (was == false && favoriteResult.Success)
                {
                    await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["AddedAsFavorite"]);
                }
            }
            else
            {
                await TabNavigation.ShowLogin();
            }
        }

        private async void RatingButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new RatingPopupPage(_viewModel.Order));
        }

        private async void OpenTrackingOrderUrl_Clicked(object sender, EventArgs e)
        {
            // An empty or null URL shows a localized error instead of opening a blank web page.
            if (string.IsNullOrEmpty(_viewModel.Order.OrderTrackingURL))
            {
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["TrackYourOrderUrlEmpty"]);
                return;
            }

            try
            {
                await Navigation.PushModalAsync(new NavigationPage(new TrackingOrderWebPage(_viewModel.Order.OrderTrackingURL))
                {
                    BarBackgroundColor = Color.FromHex("11377E"),
                });
            }
            catch (Exception ex)
            {
                // Any exception from pushing the modal becomes a generic localized error alert.
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["Error"]);
            }
        }
    }

  
}
