/*
 * Backs a billing data form for creating or editing. An existing Billing is copied into a new
 * BillingRequest and turns on edit mode, and RfcType offers two fixed picker choices. States and
 * cities load from the address service into the picker lists. After each load, MapForEdit reports
 * "states" or "cities", but only in edit mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class RegisterBillingViewModel : BaseViewModel
    {
        private bool _isEdit = false;

        public event EventHandler<string> MapForEdit;

        public ObservableCollection<State> States { get; set; }

        public ObservableCollection<City> Cities { get; set; }

        public BillingRequest Billing { get; set; }

        public Command LoadStatesCommand { get; set; }

        public Command LoadCitiesCommand { get; set; }

        public bool IsEdit { get { return _isEdit; } }

        /// <summary>
        /// A public field rather than a property, holding two fixed choices with ids 1 and 2. The
        /// constructor raises a change for it by name.
        /// </summary>
        public ObservableCollection<PickerValue> RfcType = new ObservableCollection<PickerValue>()
        {
            new PickerValue(1, "MORAL"),
            new PickerValue(2, "FISICA")
        };

        public RegisterBillingViewModel(Billing billing = null)
        {
            Billing = new BillingRequest();
            if (billing != null)
            {
                _isEdit = true;
                // Number maps to ExteriorNumber and Interior maps to InteriorNumber; RfcType and
                // the other fields are copied as they are.
                Billing.IdBilling = billing.IdBilling;
                Billing.Name = billing.Name;
                Billing.BusinessName = billing.BusinessName;
                Billing.Rfc = billing.Rfc;
                Billing.Street = billing.Street;
                Billing.ExteriorNumber = billing.Number;
                Billing.InteriorNumber = billing.Interior;
                Billing.Suburb = billing.Suburb;
                Billing.BetweenStreet1 = billing.BetweenStreet1;
                Billing.BetweenStreet2 = billing.BetweenStreet2;
                Billing.ZipCode = billing.ZipCode;
                Billing.City = billing.City;
                Billing.State = billing.State;
                Billing.Email = billing.Email;
                Billing.RfcType = billing.RfcType;

                OnPropertyChanged("Billing");
            }

            States = new ObservableCollection<State>();
            Cities = new ObservableCollection<City>();

            LoadStatesCommand = new Command(
                async (s) => await ExecuteLoadStatesCommand()
            );
            // The command parameter must be a boxed int state id.
            LoadCitiesCommand = new Command(
               async (s) => await ExecuteLoadCitiesCommand((int)s)
            );

            OnPropertyChanged("RfcType");
        }

        async Task ExecuteLoadStatesCommand()
        {
            IsBusy = true;
            try
            {
                List<State> states = await _addressService.GetStates();

                // Cleared only after the fetch succeeds, so a failure leaves the previous states
                // in place and is only logged.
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

            // Placed after finally, so in edit mode it is raised even when the request failed.
            if (_isEdit) MapForEdit?.Invoke(this, "states");
        }

        async Task ExecuteLoadCitiesCommand(int idState)
        {
            IsBusy = true;
            try
            {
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

            // Reported the same way for cities, regardless of whether the city request succeeded.
            if (_isEdit)
                MapForEdit?.Invoke(this, "cities");
        }
    }
}
