/*
 * Shows an order confirmation page whose bindings come from an OrderSuccessViewModel built from
 * the create-order response. The navigation-bar back button and hardware back are suppressed. The
 * user leaves through the next button, which returns to the root and opens OrdersPage, or the
 * close button, which runs the caller's callback.
 */
using System;
using System.Threading.Tasks;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartOrderSuccessPage : ContentPage
    {
        private OrderSuccessViewModel _viewModel;
        private System.Action _callback;

        public CartOrderSuccessPage(CreateOrderResponse createOrderResponse, System.Action callback)
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            TabNavigation.SetupBackButton(this);
            BindingContext = _viewModel = new OrderSuccessViewModel(createOrderResponse);
            _callback = callback;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the page stays open.
            return true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance of the page, not just the first, after the base
            // handler.
            await Util.GalnoVia.SaveGalnoViaBalace();
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
            // The pop and the push are separated by half a second, and OrdersPage goes onto the
            // tabbed page's stack rather than this page's.
            await Task.Delay(TimeSpan.FromSeconds(0.5));
            await TabNavigation.TabbedPage.Navigation.PushAsync(new OrdersPage());
        }

        private void OrdersList_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            ScrollHandler.LogScrollEvent();
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            // When no callback was supplied, closing does nothing.
            _callback?.Invoke();
        }
    }
}
