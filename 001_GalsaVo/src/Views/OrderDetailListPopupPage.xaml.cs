/*
 * Popup page that shows an order's product lines, bound to an OrdersContentViewModel whose load
 * command runs each time the page appears. From it the user can add a line to the cart, toggle a
 * line as a favorite, or close every open popup. Row handlers read the tapped OrderDetailProduct
 * from the sender's BindingContext and call the cart or product service resolved through
 * DependencyService.
 */
using GalsaVo.Model.Transport;
using GalsaVo.Services;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDetailListPopupPage : PopupPage
    {
        private readonly ICartService _cartService;
        private readonly IProductService _productService;
        private OrdersContentViewModel _vm;

        public OrderDetailListPopupPage(OrdersContentViewModel vm)
        {
            _cartService = DependencyService.Get<ICartService>();
            _productService = DependencyService.Get<IProductService>();
            // The view model is kept in a field so OnAppearing can run its load command, and it is
            // assigned before InitializeComponent.
            BindingContext = _vm = vm;
            InitializeComponent();
        }

        public void OnCloseButtonTapped(object sender, EventArgs e)
        {
            CloseAllPopup();
        }

        /// <summary>
        /// Pops every popup on the stack, not only this one, with animation.
        /// </summary>
        private async void CloseAllPopup()
        {
            await PopupNavigation.Instance.PopAllAsync(true);
        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAllAsync(true);
        }

        private async void AddProductButton_Clicked(object sender, EventArgs e)
        {
            var item = (OrderDetailProduct)((BindableObject)sender).BindingContext;
            // Adds one unit by barcode; when the result is unsuccessful nothing is shown.
            var result = await _cartService.AddCartItem(item.BarCode, 1);

            if (result.Success)
            {
                await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["ProductAdded"]);
                // Refreshes the cart count once the confirmation alert has been awaited.
                await TabNavigation.LoadCartCount().ConfigureAwait(false);
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Without a valid token the user is sent to login and the favorite flag is left
            // unchanged.
            if (TokenStore.IsValidToken())
            {
                var item = (OrderDetailProduct)((BindableObject)sender).BindingContext;

                bool was = item.IsFavorite;
                // The flag is flipped before the request, and the response does not change it
                // back.
                item.IsFavorite = !item.IsFavorite;

                var response = was ?
                    await _productService.RemoveFavorite(item.BarCode) :
                    await _productService.AddFavorite(item.BarCode, item.Description);

                // Only an added favorite is confirmed; removals show no alert.
                if (!was && response.Success)
                {
                    await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["AddedAsFavorite"]);
                }
            }
            else
            {
                await TabNavigation.ShowLogin();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads the order detail on every appearance, passing no parameter.
            _vm.LoadOrderDetail.Execute(null);
        }
    }
}
