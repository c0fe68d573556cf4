/*
 * Shows one store's details in a popup bound to a view model built from that store; closing
 * removes every open popup, and the location button opens external maps with walking directions to
 * the store.
 */
using System;
using GalsaVo.Model;
using GalsaVo.ViewModels;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    public partial class StoreDetailPopupPage : PopupPage
    {
        private StoreDetailViewModel _viewModel;
        public StoreDetailPopupPage(Store store)
        {
            InitializeComponent();

            // The field keeps the view model so the location handler can read the store's name and
            // coordinates.
            BindingContext = _viewModel = new StoreDetailViewModel(store);
        }

        public void OnCloseButtonTapped(object sender, EventArgs e)
        {
            CloseAllPopup();
        }

        private async void CloseAllPopup()
        {
            // Pops the whole popup stack, with animation, not just this page.
            await PopupNavigation.Instance.PopAllAsync(true);
        }

        private async void LocationButton_Clicked(object sender, EventArgs e)
        {
            await CrossExternalMaps.Current.NavigateTo(_viewModel.Store.Name, _viewModel.Store.Latitude, _viewModel.Store.Longitude, NavigationType.Walking);
        }
    }
}
