/*
 * Lets the user pick one scheduled hour and hands it back to whoever listens for it. The
 * constructor loads the cart's products, then builds a schedule view model from the cart and uses
 * it as the binding context. Each time the page appears, the selection is cleared and the hour
 * options are reloaded. Tapping an hour restyles the list. Continue either publishes the chosen
 * hour and pops the page, or shows an error if no hour is chosen.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduledOrdersPage : ContentPage
    {
        GalsaVo.ViewModels.ScheduledOrdersViewModel _vm { get; set; }
        public ScheduledOrdersPage(GalsaVo.ViewModels.CartViewModel vmCart)
        {
            InitializeComponent();
            vmCart.LoadProductsCommand.Execute(null);
            BindingContext = _vm = new ViewModels.ScheduledOrdersViewModel(vmCart);
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Because the selection is cleared here, Continue shows the required-hour error until
            // an hour is chosen again.
            _vm.SelectedHour = null;
            _vm.LoadScheduleOptionsCommand.Execute(null);

        }

        private void ItemsCollectionView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Xamarin.Essentials.Vibration.Vibrate(TimeSpan.FromSeconds(Util.Configuration.VibrationTime));
            var tappedHour = e.Item as GalsaVo.Model.ScheduledHour;
            tappedHour.TextColor = ((Color)Application.Current.Resources["BrandBlue"]);
            tappedHour.BorderColor = ((Color)Application.Current.Resources["BrandBlue"]);
            tappedHour.Icon = "scheduledorder_acepted.png";


            foreach (var hour in _vm.ScheduledHoursList)
            {
                // Every hour except the view model's selected one is reset to the grey colors and
                // the question icon.
                if (hour != _vm.SelectedHour)
                {
                    hour.TextColor = ((Color)Application.Current.Resources["GrisDark"]);
                    hour.BorderColor = ((Color)Application.Current.Resources["GrisSistema"]);
                    hour.Icon = "scheduledorder_question.png";

                }

            }
        }

        async void btnCancelar_Clicked(System.Object sender, System.EventArgs e)
        {
            await Util.TabNavigation.TabbedPage.Navigation.PopToRootAsync();
        }

        async void btnContinuar_Clicked(System.Object sender, System.EventArgs e)
        {
            Xamarin.Essentials.Vibration.Vibrate(TimeSpan.FromSeconds(Util.Configuration.VibrationTime));
            if (_vm.SelectedHour != null)
            {
                // Subscribers to "ScheduledHours" for this page type receive the selected hour
                // before the page is popped.
                MessagingCenter.Send(this, "ScheduledHours", _vm.SelectedHour);
                await Util.TabNavigation.TabbedPage.Navigation.PopAsync();
            }
            else {
                await Util.DisplayAlert.ShowErrorAsync(Util.LocalizationResourceManager.Instance["ScheduleHourRequired"]);
            }

        }

    }

}
