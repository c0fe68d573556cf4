/*
 * Backs a bank card form for adding or editing a card together with its address fields. A card
 * passed to the constructor is copied into a new RegisterBankCard and turns on edit mode; without
 * one, the form starts empty. The state and city commands fill the picker lists from the address
 * service. MapForEdit reports "states" or "cities" after each load, but only in edit mode.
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
    public class RegisterBankCardViewModel : BaseViewModel
    {
        private bool _isEdit = false;

        public event EventHandler<string> MapForEdit;

        public ObservableCollection<State> States { get; set; }

        public ObservableCollection<City> Cities { get; set; }

        public RegisterBankCard BankCard { get; set; }

        public Command LoadStatesCommand { get; set; }

        public Command LoadCitiesCommand { get; set; }

        public bool IsEdit { get { return _isEdit; } }

        public RegisterBankCardViewModel(BankCard card = null)
        {
            BankCard = new RegisterBankCard();
            if (card != null)
            {
                _isEdit = true;
                // Two names differ between the models: Phone becomes PhoneNumber and
                // ExternalNumber becomes ExteriorNumber. The other fields copy across under the
                // same names.
                BankCard.IdCard = card.IdCard;
                BankCard.CardNumber = card.CardNumber;
                BankCard.NameCard = card.NameCard;
                BankCard.PhoneNumber = card.Phone;
                BankCard.ExpirationMonth = card.ExpirationMonth;
                BankCard.ExpirationYear = card.ExpirationYear;
                BankCard.Street = card.Street;
                BankCard.ExteriorNumber = card.ExternalNumber;
                BankCard.InteriorNumber = card.Interior;
                BankCard.Suburb = card.Suburb;
                BankCard.ZipCode = card.ZipCode;
                BankCard.City = card.City;
                BankCard.State = card.State;

                OnPropertyChanged("BankCard");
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
        }

        async Task ExecuteLoadStatesCommand()
        {
            IsBusy = true;
            try
            {
                List<State> states = await _addressService.GetStates();

                // The list is cleared only after a successful fetch, so it keeps its old contents
                // when the service fails; the error is only logged.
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

            // Sits after finally, so in edit mode it fires whether or not the load succeeded.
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

            if (_isEdit)
                MapForEdit?.Invoke(this, "cities");
        }
    }
}
