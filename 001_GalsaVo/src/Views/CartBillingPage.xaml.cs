/*
 * Shows the cart's billing entries so the user can pick one, reloading the list each time the page
 * appears and highlighting the tapped entry. The choice is copied onto the shared cart view model
 * and passed to the order detail page, together with the payment method view model this page was
 * given. Adding a billing opens a popup.
 */
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalsaVo.Controls.ui;
using Rg.Plugins.Popup.Services;
using GalsaVo.Services;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartBillingPage : ContentPage
    {
        private CartBillingViewModel _vm;
        private CartPaymentMethodViewModel _cartPaymentMethodViewModel;
        public CartBillingPage(CartViewModel cartViewModel, CartPaymentMethodViewModel cartPaymentMethodViewModel)
        {
            _cartPaymentMethodViewModel = cartPaymentMethodViewModel;
            InitializeComponent();

            BindingContext = _vm = new CartBillingViewModel(cartViewModel);

            TabNavigation.SetupBackButton(this);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The selection is cleared before reloading, so returning to this page starts with
            // nothing chosen.
            _vm.SelectedBilling = null;
                _vm.LoadBillingsCommand.Execute(null);
        }

        private async void CommitButton_Clicked(object sender, EventArgs e)
        {
            // The selection is written to the shared cart view model before navigating, so the
            // order detail page reads it from there.
            _vm.CartViewModel.SelectedBilling = _vm.SelectedBilling;
            await Navigation.PushAsync(new OrderDetailPage(_vm.CartViewModel, _cartPaymentMethodViewModel));
        }

        private void ItemsCollectionView_ItemTapped(object sender, ItemTappedEventArgs e)
        { 
            (e.Item as Billing).Background = Color.Azure;
            // The tapped entry is set to azure first; every entry other than the view model's
            // selection is then reset to white.
            foreach (Billing item in _vm.Billings)
                if (item != _vm.SelectedBilling) item.Background = Color.White;
        }

        private async void AddBillingButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new RegisterBillingPopupPage(null, () =>
            {
                // The popup runs this callback so the newly registered billing appears in the
                // list.
                _vm.LoadBillingsCommand.Execute(null);
            }));
        }
    }
}
