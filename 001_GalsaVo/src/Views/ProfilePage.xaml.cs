/*
 * Code-behind for a profile screen. It binds one view model, reloads the profile each time the
 * page appears, and opens an edit form seeded with the loaded profile. A password-change popup's
 * callback confirms the change and then logs out.
 */
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.Views
{
    public partial class ProfilePage : ContentPage
    {
        private ProfileViewModel _viewModel;
        public ProfilePage()
        {
            InitializeComponent();

            BindingContext = _viewModel = new ProfileViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, not only the first, so the shown profile is fetched
            // again each time.
            _viewModel.LoadProfileCommand.Execute(null);
        }
        private async void EditProfileButton_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PushModalAsync(new RegisterPage(new RegisterViewModel(_viewModel.Profile)));
        }

        private async void ChangePasswordButton_Clicked(object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new ChangePasswordPopupPage(async () =>
            {
                await Util.DisplayAlert.ShowAsync(Util.LocalizationResourceManager.Instance["PasswordChanged"]);
                // Waits 1.5 seconds after the confirmation before logging out.
                await Task.Delay(TimeSpan.FromSeconds(1.5));
                TabNavigation.Logout();
            }), true);
        }
    }
}
