/*
 * Hosts the app's tabbed main page, with the tab bar placed at the bottom on Android. Each time
 * the page appears, it sets up tab navigation, loads cart and ticket counts and the GalnoVia
 * balance, and broadcasts them through MessagingCenter. When the tab changes, it copies the new
 * tab's title, shows login on the account tab when no valid token exists, and clears the items
 * page's last navigated page outside the offers tab.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using Plugin.FirebasePushNotification;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [DesignTimeVisible(false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : Xamarin.Forms.TabbedPage
    {
        private ICartService _cartService = DependencyService.Resolve<ICartService>();
        public MainPage()
        {
            InitializeComponent();

            // This is an Android-specific configuration, so the bottom placement applies only on
            // Android.
            this.On<Android>()
                .SetToolbarPlacement(ToolbarPlacement.Bottom);


            TabNavigation.SetupBackButton(this);
            this.CurrentPageChanged += CurrentPageHasChanged;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Queues the permission checks on the UI thread instead of awaiting them, so the loads
            // below start without waiting for them.
            Device.BeginInvokeOnMainThread(this.AskForPremissions);
            TabNavigation.InitTabbed(this);

            // The cart load finishes before the balance is requested, so the "UpdateCart" message
            // is sent before "UpdateGalnoVia".
            await this.LoadCart();
            await this.LoadGalnoVia();
        }

        private async void AskForPremissions()
        {
            var permissions = new List<Permission>();

            if (await CrossPermissions.Current.CheckPermissionStatusAsync<LocationWhenInUsePermission>() != PermissionStatus.Granted)
            {
                permissions.Add(Permission.Location);
            }

            if (await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>() != PermissionStatus.Granted)
            {
                permissions.Add(Permission.Storage);
            }
        }

        public async Task LoadCart()
        {
            // Without a valid token, nothing is fetched and no "UpdateCart" message is sent.
            if (TokenStore.IsValidToken())
            {
                List<Product> navAlnotroItems = await _cartService.GetCart();
                List<Product> tickets = await _cartService.GetCartTickets();
                MessagingCenter.Send(this, "UpdateCart", new UpdateCartDetail { ItemsCount = navAlnotroItems.Count, TicketsCount = tickets.Count });
            }

        }

        private void CurrentPageHasChanged(object sender, EventArgs e)
        {
            var sender2 = (Xamarin.Forms.TabbedPage)sender;



            Title = sender2?.CurrentPage?.Title ?? string.Empty;

            // Tabs are identified by their localized titles, so these checks depend on page titles
            // matching the resource strings for the current language.
            if (Title == LocalizationResourceManager.Instance["MenuMyAccont"] && !TokenStore.IsValidToken())
            {
                TabNavigation.ShowLogin().ConfigureAwait(false);
            }

            var itemPage = TabNavigation.ExcecuteTabFuncionts<ItemsPage>();

            if (Title != LocalizationResourceManager.Instance["MenuOffers"])
            {
                itemPage.ViewModel.LastNavigatedPage = string.Empty;
                OnPropertyChanged("LastNavigatedPage");
            }
        }

        public async Task LoadGalnoVia()
        {
            var balance = await Util.GalnoVia.GetTorvoVel();

            MessagingCenter.Send(this, "UpdateGalnoVia", balance);
        }
    }
}
