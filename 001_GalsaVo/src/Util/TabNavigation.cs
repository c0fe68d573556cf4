/*
 * Holds the app's root TabbedPage and MasterDetailPage in static fields and routes navigation,
 * alerts, login, cart and logout through them. InitTabbed, InitMaster and SetMenuViewModel must
 * run before the other methods, because those dereference the stored pages and view model
 * directly. The cart and reminders entries check TokenStore for a token first and fall back to the
 * login modal. Follow-up pages differ by platform: Android shows them as modals wrapped in a
 * coloured NavigationPage, while iOS pushes them onto the tab's own stack.
 */
using GalsaVo.Model.Transport;
using GalsaVo.Services;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using GalsaVo.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalsaVo.Util
{
    public static class TabNavigation
    {
        /// <summary>
        /// Hex colours have no leading # and are passed to Color.FromHex.
        /// </summary>
        public const string PRIMARY_COLOR = "11377E";
        public const string PRIMARY_DARK_COLOR = "0F3E82";
        public const string MEDIUM_BLUE = "0249ad";
        public const string BRAND_BLUE = "1c3879";
        static TabbedPage _tab;
        static MasterDetailPage _masterDetail;

        static MainMasterDetailPageMasterViewModel _mainMasterDetailPageMasterViewModel;

        public static TabbedPage TabbedPage { get => _tab; }
        public static MasterDetailPage MasterDetail { get => _masterDetail; }

        public static void SetMenuViewModel(MainMasterDetailPageMasterViewModel viewModel) => _mainMasterDetailPageMasterViewModel = viewModel;
        public static void SetupBackButton(BindableObject @object)
        {
            NavigationPage.SetBackButtonTitle(@object, LocalizationResourceManager.Instance["Back"]);
        }

        public static void SetHasBackButton(Page page, bool has)
        {
            NavigationPage.SetHasBackButton(page, has);
        }

        public static void InitTabbed(TabbedPage tabbedPage)
        {
            _tab = tabbedPage;
        }
        public static void InitMaster(MasterDetailPage masterDetail)
        {
            _masterDetail = masterDetail;
        }
        public static async Task ShowLogin()
        {
            await TabbedPage.Navigation.PushModalAsync(CreateLoginPage());
        }

        public static async Task ShowCart(bool isTicketsCheckout = false)
        {
            if (TokenStore.IsValidToken())
            {
                // Saving null stores an empty string, which GetData<T> reads back as default, so
                // this clears the last saved method before checkout.
                await TokenStore.SaveData(TokenStore.LAST_ONLINE_METHOD_SAVED, null);

                // The callback runs when the cart page reports completion and opens the orders
                // page; its success flag is ignored. Platforms other than Android and iOS get no
                // page.
                if (Device.RuntimePlatform == "Android")
                    await TabbedPage.Navigation.PushAsync(new CartPickOrAddressPage(async (success) => { await TabbedPage.Navigation.PushModalAsync(new NavigationPage(new OrdersPage()) { BarBackgroundColor = Color.FromHex(PRIMARY_COLOR) }); }, isTicketsCheckout));
                if (Device.RuntimePlatform == "iOS")
                    await TabbedPage.Navigation.PushAsync(new CartPickOrAddressPage(async (success) => { await TabbedPage.Navigation.PushAsync(new OrdersPage()); }, isTicketsCheckout));
            }
            else
                await ShowLogin();
        }

        public static async Task ShowReminders()
        {
            if (TokenStore.IsValidToken())
            {
                // This follows the same flow as ShowCart with isTicketsCheckout false, but on
                // Android the cart page itself is shown modally inside its own coloured
                // NavigationPage. The last-method key is not cleared here.
                if (Device.RuntimePlatform == "Android")
                    await TabbedPage.Navigation.PushModalAsync(new NavigationPage(new CartPickOrAddressPage(async (success) => { await TabbedPage.Navigation.PushModalAsync(new NavigationPage(new OrdersPage()) { BarBackgroundColor = Color.FromHex(PRIMARY_COLOR) }); }, false)) { BarBackgroundColor = Color.FromHex(PRIMARY_COLOR) });
                if (Device.RuntimePlatform == "iOS")
                    await TabbedPage.Navigation.PushAsync(new CartPickOrAddressPage(async (success) => { await TabbedPage.Navigation.PushAsync(new OrdersPage()); }, false));
            }
            else
                await ShowLogin();
        }
        public static async Task DisplayAlert(string title, string message, string cancel)
        {
            await TabbedPage.DisplayAlert(title, message, cancel);
        }

        /// <summary>
        /// Returns true when the user taps accept and false for cancel.
        /// </summary>
        public static async Task<bool> DisplayAlert(string title, string message, string accept = "OK", string cancel = "Cancel")
        {
            return await TabbedPage.DisplayAlert(title, message, accept, cancel);
        }

        public static async Task LoadCartCount()
        {
            // The cast requires the root tabbed page to be a MainPage.
            await ((MainPage)TabbedPage).LoadCart();
        }
        public static async Task LoadGalnoViaAmount()
        {
            await ((MainPage)TabbedPage).LoadGalnoVia();
        }

        public static void GoToMainPage()
        {
            // Replaces the whole detail with a fresh MainPage, so the earlier detail's navigation
            // stack is not kept.
            _masterDetail.Detail = new NavigationPage(new MainPage()) { BarBackgroundColor = Color.FromHex(PRIMARY_COLOR), BarTextColor = Color.White };
        }

        public static LoginPage CreateLoginPage()
        {
            // The callback alerts only on a successful login, but it rebuilds the menu in either
            // case.
            return new LoginPage(async (success) =>
            {
                if (success)
                    await GalsaVo.Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["LoginSuccessfully"]);
                ((MainMasterDetailPage)MasterDetail).ViewModel.CreateMenu();
            });
        }


        public static T LoadTab<T>() where T : Page
        {
            // Every tab child must be a NavigationPage. Matching uses the exact root page type, so
            // a subclass of T does not match.
            var page = _tab.Children.FirstOrDefault(e => ((NavigationPage)e).RootPage.GetType() == typeof(T));
            if (page != null)
            {
                // Switches the visible tab before returning the root page. The method returns null
                // when no tab hosts T.
                _tab.CurrentPage = page;
                _tab.CurrentPage.Focus();
                return (T)((NavigationPage)page).RootPage;
            }
            return null;
        }

        public static T ExcecuteTabFuncionts<T>() where T : Page
        {
            // Uses the same lookup as LoadTab<T> but leaves the current tab unchanged.
            var page = _tab.Children.FirstOrDefault(e => ((NavigationPage)e).RootPage.GetType() == typeof(T));
            if (page != null)
            {
                return (T)((NavigationPage)page).RootPage;
            }
            return null;
        }

        /// <summary>
        /// Non-generic form of LoadTab for a type known only at run time.
        /// </summary>
        public static object LoadTab(Type t)
        {
            var page = _tab.Children.FirstOrDefault(e => ((NavigationPage)e).RootPage.GetType() == t);

            if (page != null)
            {
                _tab.CurrentPage = page;
                _tab.CurrentPage.Focus();
                return ((NavigationPage)page).RootPage;
            }
            return null;
        }

        /// <summary>
        /// Because this is async void, callers cannot await completion, and exceptions are not
        /// returned to them.
        /// </summary>
        public static async void Logout()
        {

            DependencyService.Resolve<IFavoriteService>().RemoveAll();
            // Values that must survive logout are read before ClearAll wipes storage and are
            // written back afterwards. A missing TimeSpan reads as TimeSpan.Zero and is saved back
            // as zero.
            var ads = await TokenStore.GetData<List<InitAd>>(TokenStore.ADS_INIT_KEY);
            var OrdersInProcess = await TokenStore.GetData<List<OrderInProcess>>(TokenStore.ORDERS_IN_PROCESS_INIT_KEY);
            var beginService = await TokenStore.GetData<TimeSpan>(TokenStore.CHECKOUT_SERVICE_BEGIN);
            var endService = await TokenStore.GetData<TimeSpan>(TokenStore.CHECKOUT_SERVICE_END);
            TokenStore.ClearAll();
            TokenStore.RemoveData(TokenStore.GALNOVIA);
            TokenStore.RemoveData(TokenStore.TORVOVEL);
            await TokenStore.SaveData(TokenStore.ADS_INIT_KEY, ads);
            await TokenStore.SaveData(TokenStore.ORDERS_IN_PROCESS_INIT_KEY, OrdersInProcess);
            await TokenStore.SaveData(TokenStore.CHECKOUT_SERVICE_BEGIN, beginService);
            await TokenStore.SaveData(TokenStore.CHECKOUT_SERVICE_END, endService);
            // Requires SetMenuViewModel to have been called earlier.
            _mainMasterDetailPageMasterViewModel.CreateMenu();
            TabNavigation.GoToMainPage();
        }
        public static async Task OpenUrl(string url)
        {
            // Only iOS and Android are handled; on other platforms nothing opens.
            if (Device.RuntimePlatform == "iOS")
                await Launcher.TryOpenAsync(url);
            if (Device.RuntimePlatform == "Android")
                await OpenBrowser(new Uri(url));
        }

        static async Task OpenBrowser(Uri uri)
        {
            try
            {
                // Failures to open the browser are swallowed, so OpenUrl completes without
                // signalling them.
                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {


            }
        }
        public static async Task ClosePopupNavigationInstances()
        {
            Logs.Log($"Cerrando popups: {Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count}");
            // Pops only the topmost popup, not the whole stack.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
        public static async Task CloseLastModalNavigationInstance()
        {
            Logs.Log($"Cerrando popups: {TabbedPage.Navigation.ModalStack.Count}");
            // Likewise removes only the top modal page from the tabbed page's navigation.
            if (TabbedPage.Navigation.ModalStack.Count > 0)
                await TabbedPage.Navigation.PopModalAsync();
        }
    }
}
