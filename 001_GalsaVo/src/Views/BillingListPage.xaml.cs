/*
 * Shows the billing list through a view model that is also the page's binding context, reloading
 * it each time the page appears. Add and edit open a registration popup whose callback reloads the
 * list after it finishes. Delete asks for confirmation first, then runs the view model's delete
 * command with the billing's id.
 */
using System;
using GalsaVo.Model;
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;
using GalsaVo.Controls;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillingListPage : ContentPage
    {
        /// <summary>
        /// Same instance as BindingContext, so the handlers act on the bound data.
        /// </summary>
        BillingListViewModel _vm;
        public BillingListPage()
        {
            InitializeComponent();
            this.BindingContext = _vm = new BillingListViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears the selection before reloading on every appearance.
            _vm.SelectedBilling = null;
            _vm.LoadBillingsCommand.Execute(null);
        }

        private void ItemsCollectionView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }
        async private void AddBillingButton_Clicked(object sender, EventArgs e)
        {
            // Passes null where the edit handler passes the tapped billing.
            await PopupNavigation.Instance.PushAsync(new RegisterBillingPopupPage(null, () =>
            {
                _vm.LoadBillingsCommand.Execute(null);
            }), true);
        }

        async private void EditButton_Clicked(object sender, EventArgs e)
        {
            // Each row's button carries its billing as its binding context.
            Billing billing = (Billing)((BindableObject)sender).BindingContext;
            await PopupNavigation.Instance.PushAsync(new RegisterBillingPopupPage(billing, () =>
            {
                _vm.LoadBillingsCommand.Execute(null);
            }), true);
        }

        async private void DeleteButton_Clicked(object sender, EventArgs e)
        {
            BindableObject btn = sender as BindableObject;
            Billing billing = btn.BindingContext as Billing;
            bool confirmDelete = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
            {
                Title = "Eliminar Facturación",
                Message = $"Deseas eliminar la facturación '{billing.BusinessName}'?"
            });
            // Declining the confirmation leaves the billing and the list unchanged.
            if (confirmDelete)
            {
                _vm.DeleteBillingCommand.Execute(billing.IdBilling);
            }
        }
    }
}
