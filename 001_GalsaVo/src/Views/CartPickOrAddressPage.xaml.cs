/*
 * Lets the user choose between delivery to an address and store pickup before checkout. One
 * CartViewModel, built in the constructor with the checkout callback, is shared with CartPage and
 * ScheduledOrdersPage. A chosen scheduled hour arrives as a "ScheduledHours" message from
 * ScheduledOrdersPage. Each time the page appears it checks service hours and, if the service is
 * closed and no hour is chosen, opens ScheduledOrdersPage. Both buttons refuse to continue under
 * that same condition.
 */
using GalsaVo.Model;
using GalsaVo.Shared;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPickOrAddressPage : ContentPage
    {
        CartViewModel _viewModel;
        IFirebaseAnalyticsService _analyticsService;
        ScheduledHour SelectedScheduleHour;
        /// <summary>
        /// Set only in OnAppearing, so it stays false until the first out-of-service check
        /// finishes.
        /// </summary>
        bool IsOutOfBussinesHours;

        public CartPickOrAddressPage(Action<bool> finishCheckout, bool isTicketsCheckout = false)
        {
            _analyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, LocalizationResourceManager.Instance["Back"]);
            CartViewModel context = new CartViewModel() { FinishCheckout = finishCheckout, IsTicketsCheckout  = isTicketsCheckout };
            _viewModel = context;
            BindingContext = context;
            _analyticsService.LogEvent("begin_checkout");
            // The hour comes back through this message, not a return value, so it is null until
            // ScheduledOrdersPage sends one.
            MessagingCenter.Subscribe<ScheduledOrdersPage, ScheduledHour>(this, "ScheduledHours", GetSelectedScheduledHour);
        }

        void GetSelectedScheduledHour(Page page, ScheduledHour arg)
        {
            SelectedScheduleHour = arg;
        }
        async void AddressButton_Clicked(object sender, EventArgs e)
        {
            Vibration.Vibrate(TimeSpan.FromSeconds(Configuration.VibrationTime));

            // Outside business hours an order needs a scheduled hour, so without one the tap does
            // nothing.
            if (SelectedScheduleHour == null && IsOutOfBussinesHours) { return; }

            _viewModel.IsPickup = false;
            // Clears any store chosen earlier on the shared view model.
            _viewModel.SelectedStore = null;

            // The hour is copied only when present, so a null never overwrites one already on the
            // view model.
            if (SelectedScheduleHour != null)
            {
                _viewModel.SelectedSheduledHour = SelectedScheduleHour;
            }

            await Navigation.PushAsync(new CartPage(_viewModel));
        }

        async void PickupButton_Clicked(object sender, EventArgs e)
        {
            Vibration.Vibrate(TimeSpan.FromSeconds(Configuration.VibrationTime));

            if (SelectedScheduleHour == null && IsOutOfBussinesHours) { return; }

            _viewModel.IsPickup = true;
            _viewModel.SelectedStore = null;

            if (SelectedScheduleHour != null)
            {
                _viewModel.SelectedSheduledHour = SelectedScheduleHour;
            }
            await Navigation.PushAsync(new CartPage(_viewModel));
        }   

        protected async override void OnAppearing()
        {
            await Util.GalnoVia.SaveGalnoViaBalace();
            _viewModel.LoadImagesCommand.Execute(null);
            // This is re-checked on every appearance, including a return from ScheduledOrdersPage.
            IsOutOfBussinesHours = await OutOfServiceHelper.IsOutOfService();
            if (SelectedScheduleHour == null && IsOutOfBussinesHours)
            {
                await TabNavigation.TabbedPage.Navigation.PushAsync(new ScheduledOrdersPage(_viewModel));
            }
        }
    }
}
