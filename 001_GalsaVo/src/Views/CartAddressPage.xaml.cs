/*
 * Drives a checkout step where the user picks either a delivery address or a store before
 * continuing. All selection state lives in a CartAddressViewModel wrapped around the shared
 * CartViewModel. Tapping an address highlights it and clears any store, while picking a store or
 * hitting the tap gesture clears every address highlight. Commit copies the chosen address into
 * the CartViewModel and opens the next checkout page, and addresses reload on every appearance and
 * after the add-address popup.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Services;
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.Controls.ui;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartAddressPage : ContentPage
    {
        CartAddressViewModel _vm;

        public CartAddressPage(CartViewModel cartViewModel)
        {
            InitializeComponent();
            // The address rows: the card cell that CartAddressPage.AddressCell.xaml.cs builds.
            ItemsCollectionView.ItemTemplate = new DataTemplate(() => new bf { parentValues = new object[] { ItemsCollectionView, this } }.LoadDataTemplate());

            // The field and the page's BindingContext hold the same instance, so XAML bindings and
            // these handlers read and write one shared state.
            BindingContext = _vm = new CartAddressViewModel(cartViewModel);

            TabNavigation.SetupBackButton(this);

        }

        private async  void CommitButton_Clicked(object sender, EventArgs e)
        {
            if (null == _vm.SelectedAddress)
            {         
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["AddressRequired"]);
                return;
            }

            // The next page is built from this same CartViewModel, so the address must be stored
            // on it before the push.
            _vm.CartViewModel.SelectedAddress = _vm.SelectedAddress;

            if (!_vm.CartViewModel.IsTicketsCheckout)
                await Navigation.PushAsync(new CartPaymentMethodPage(_vm.CartViewModel));
            else
                await Navigation.PushAsync(new OrderDetailPage(_vm.CartViewModel, new CartPaymentMethodViewModel(_vm.CartViewModel)));
        }

        private async void AddAddressButton_Clicked(object sender, EventArgs e)
        {
            // The popup's callback reruns the load command so a newly registered address shows up
            // in the list.
            await PopupNavigation.Instance.PushAsync(new RegisterAddressPopupPage(() => { _vm.LoadAddressesCommand.Execute(null); }));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing the selection on each appearance means returning from a later page makes
            // the user choose again.
            _vm.SelectedAddress = null;
            _vm.LoadAddressesCommand.Execute(null);
        }

        private void ItemsCollectionView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var address = e.Item as Address;

            address.Background = Color.Azure;
            // Every address except the view model's SelectedAddress goes back to White, so the
            // Azure highlight stays only if SelectedAddress already refers to the tapped item.
            foreach (Address ad in _vm.Addresses)
            {
                if (ad != _vm.SelectedAddress)
                {
                    ad.Background = Color.White;
                }
            }

            // Picking an address drops any chosen store, so only one of the two stays selected.
            _vm.SetSelectedStore(null);
        }

        private async void StoreAddressButton_Clicked(object sender, EventArgs e)
        {
            // The callback gets the store picked in the popup, and all address highlights are then
            // reset.
            await PopupNavigation.Instance.PushAsync(new StoresPopupPage(store => { 
                _vm.SetSelectedStore(store);

                foreach (Address ad in _vm.Addresses)
                {                   
                    ad.Background = Color.White;
                }
            }));
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _vm.SetSelectedStore(null);

            foreach (Address ad in _vm.Addresses)
            {
                ad.Background = Color.White;
            }
        }
    }
}
