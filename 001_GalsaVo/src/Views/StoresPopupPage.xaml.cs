/*
 * Lets the user pick a store in a popup. When the page appears, it asks the view model to load
 * stores, and it filters them as the search text changes. Selecting an item passes that store to
 * the constructor's callback and then closes every open popup. The close button closes them
 * without calling the callback.
 */
using System;
using GalsaVo.Model;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoresPopupPage : PopupPage
    {
        StoresPopupViewModel _viewModel;
        Action<Store> _selectedCallback;
        public StoresPopupPage(Action<Store> callback)
        {
            InitializeComponent();
            BindingContext = _viewModel = new StoresPopupViewModel();
            _selectedCallback = callback;
        }

        public void OnCloseButtonTapped(object sender, EventArgs e)
        {
            CloseAllPopup();
        }
        async void CloseAllPopup()
        {
            // PopAllAsync(true) animates and removes every popup on the stack, not only this page.
            await  PopupNavigation.Instance.PopAllAsync(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.LoadStoresCommand.Execute(null);
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.SearchStores(e.NewTextValue);
        }

        private async void ItemsCollectionView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // If the selected item is not a Store, the callback receives null. If no callback was
            // supplied, nothing is invoked.
            _selectedCallback?.Invoke(ItemsCollectionView.SelectedItem as Store);
            await  PopupNavigation.Instance.PopAllAsync(true);
        }
    }
}
