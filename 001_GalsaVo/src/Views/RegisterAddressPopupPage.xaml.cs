/*
 * Creates or edits an address through a popup that pairs a state and city form with a map, whose
 * center becomes the address coordinates. When the page appears, the map is placed at the
 * address's own coordinates, the device's last known location or a fixed fallback point, and then
 * states are loaded. Each time the camera stops, the map center is written into the address and
 * the view model reloads address data for that point. The view model's MapForEdit event pushes the
 * matching state and city into the pickers. Saving validates, creates or updates, closes all
 * popups and reports the result.
 */
using GalsaVo.Controls.ui;
using GalsaVo.Model;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    public partial class RegisterAddressPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        IUserService _userService => DependencyService.Get<IUserService>();
        IAddressService _addressService => DependencyService.Get<IAddressService>();

        RegisterAddressViewModel _viewModel;
        Action _successCallback;
        /// <summary>
        /// Set when a map-driven state selection starts and cleared once the matching city has been
        /// applied.
        /// </summary>
        bool _prevetReplaceCity;

        Map _map;
        /// <summary>
        /// The address may be null when the callback-only constructor is used; the callback runs
        /// only after a successful save.
        /// </summary>
        public RegisterAddressPopupPage(Address address, Action callback)
        {
            InitializeComponent();
            Background = new Color(0,0,0,0.8);
            BindingContext = _viewModel = new RegisterAddressViewModel(address);
            HasSystemPadding = false;
            _successCallback = callback;
            _viewModel.MapForEdit += _viewModel_MapForEdit;
        }

        private async Task InitMap()
        {
            // A pair with either component equal to zero counts as no location, so (0, -99) falls
            // through to the device lookup.
            var tupleAddressLatLon = await TryGetAddressLocation();
            if (tupleAddressLatLon == null)
            {
                tupleAddressLatLon = await TryGetLocation();
            }
            // The starting point is stored before the map exists, so the address holds coordinates
            // even if the camera never reports an idle position.
            _viewModel.Address.Latitude = tupleAddressLatLon.Item1;
            _viewModel.Address.Longitude = tupleAddressLatLon.Item2;

            _map = new Map { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
            _map.CameraIdled += _map_CameraIdled;
            
            // Clearing first keeps a single map in the layout when OnAppearing runs again.
            MapStack.Children.Clear();
            MapStack.Children.Add(_map);
           
            _map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(tupleAddressLatLon.Item1, tupleAddressLatLon.Item2), Distance.FromMiles(1)).WithZoom(1));

        }

        /// <summary>
        /// Panning is how the user picks a position: every camera stop overwrites the coordinates
        /// with the map center and triggers a reverse lookup in the view model.
        /// </summary>
        private void _map_CameraIdled(object sender, CameraIdledEventArgs e)
        {
            var position = e.Position.Target;
            _viewModel.Address.Latitude = position.Latitude;
            _viewModel.Address.Longitude = position.Longitude;
            _viewModel.LoadAddressByLocation.Execute(null);
        }


        private async Task<Tuple<double, double>> TryGetAddressLocation()
        {
            var location = await CalculateLocation();
            if (location != null && (location.Item1 != 0 && location.Item2 != 0))
            {
                return location;
            }
            return null;
        }

        private async Task<Tuple<double, double>> TryGetLocation()
        {
            // Returned when there is no last known location or when the lookup throws; the
            // exception is swallowed.
            Tuple<double, double> geoLocation = new Tuple<double, double>(32.522499, -117.046623);
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();
                if (location != null)
                {
                    return new Tuple<double, double>(location.Latitude, location.Longitude);
                }
            }
            catch (Exception)
            {

            }
            return geoLocation;
        }


        private void _viewModel_MapForEdit(object sender, string e)
        {
            // The state match ignores case, while the city match below is exact. Setting
            // SelectedItem raises StatePicker_SelectedIndexChanged, which loads that state's
            // cities.
            if(e == "states")
            {
               
                _prevetReplaceCity = true;
                var state = _viewModel.States.FirstOrDefault(f => f.Description.ToLower() == _viewModel.Address.State.ToLower());
                if (state != null)
                {
                    StatePicker.SelectedItem = state;
                }
            }
            if (e == "cities")
            {
                var city = _viewModel.Cities.FirstOrDefault(f => f.Description == _viewModel.Address.City);
                if (city != null)
                {
                    CityPicker.SelectedItem = city;
                }
                _prevetReplaceCity = false;
            }
        }

        public RegisterAddressPopupPage(Action callback) : this(null, callback)
        {
        }

        /// <summary>
        /// The map is initialized before states load; the method is async void because it overrides
        /// a lifecycle method.
        /// </summary>
        protected async override void OnAppearing()
        {
            await InitMap();
            _viewModel.LoadStatesCommand.Execute(null);
        }

        public void OnCloseButtonTapped(object sender, EventArgs e)
        {
            CloseAllPopup();
        }

        private async void CloseAllPopup()
        {
            await PopupNavigation.Instance.PopAllAsync();
        }

        private void StatePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var state = StatePicker.SelectedItem as State;
            _viewModel.Address.State = state.Description;
            _viewModel.LoadCitiesCommand.Execute(state.IdState);
        }

        private void CityPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var city = CityPicker.SelectedItem as City;
            // A null selection is ignored and leaves the address city unchanged.
            if (city == null) return;
            _viewModel.Address.City = city.Description;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Any location message from an earlier attempt is hidden, then form validation runs
            // before the location check.
            LocationError.IsVisible = false;
            if (!ValidationHelper.IsFormValid(_viewModel.Address, this)) return;
            if (!_viewModel.Address.HasLocation())
            {
                LocationError.Text = LocalizationResourceManager.Instance["AddressFillRequired"];
                LocationError.IsVisible = true;
                return;
            }

            _viewModel.IsBusy = true;
            // IsEdit decides whether the address is updated or created.
            var response = !_viewModel.IsEdit ? await _userService.CreateAddress(_viewModel.Address) : await _userService.UpdateAddress(_viewModel.Address);

            if (response.Success)
            {
                // Popups are closed before the callback and the result popup are shown, so the
                // message is the only popup left open.
                await PopupNavigation.Instance.PopAllAsync();
                _successCallback?.Invoke();
                var message = !_viewModel.IsEdit ? LocalizationResourceManager.Instance["RegisterAddress"] : LocalizationResourceManager.Instance["UpdateAddress"];
                await PopupNavigation.Instance.PushAsync(new CustomMessagesPopup(new CustomMessagesViewModel(true) { Message = message }, 5), true);
            }
            else await PopupNavigation.Instance.PushAsync(new CustomMessagesPopup(new CustomMessagesViewModel(false) { Message = response.Message }, 5), true);
            // Reached on both success and failure paths, so the busy state is always cleared after
            // a response.
            _viewModel.IsBusy = false;
        }

        private void ShowLocationButton_Clicked(object sender, System.EventArgs e)
        {
            _viewModel.ShowLocation = true;
            _viewModel.HideLocation = false;
        }

        private async void HideLocationButton_Clicked(object sender, EventArgs e)
        {
            // The location section cannot be collapsed while the city fails the view model's range
            // check; an error popup is shown instead.
            if (!_viewModel.IsValidCity())
            {
                await PopupNavigation.Instance.PushAsync(new CustomMessagesPopup(new CustomMessagesViewModel(false) { Message = LocalizationResourceManager.Instance["CityOutOfRange"] }, 5), true);
                return;
            }
            _viewModel.ShowLocation = false;
            _viewModel.HideLocation = true;
        }
    }
}
