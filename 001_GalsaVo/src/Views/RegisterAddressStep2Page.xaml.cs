/*
 * Runs the second address-registration step: each time the page appears it fills the shared view
 * model's Address coordinates, trying address geocoding first, then the device's last known
 * location, then a fixed pair. The save button creates or updates that same Address through the
 * user service, depending on IsEdit. On success the modal page closes and a confirmation shows;
 * otherwise the service's message is shown.
 */
using GalsaVo.Model;
using GalsaVo.Services;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterAddressStep2Page : ContentPage
    {

        /// <summary>
        /// Both services are looked up from DependencyService on every access rather than kept in a
        /// field.
        /// </summary>
        private IUserService _userService => DependencyService.Get<IUserService>();
        private IAddressService _addressService => DependencyService.Get<IAddressService>();
        private RegisterAddressViewModel _viewModel;

        public RegisterAddressStep2Page(RegisterAddressViewModel viewModel)
        {
            InitializeComponent();
            // The same instance is bound and kept, so map setup and save act on the Address the
            // bindings edit.
            BindingContext = _viewModel = viewModel;
        }

        private async Task InitMap()
        {
            var geoLocation = await TryGetAddressLocation();
            // TryGetLocation never returns null, so the coordinates below always get a value once
            // geocoding yields null.
            if (geoLocation == null)
                geoLocation = await TryGetLocation();

            _viewModel.Address.Latitude = geoLocation.Item1;
            _viewModel.Address.Longitude = geoLocation.Item2;
 
        }

        async Task<Tuple<double, double>> TryGetAddressLocation()
        {
            return await _addressService.GetAddressLocation(_viewModel.Address);

        }
        async Task<Tuple<double, double>> TryGetLocation()
        {
            Tuple<double, double> geoLocation = new Tuple<double, double>(32.522499, -117.046623);

            // Any failure here is swallowed, and the fixed pair above is returned instead.
            try
            {
                var address = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();

                if (address != null)
                    return new Tuple<double, double>(address.Latitude, address.Longitude);


            }
            catch (Exception)
            {
            }

            return geoLocation;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Because this runs on every appearance, coordinates are recomputed and overwritten
            // each time.
            await this.InitMap();
        }

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            _viewModel.IsBusy = true;
            ServiceResult serviceResult;
            if (!_viewModel.IsEdit)
            {
               
                serviceResult = await _userService.CreateAddress(_viewModel.Address);
            }
            else
            {
                serviceResult = await _userService.UpdateAddress(_viewModel.Address);
            }

            if (serviceResult.Success)
            {
                // The modal is closed first, then the confirmation alert is awaited.
                await Navigation.PopModalAsync();
                await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["AddedAdress"]);
            }
            else
            {
                await Util.DisplayAlert.ShowErrorAsync(serviceResult.Message);

            }
            _viewModel.IsBusy = false;
        }
    }
}
