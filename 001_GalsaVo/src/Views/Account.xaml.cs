/*
 * Shows the account menu and turns each tapped menu entry into an action. The page's view model
 * builds the menu, and it is built again when the page appears and shortly after any localization
 * change. A selection is handled in a fixed order: ignored entries, external links, callbacks, the
 * login gate, the login and cart shortcuts, and finally a page created from the entry's type.
 * After every outcome the selection is cleared, so the same entry can be tapped again.
 */
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace GalsaVo.Views
{
    public partial class Account : ContentPage
    {
        AccountViewModel _vm;

        public Account()
        {
            InitializeComponent();

            // The same view model instance feeds the bindings and is rebuilt later through
            // CreateMenu.
            BindingContext = _vm = new AccountViewModel();

            MenuItemsListViewPrivate.ItemSelected += MenuItemsListViewPrivate_ItemSelected;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        async void MenuItemsListViewPrivate_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MainMasterDetailPageMenuItem;
            // Clearing SelectedItem raises this event again with a null item, and this check
            // returns on it. Entries with no target, link or callback, and dividers, do nothing.
            if (item == null || (item.TargetType == null && !item.IsExternalUrl && item.Callback == null) || item.IsDivider)
            {
                MenuItemsListViewPrivate.SelectedItem = null;
                return;
            }

            if (item.IsExternalUrl)
            {
                await TabNavigation.OpenUrl(item.Url);
                MenuItemsListViewPrivate.SelectedItem = null;
                return;
            }

            if (item.Callback != null)
            {
                item.Callback();
                MenuItemsListViewPrivate.SelectedItem = null;
                return;
            }


            //If this menu item requires login access but the user hasn't got a valid token
            //go to log in page
            if (item.RequireLogin && !TokenStore.IsValidToken())
            {
                await TabNavigation.ShowLogin();
                MenuItemsListViewPrivate.SelectedItem = null;
                return;
            }

            if (item.TargetType == typeof(LoginPage))
            {
                await TabNavigation.ShowLogin();
                MenuItemsListViewPrivate.SelectedItem = null;
                return;
            }

            if (item.TargetType == typeof(CartPage))
            {
                await TabNavigation.ShowCart(false);
                MenuItemsListViewPrivate.SelectedItem = null;
                return;
            }

            // The target type needs a parameterless constructor to be created here.
            var page = (Page)Activator.CreateInstance(item.TargetType);
            if (item.TargetType == typeof(RegisterPage))
            {
                ((RegisterPage)page).CloseCallback = async () =>
                {
                    await TabNavigation.ShowLogin();
                };
            }

            // These display flags are checked independently, so an entry with several flags set
            // shows the same page in several ways.
            if (item.ShowInModal)
            {
                await Navigation.PushModalAsync(page);
            }

            if (item.ShowInModalWithNavigation)
            {
                var navPage = new NavigationPage(page)
                {
                    BarBackgroundColor = Color.FromHex("11377E")
                };
                await Navigation.PushModalAsync(navPage);

                NavigationPage.SetBackButtonTitle(this, LocalizationResourceManager.Instance["Back"]);
            }

            if (item.ShowInTabs)
            {
                TabNavigation.LoadTab(item.TargetType);
            }

            if (item.ShowInPush) 
            {
                // Pops the top page before pushing, so the new page replaces it instead of
                // stacking on it.
                await TabNavigation.TabbedPage.Navigation.PopAsync();
                await TabNavigation.TabbedPage.Navigation.PushAsync(page);
            }

            if (item.ShowInCurrentNavigation)
            {
                await TabNavigation.TabbedPage.Navigation.PushAsync(page);
            }

            MenuItemsListViewPrivate.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribing here and unsubscribing in OnDisappearing limits language updates to the
            // time the page is visible.
            LocalizationResourceManager.Instance.PropertyChanged += Instance_PropertyChanged;

            _vm.CreateMenu();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            LocalizationResourceManager.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each change waits 100 ms before the menu is rebuilt; returning false stops the timer
            // after one run.
            Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
            {
                _vm.CreateMenu();

                return false;
            });
        }
    }
}
