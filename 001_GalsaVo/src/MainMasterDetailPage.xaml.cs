/*
 * Hosts the side menu and the detail area, and turns each menu selection into navigation. The
 * constructor hooks the menu list's selection event and hands this page to TabNavigation, which
 * the handler uses for login, cart, URLs and tabs. The handler checks an item's flags in a fixed
 * order and stops at the first that applies, and each path clears the selection. On appearing, the
 * page applies the stored locale and, when the token is valid, sends the push-notification device
 * token to the user service.
 */
using System;
using System.Globalization;
using GalsaVo.Controls;
using GalsaVo.Model;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using GalsaVo.Views;
using Microsoft.AppCenter.Crashes;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMasterDetailPage : MasterDetailPage
    {
        public MainMasterDetailPageMasterViewModel ViewModel => MasterPage.ViewModel;
        private readonly IUserService _userService =
            DependencyService.Get<IUserService>();

        public MainMasterDetailPage()
        {
            InitializeComponent();

            MasterPage.ListView.ItemSelected += ListView_ItemSelected;
            // TabNavigation is given this page here, and the selection handler below routes its
            // login, cart, URL and tab requests through it.
            TabNavigation.InitMaster(this);
        }

        private async void ListView_ItemSelected(
            object sender,
            SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MainMasterDetailPageMenuItem;
            // Items that cannot lead anywhere only clear the selection: null items, dividers, and
            // entries with neither a target type nor an external URL.
            if (item == null
                || (item.TargetType == null && !item.IsExternalUrl)
                || item.IsDivider)
            {
                MasterPage.ListView.SelectedItem = null;
                return;
            }

            // Toggles between Spanish and English. A missing stored "LanguageKey" counts as "es",
            // so the first tap switches to "en". The menu is left open here (IsPresented = true),
            // unlike every other path.
            if (item.IsLangugageChanged)
            {
                var currentLanguage = TokenStore
                    .GetData<string>("LanguageKey").Result ?? "es";
                if (currentLanguage == "es")
                {
                    LocalizationResourceManager.Instance
                        .SetCulture(CultureInfo.GetCultureInfo("en"));
                }
                else
                {
                    LocalizationResourceManager.Instance
                        .SetCulture(CultureInfo.GetCultureInfo("es"));
                }

                item.Callback();
                IsPresented = true;
                MasterPage.ListView.SelectedItem = null;
                return;
            }
            
            if (item.IsExternalUrl)
            {
                await TabNavigation.OpenUrl(item.Url);
                IsPresented = false;
                MasterPage.ListView.SelectedItem = null;
                return;
            }

            // Login-gated items are checked after external URLs, so a URL item opens even without
            // a valid token.
            if (item.RequireLogin && !TokenStore.IsValidToken())
            {
                await TabNavigation.ShowLogin();
                IsPresented = false;
                MasterPage.ListView.SelectedItem = null;
                return;
            }

            // A callback takes precedence over every target-type option below, so an item with a
            // callback never creates a page.
            if (item.Callback != null)
            {
                item.Callback();
                IsPresented = false;
                MasterPage.ListView.SelectedItem = null;
                return;
            }

            if (item.TargetType == typeof(LoginPage))
            {
                await TabNavigation.ShowLogin();
                IsPresented = false;
                MasterPage.ListView.SelectedItem = null;
                return;
            }
            
            if (item.TargetType == typeof(CartPage))
            {
                await TabNavigation.ShowCart(false);
                IsPresented = false;
                MasterPage.ListView.SelectedItem = null;
                return;
            }

            // Each remaining item gets a new page from its TargetType's public parameterless
            // constructor. The Show* flags below are independent, so one item can set several of
            // them, and the same page instance is used for each.
            var page =
                (Page)Activator.CreateInstance(item.TargetType);

            // A registration page is given a close callback that opens the login flow.
            if (item.TargetType == typeof(RegisterPage))
            {
                ((RegisterPage)(object)page).CloseCallback = async() =>
                {
                    await TabNavigation.ShowLogin();
                };
            }

            if (item.ShowInDetail)
            {
                Detail = new NavigationPage(page)
                {
                    BarBackgroundColor = Color.FromHex("11377E")
                };
            }

            if (item.ShowInModal)
            {
                await Navigation.PushModalAsync(page);
            }

            if (item.ShowInModalWithNavigation)
            {
                await Navigation.PushModalAsync(
                    new NavigationPage(page)
                    {
                        BarBackgroundColor = Color.FromHex("11377E")
                    });
                NavigationPage.SetBackButtonTitle(this, LocalizationResourceManager.Instance["Back"]);
            }

            if (item.ShowInTabs)
            {
                // LoadTab receives the type, not the page created above.
                TabNavigation.LoadTab(item.TargetType);
            }

            if (item.ShowInPush)
            {
                await TabNavigation.TabbedPage.Navigation.PushAsync(page);
                NavigationPage.SetBackButtonTitle(TabNavigation.TabbedPage,
                    LocalizationResourceManager.Instance["Back"]);
            }

            // Necessary to unselect the item, otherwise when selecting the same one again, ItemSelected wouldn't trigger
            IsPresented = false;
            MasterPage.ListView.SelectedItem = null;
        }

        protected override async void OnAppearing()
        {
            // Applies the stored "localization" culture and defaults to "es". This key differs
            // from the "LanguageKey" that the menu toggle reads.
            var locale = await TokenStore.GetData<string>("localization") ??
                       "es";
            LocalizationResourceManager.Instance.SetCulture(CultureInfo.GetCultureInfo(locale));

            // Device-token registration failures are swallowed, so base.OnAppearing still runs.
            try
            {
                if (TokenStore.IsValidToken())
                {
                    var deviceToken = CrossFirebasePushNotification.Current.Token;
                    await _userService.SaveDeviceToken(deviceToken);
                }
            }
            catch
            {
                // ignored
            }

            base.OnAppearing();
        }
    }
}
