/*
 * Xamarin.Forms page for the first step of address registration, where the user picks a state and
 * a city from two pickers bound to a shared view model. Choosing a state stores its name in the
 * address, loads that state's cities and normally clears the city. When the view model raises
 * MapForEdit with "states" and then "cities", the pickers are preselected from the saved address.
 * A flag set on "states" and cleared on "cities" keeps the saved city from being wiped in between.
 * Next validates the address and pushes step 2 with the same view model.
 */
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterAddressStep1Page : ContentPage
    {
        /// <summary>
        /// Passed on to step 2, so both steps edit the same Address.
        /// </summary>
        private RegisterAddressViewModel _viewModel;
        private bool _prevetReplaceCity = false;

        public RegisterAddressStep1Page(RegisterAddressViewModel viewModel = null)
        {
            InitializeComponent();
            this.BindingContext = _viewModel = viewModel ?? new RegisterAddressViewModel();

            _viewModel.MapForEdit += _viewModel_MapForEdit;
        }

        private void _viewModel_MapForEdit(object sender, string e)
        {
            if (e == "states")
            {
                // Set before changing SelectedIndex, because that change runs
                // StatePicker_SelectedIndexChanged, which would otherwise clear the saved city.
                _prevetReplaceCity = true;
                // Matched by Description because Address keeps the state name, not its id; with no
                // match the picker stays as it was.
                State state = _viewModel.States.FirstOrDefault(f => f.Description == _viewModel.Address.State);
                if (state != null)
                {
                    int indexState = _viewModel.States.IndexOf(state);
                    this.StatePicker.SelectedIndex = indexState;
                }
            }

            if (e == "cities")
            {
                City city = _viewModel.Cities.FirstOrDefault(f => f.Description == _viewModel.Address.City);
                if (city != null)
                {
                    int indexState = _viewModel.Cities.IndexOf(city);
                    this.CityPicker.SelectedIndex = indexState;
                }
                // Cleared once the city is restored, so a later state change by the user resets
                // the city again.
                _prevetReplaceCity = false;
            }
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            // Stops here if the address fails validation, so step 2 is not opened.
            if (!ValidationHelper.IsFormValid(_viewModel.Address, this))
            {
                return;
            }

            await Navigation.PushAsync(new RegisterAddressStep2Page(_viewModel));
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, so the state list is reloaded each time the page is shown.
            _viewModel.LoadStatesCommand.Execute(null);
        }

        private void StatePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            State state = this.StatePicker.SelectedItem as State;
            // A cleared selection gives a null item and changes nothing.
            if (state == null)
            {
                return;
            }
            _viewModel.Address.State = state.Description;
            _viewModel.LoadCitiesCommand.Execute(state.IdState);
            if (!_prevetReplaceCity)
            {
                // Keeps a city from the previously chosen state out of the address.
                _viewModel.Address.City = string.Empty;
            }
        }

        private void CityPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            City city = this.CityPicker.SelectedItem as City;
            if (city == null)
            {
                return;
            }
            _viewModel.Address.City = city.Description;
        }
    }
}
