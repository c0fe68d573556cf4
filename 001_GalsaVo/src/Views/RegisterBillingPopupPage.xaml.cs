/*
 * Lets a user enter or edit billing data in a popup, keeping the state, city and RFC type pickers
 * in step with the view model's Billing object and saving it through the user service. On
 * appearing, the page asks the view model to load states and gives the RFC type picker its list.
 * The MapForEdit handler selects the picker items whose text matches the stored Billing values.
 * Picking a state stores its description and loads that state's cities. Submitting validates the
 * form, then creates or updates the record.
 */
using System;
using System.Linq;
using GalsaVo.Model;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace GalsaVo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegisterBillingPopupPage : PopupPage
	{
		private RegisterBillingViewModel _viewModel = null;
		private IUserService _userService => DependencyService.Get<IUserService>();
		private Action _successCallback = null;
		private bool _prevetReplaceCity = false;
		public RegisterBillingPopupPage (Billing billing, Action callback)
		{
			InitializeComponent ();
			_successCallback = callback;
			BindingContext = _viewModel = new RegisterBillingViewModel(billing);
			_viewModel.MapForEdit += _viewModel_MapForEdit;
        }

		/// <summary>
		/// Items are matched by their Description text, and a value with no match leaves the picker
		/// unchanged. The RFC type is matched ignoring case and reapplied on every event, whatever
		/// its argument.
		/// </summary>
		private void _viewModel_MapForEdit(object sender, string e) {
            if(e == "states") {
				_prevetReplaceCity = true;
				State state = _viewModel.States.FirstOrDefault(f => f.Description == _viewModel.Billing.State);
				if(state != null) {
					// Setting SelectedItem raises StatePicker_SelectedIndexChanged, which writes
					// the state back and loads its cities.
					StatePicker.SelectedItem = state;
				}
			}
			if (e == "cities") {
				City city = _viewModel.Cities.FirstOrDefault(f => f.Description == _viewModel.Billing.City);
				if (city != null) {
					CityPicker.SelectedItem = city;
				}
				_prevetReplaceCity = false;
			}
			Model.Transport.PickerValue pickerValue = _viewModel.RfcType.FirstOrDefault(f => f.Text.Equals(_viewModel.Billing.RfcType, StringComparison.InvariantCultureIgnoreCase));
			if(pickerValue != null) {
				RfcTypePicker.SelectedItem = pickerValue;
			}
		}

		protected override void OnAppearing() {
			_viewModel.LoadStatesCommand.Execute(null);
			// This is assigned again on every appearance of the page.
			RfcTypePicker.ItemsSource = _viewModel.RfcType;
        }

		public void OnCloseButtonTapped(object sender, EventArgs e) {
            CloseAllPopup();
        }

		private async void CloseAllPopup() {
            await PopupNavigation.Instance.PopAllAsync(true);
		}

		private void StatePicker_SelectedIndexChanged(object sender, EventArgs e) {
			State state = StatePicker.SelectedItem as State;
			_viewModel.Billing.State = state.Description;
			_viewModel.LoadCitiesCommand.Execute(state.IdState);
		}

		private void CityPicker_SelectedIndexChanged(object sender, EventArgs e) {
			City city = CityPicker.SelectedItem as City;
			// With nothing selected, the stored city is kept.
			if(city == null) return;
			_viewModel.Billing.City = city.Description;
		}

		private void RfcTypePicker_SelectedIndexChanged(object sender, EventArgs e) {
			Model.Transport.PickerValue pickerValue = RfcTypePicker.SelectedItem as Model.Transport.PickerValue;
			_viewModel.Billing.RfcType = pickerValue.Text;
		}

		private async void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
			if (!ValidationHelper.IsFormValid(_viewModel.Billing, this, null)) {
				return;
            }
			_viewModel.IsBusy = true;
			// IsEdit decides whether the record is updated or created.
			ServiceResult serviceResult = !_viewModel.IsEdit ? await _userService.CreateBillig(_viewModel.Billing) : await _userService.UpdateBillig(_viewModel.Billing);
			if(serviceResult.Success) {
				// The popups are closed before the callback and the confirmation alert, so the
				// alert shows over the page beneath.
				await PopupNavigation.Instance.PopAllAsync(true);
				_successCallback?.Invoke();
				await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["UserBillingDataRegistered"]);
			}else {
				await Util.DisplayAlert.ShowErrorAsync(serviceResult.Message);
            }
			// The busy flag is cleared after both success and failure.
			_viewModel.IsBusy = false;
		}
	}
}
