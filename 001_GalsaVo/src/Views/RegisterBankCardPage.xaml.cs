/*
 * Drives a modal form that creates or edits a bank card held by the view model. The state and city
 * pickers write their selections into the card, and choosing a state loads that state's cities.
 * When the view model raises MapForEdit, the page selects the card's saved state and then its city
 * in the pickers. The register button validates the card, then creates or updates it through the
 * user service.
 */
using System;
using System.Linq;
using GalsaVo.Model;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegisterBankCardPage : ContentPage
	{
#pragma warning disable IDE1006 // Estilos de nombres
		private IUserService _userService => DependencyService.Get<IUserService>();
#pragma warning restore IDE1006 // Estilos de nombres

		RegisterBankCardViewModel _viewModel;
		/// <summary>
		/// Stays true from the "states" mapping until the "cities" mapping, so the saved city is
		/// not cleared while the state picker is being set in code.
		/// </summary>
		bool _prevetReplaceCity = false;

		public RegisterBankCardPage(RegisterBankCardViewModel viewModel = null)
		{
			InitializeComponent();

			On<iOS>().SetUseSafeArea(false);

			BindingContext = _viewModel = viewModel ?? new RegisterBankCardViewModel();
			_viewModel.MapForEdit += _viewModel_MapForEdit;
		}

		void _viewModel_MapForEdit(object sender, string e)
		{
            // Setting SelectedIndex raises StatePicker_SelectedIndexChanged, which loads cities,
            // so the "states" event must come before "cities".
            if (e == "states")
			{
				_prevetReplaceCity = true;
				var state = _viewModel.States.FirstOrDefault(f => f.Description == _viewModel.BankCard.State);
				if (state != null)
				{
					var index = _viewModel.States.IndexOf(state);
					StatePicker.SelectedIndex = index;
				}
			}

			if (e == "cities")
			{
				var city = _viewModel.Cities.FirstOrDefault(f => f.Description == _viewModel.BankCard.City);
				if (city != null)
				{
					var index = _viewModel.Cities.IndexOf(city);
					CityPicker.SelectedIndex = index;
				}
				_prevetReplaceCity = false;
			}
			
		}

		async void RegisterCardButton_Clicked(object sender, EventArgs e)
		{
			// An invalid card stops here, before IsBusy is set.
			if (!ValidationHelper.IsFormValid(_viewModel.BankCard, this)) return;

			_viewModel.IsBusy = true;
			// IsEdit decides between an update and a create; both return a ServiceResult.
			ServiceResult result = !_viewModel.IsEdit ? await _userService.CreateBankCard(_viewModel.BankCard) : await _userService.UpdateBankCard(_viewModel.BankCard);
			if (result.Success)
			{
				await Navigation.PopModalAsync();
                await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["GalnoViaRegistered"]);
			}
			else
			{
				await Util.DisplayAlert.ShowErrorAsync(result.Message);
			}
			_viewModel.IsBusy = false;
		}

		async void CloseButton_Clicked(object sender, EventArgs e)
		{
			await Navigation.PopModalAsync();
		}

		void StatePicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			var state = StatePicker.SelectedItem as State;
			_viewModel.BankCard.State = state.Description;
			_viewModel.LoadCitiesCommand.Execute(state.IdState);
			// A state picked by the user clears the old city, which may not belong to the new
			// state.
			if (!_prevetReplaceCity)
			    _viewModel.BankCard.City = string.Empty;
		}

		void CityPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			var city = CityPicker.SelectedItem as City;
			_viewModel.BankCard.City = city.Description;
		}

		protected override void OnAppearing()
		{
			// States reload each time the page appears.
			_viewModel.LoadStatesCommand.Execute(null);
		}
	}
}
