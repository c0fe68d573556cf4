/*
 * A Xamarin.Forms page that shows services and an ad carousel, both loaded through the view model
 * each time the page appears. A tap on a service opens a page chosen by that service's
 * description. A tap on an ad looks up the ad's bar code and opens the first matching product. The
 * constructor sets the product service and view model that the handlers below rely on.
 */
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace GalsaVo.Views
{
    public partial class ServicesPage : ContentPage
    {
        /// <summary>
        /// Resolved from DependencyService in the constructor and used only by the ad tap handler.
        /// </summary>
        private IProductService _productService;
        private ServicesViewModel _viewModel;

        public ServicesPage()
        {
            _productService = DependencyService.Get<IProductService>();
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, true);
            // The view model doubles as the binding context, so its commands and IsBusy drive the
            // bound controls.
            BindingContext = _viewModel = new ServicesViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The busy flag is raised only while the service list is still empty, so returning to
            // an already filled page shows no loading state. The two load commands are fired
            // without waiting, while the cart count is awaited.
            if (_viewModel.Services.Count == 0)
                _viewModel.IsBusy = true;
            _viewModel.LoadAdsCommand.Execute(null);
            _viewModel.LoadServicesCommand.Execute(null);
            await TabNavigation.LoadCartCount();
        }

        /// <summary>
        /// Taps on an unknown description fall through the switch and do nothing. On iOS each page
        /// is pushed onto the tabbed page's navigation stack; on Android it goes onto this page's
        /// own stack.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var element = sender as Element;
            var service = element.BindingContext as GalsaVo.Model.Service;
            switch (service.Description)
            {
                case "Recordatorios":
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await TabNavigation.TabbedPage.Navigation.PushAsync(new RemindersPage());
                    }
                    if (Device.RuntimePlatform == "Android")
                    {
                        await Navigation.PushAsync(new RemindersPage());
                    }
                    break;
                // Recargas and Servipagos open the same list page, told apart only by the
                // "Prepaid" or "Service" argument.
                case "Recargas":
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await TabNavigation.TabbedPage.Navigation.PushAsync(new ServicesListPage("Prepaid"));
                    }
                    if (Device.RuntimePlatform == "Android")
                    {
                        await Navigation.PushAsync(new ServicesListPage("Prepaid"));
                    }
                    break;
                case "Servipagos":
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await TabNavigation.TabbedPage.Navigation.PushAsync(new ServicesListPage("Service"));
                    }
                    if (Device.RuntimePlatform == "Android")
                    {
                        await Navigation.PushAsync(new ServicesListPage("Service"));
                    }
                    break;
                case "Boletos":
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await TabNavigation.TabbedPage.Navigation.PushAsync(new EventsListPage());
                    }
                    if (Device.RuntimePlatform == "Android")
                    {
                        await Navigation.PushAsync(new EventsListPage());
                    }
                    break;
            }
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var element = (Element)sender;
            var ad = element.BindingContext as GalsaVo.Model.Transport.InitAd;

            // Only the first search result is used; with no match the tap has no effect.
            var product = (await _productService.SearchProductByCode(ad.BarCode)).FirstOrDefault();

            if (product != null)
            {
                // The product page is pushed through the tabbed page on every platform.
                await TabNavigation.TabbedPage.Navigation.PushAsync(new ProductDetailPage(product));
            }
        }

        private void ItemsCarousel_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // Every scroll of the carousel is logged.
            ScrollHandler.LogScrollEvent();
        }
    }
}
