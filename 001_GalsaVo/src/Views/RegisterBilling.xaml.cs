using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using GalsaVo.Services.Abstraction;
using System;
using System.Linq;
using GalsaVo.Model.Transport;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterBilling : ContentPage
    {
        RegisterBillingViewModel _viewModel;
        /// <summary>
        /// While true, a state selection made to restore saved data keeps Billing.City instead of
        /// clearing it; set on "states" and reset on "cities".
        /// </summary>
        bool _prevetReplaceCity;
        private IUserService _userService => DependencyService.Get<IUserService>();

        public RegisterBilling(RegisterBillingViewModel viewModel = null)
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(false);
            BindingContext = _viewModel = viewModel ?? new RegisterBillingViewModel();
            _viewModel.MapForEdit += _viewModel_MapForEdit;
        }

        /// <summary>
        /// Restores picker positions from saved Billing text once the "states" or "cities" list is
        /// loaded; an unmatched description leaves the picker unchanged.
        /// </summary>
        private void _viewModel_MapForEdit(object sender, string e)
        {
            if (e == "states")
            {
                // Set before SelectedIndex changes, because that change runs
                // StatePicker_SelectedIndexChanged, which would otherwise clear the saved city.
                _prevetReplaceCity = true;
                var state = _viewModel.States.FirstOrDefault(f => f.Description == _viewModel.Billing.State);
                if (state != null)
                {
                    var pos = _viewModel.States.IndexOf(state);
                    this.StatePicker.SelectedIndex = pos;
                }
            }

            if (e == "cities")
            {
                var city = _viewModel.Cities.FirstOrDefault(f => f.Description == _viewModel.Billing.City);
                if (city != null)
                {
                    var pos = _viewModel.Cities.IndexOf(city);
                    CityPicker.SelectedIndex = pos;
                }
                // Cleared only after the city is restored, so later user changes of state clear
                // the city again.
                _prevetReplaceCity = false;
            }

            // The person type is matched ignoring case and is restored on every MapForEdit call,
            // whichever list was loaded.
            var rfc = _viewModel.RfcType.FirstOrDefault(f =>
                f.Text.Equals(_viewModel.Billing.RfcType, StringComparison.InvariantCultureIgnoreCase));

            if (rfc != null)
            {
                var pos = _viewModel.RfcType.IndexOf(rfc);
                RfcTypePicker.SelectedIndex = pos;
            }

        }

        async void CloseButton_Clicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        async void SaveButton_Clicked(System.Object sender, System.EventArgs e)
        {
            if (!ValidationHelper.IsFormValid(_viewModel.Billing, this))
                return;

            // IsBusy is reset only after an await completes; if a service call throws, it stays
            // true.
            _viewModel.IsBusy = true;
            var result = _viewModel.IsEdit ? await _userService.UpdateBillig(_viewModel.Billing) : await _userService.CreateBillig(_viewModel.Billing);

            if (result.Success)
            {
                // The modal is closed before the success alert, so the alert appears over the
                // previous page.
                await Navigation.PopModalAsync();
                await GalsaVo.Util.DisplayAlert.ShowAsync(GalsaVo.Util.LocalizationResourceManager.Instance["UserBillingDataRegistered"]);
            }
            else
            {
                await GalsaVo.Util.DisplayAlert.ShowErrorAsync(result.Message);
            }
            _viewModel.IsBusy = false;
        }

        void StatePicker_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var item = this.StatePicker.SelectedItem as State;
            _viewModel.Billing.State = item.Description;
            // Loading cities for the new state raises MapForEdit with "cities" when an edit is
            // being restored.
            _viewModel.LoadCitiesCommand.Execute(item.IdState);

            if (!_prevetReplaceCity)
                _viewModel.Billing.City = string.Empty;
        }

        void CityPicker_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var item = this.CityPicker.SelectedItem as City;
            _viewModel.Billing.City = item.Description;
        }

        void RfcTypePicker_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var item = this.RfcTypePicker.SelectedItem as PickerValue;
            _viewModel.Billing.RfcType = item.Text;
        }

        protected override void OnAppearing()
        {
            this._viewModel.LoadStatesCommand.Execute(null);
            this.RfcTypePicker.ItemsSource = _viewModel.RfcType;
        }
    }
}
