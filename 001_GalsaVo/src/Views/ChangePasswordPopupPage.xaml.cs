/*
 * Popup that lets the user change their password. It validates the bound form, sends the new
 * password and its confirmation to the user service, and closes every open popup on success. The
 * caller's action runs only after a successful update, once the popups are gone.
 */
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPopupPage : PopupPage
    {
        private readonly ChangePasswordViewModel _viewModel;
        private readonly IUserService _userService;
        private Action _successCallback;

        public ChangePasswordPopupPage(Action action)
        {
            _userService = DependencyService.Resolve<IUserService>();

            InitializeComponent();
            // The same view model instance is the binding source and the object that
            // UpdateButton_Clicked validates and reads.
            BindingContext = _viewModel = new ChangePasswordViewModel();

            _successCallback = action;

        }

        public void OnCloseButtonTapped(Object sender, EventArgs e)
        {

            CloseAllPopup();
        }

        private async void CloseAllPopup()
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();

        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAllAsync();

        }

        private async void UpdateButton_Clicked(object sender, EventArgs e)
        {

            // An invalid form returns before IsBusy is set, so nothing is sent.
            if (!ValidationHelper.IsFormValid(_viewModel, this))
            {
                return;
            }

            _viewModel.IsBusy = true;

            var result = await _userService.UpdatePassword(_viewModel.Password, _viewModel.PasswordConfirmation);

            if (result.Success)
            {

                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();

                _successCallback?.Invoke();
            }
            else
            {
                // On failure the popup stays open so the user can correct the input.
                await GalsaVo.Util.DisplayAlert.ShowErrorAsync(result.Message);
            }

            // Reached after either branch, clearing the busy state.
            _viewModel.IsBusy = false;


        }
    }
}
