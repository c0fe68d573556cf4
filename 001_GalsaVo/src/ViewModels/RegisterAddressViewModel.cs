/*
 * Backs an address form for both creating and editing. Passing an existing address copies its
 * fields into a new RegisterAddress and turns on edit mode; without one, the form starts empty.
 * Commands fill the state and city pickers from the address service. Another command fills street,
 * number, suburb, zip code and state from a reverse geocode of the stored coordinates. MapForEdit
 * carries "states" or "cities" to tell the view which list has just finished loading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class RegisterAddressViewModel : BaseViewModel
    {
        private bool _isEdit = false;
        /// <summary>
        /// ShowLocation and HideLocation are separate flags with opposite defaults, and nothing
        /// here changes one when the other changes.
        /// </summary>
        private bool _showLocation = true;

        public event EventHandler<string> MapForEdit;

        public bool ShowLocation
        {
            get { return _showLocation; }
            set { SetProperty(ref _showLocation, value); }
        }
         private bool _hideLocation = false;

        public bool HideLocation
        {
            get { return _hideLocation; }
            set { SetProperty(ref _hideLocation, value); }
        }

        public ObservableCollection<State> States { get; set; }

        public ObservableCollection<City> Cities { get; set; }

        public RegisterAddress Address { get; set; }

        public Command LoadStatesCommand { get; set; }

        public Command LoadCitiesCommand { get; set; }

        public Command LoadAddressByLocation { get; set; }

        public bool IsEdit { get { return _isEdit; } }

        /// <summary>
        /// Field names differ between the two models: Number maps to ExteriorNumber and Interior
        /// maps to InteriorNumber. The form edits a new object, so the address passed in is left
        /// unchanged.
        /// </summary>
        public RegisterAddressViewModel(Address address = null)
        {
            Address = new RegisterAddress();
            if (address != null)
            {
                _isEdit = true;
                Address.Alias = address.Alias;
                Address.IdAddress = address.IdAddress;
                Address.Street = address.Street;
                Address.ExteriorNumber = address.Number;
                Address.InteriorNumber = address.Interior;
                Address.Suburb = address.Suburb;
                Address.City = address.City;
                Address.State = address.State;
                Address.Reference = address.Reference;
                Address.Latitude = address.Latitude;
                Address.Longitude = address.Longitude;
                Address.ZipCode = address.ZipCode;

                OnPropertyChanged("Address");
            }


            States = new ObservableCollection<State>();
            Cities = new ObservableCollection<City>();

            LoadStatesCommand = new Command(
                async (s) => await ExecuteLoadStatesCommand()
            );
             // The command parameter must be a boxed int state id; any other type fails the cast.
             LoadCitiesCommand = new Command(
                async (s) => await ExecuteLoadCitiesCommand((int)s)
            );
              LoadAddressByLocation = new Command(
                async (s) => await ExecuteLoadAddressByLocation()
            );
        }

        public bool IsValidCity()
        {
            // True only when Address.State equals "baja california" ignoring case. "Baja
            // California" passes, while null or any other state fails.
            return new string[] { "baja california" }.Any((c) => c.Equals(Address.State, StringComparison.InvariantCultureIgnoreCase));
        }

        async Task ExecuteLoadStatesCommand()
        {
            IsBusy = true;
            try
            {
                // States is cleared only after the fetch succeeds, so a failed request keeps the
                // previous list and is only logged.
                List<State> states = await _addressService.GetStates();

                States.Clear();
                foreach (State state in states)
                {
                    States.Add(state);
                }
            }
            catch (Exception ex)
            {
                Logs.Exception(ex);
            }
            finally
            {
                IsBusy = false;
            }

            // Sits after the finally block, so in edit mode the view is notified even when loading
            // failed.
            if (_isEdit) MapForEdit?.Invoke(this, "states");
        }

        async Task ExecuteLoadCitiesCommand(int idState)
        {
            IsBusy = true;
            try
            {
                // Same pattern for the cities of the given state id: the list is replaced only on
                // success, and "cities" is reported afterwards in edit mode.
                List<City> cities = await _addressService.GetCities(idState);

                Cities.Clear();
                foreach (City city in cities)
                {
                    Cities.Add(city);
                }
            }
            catch (Exception ex)
            {
                Logs.Exception(ex);
            }
            finally
            {
                IsBusy = false;
            }

            if (_isEdit)
                MapForEdit?.Invoke(this, "cities");
        }

        async Task ExecuteLoadAddressByLocation()
        {

            IsBusy = true;
            try
            {
                // Missing coordinates are sent as 0 through GetValueOrDefault.
                var result = await _addressService.GetReverseGeocode(Address.Latitude.GetValueOrDefault(), Address.Longitude.GetValueOrDefault());

                // Each result component fills every field whose type tag it carries. A later
                // component with the same tag overwrites an earlier one, and City is never set
                // here.
                foreach(var details in result)
                {
                    if (details.Types.Contains("street_number"))
                        Address.ExteriorNumber = details.LongName;
                    if (details.Types.Contains("route"))
                        Address.Street = details.LongName;
                    if (details.Types.Contains("neighborhood") || details.Types.Contains("sublocality"))
                        Address.Suburb = details.LongName;
                    if (details.Types.Contains("postal_code"))
                        Address.ZipCode = details.LongName;
                    if (details.Types.Contains("administrative_area_level_1"))
                        Address.State = details.LongName;
                }

                OnPropertyChanged("Address");

                // Raised in both modes, after the geocode may have replaced the state name.
                MapForEdit?.Invoke(this, "states");
            }
            catch (Exception ex)
            {
                Logs.Exception(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
