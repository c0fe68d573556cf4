/*
 * Shows a list of addresses bound to one AddressListViewModel and reloads that list whenever the
 * page appears. The add and edit popups each get a callback that re-runs the load command.
 * Deleting asks for confirmation first and then passes the address id to the view model. Scrolling
 * is only logged.
 */
using System;
using GalsaVo.Controls.ui;
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    public partial class AddressListPage : ContentPage
    {
        AddressListViewModel _vm; 

        public AddressListPage ()
		{
			InitializeComponent ();

            // The field and the BindingContext are the same instance, so commands run from code
            // act on the list the page shows.
            BindingContext = _vm = new AddressListViewModel();
		}

        async void AddAddressButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new RegisterAddressPopupPage(() =>
            {
                _vm.LoadAddressesCommand.Execute(null);
            }));
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _vm.LoadAddressesCommand.Execute(null);
        }

        public async void EditButton_Clicked(object sender, EventArgs e)
        {
            var btn = (View)sender;
            // Each row's button inherits that row's Address as its BindingContext, so the cast
            // finds the address that was tapped.
            var address = (Address)btn.BindingContext;
            await PopupNavigation.Instance.PushAsync(new RegisterAddressPopupPage(address, () =>
            {
                _vm.LoadAddressesCommand.Execute(null);
            }));
        }

        public async void DeleteButton_Clicked(object sender, EventArgs e)
        {
            var btn = (View)sender;
            var address = (Address)btn.BindingContext;
            var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
            {
                Title = "Eliminar Dirección",
                Message = "Deseas eliminar la dirección '" + address.Name + "'?"
            });
            if(result)
            {
                // The view model receives only the id, and only after the user confirms.
                _vm.DeleteAddressCommand.Execute(address.IdAddress);
            }
        }

        private void ItemsCollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            ScrollHandler.LogScrollEvent();
        }
    }
}
