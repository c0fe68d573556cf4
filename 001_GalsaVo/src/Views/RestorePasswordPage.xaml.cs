/*
 * A modal page that binds a new RestorePasswordViewModel and closes itself when the view model
 * raises SuccessPasswordChange. Each action button first runs ValidationHelper over a named list
 * of fields, and only then executes a view-model command. The register button closes the modal and
 * then calls the callback given by the opener.
 */
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    public partial class RestorePasswordPage : ContentPage
    {
        private RestorePasswordViewModel _viewModel;
        /// <summary>
        /// Set by the opener and may be null; it is only invoked through the null-conditional call
        /// after the page has been popped.
        /// </summary>
        private Action Callback { get; set; }

        public RestorePasswordPage(Action callback)
        {
            InitializeComponent();
            Callback = callback;
            BindingContext = _viewModel = new RestorePasswordViewModel();
            // Success only closes the page through this handler, so the page stays open without
            // this subscription.
            _viewModel.SuccessPasswordChange += _viewModel_SuccessPasswordChange;
        }

        private async void _viewModel_SuccessPasswordChange(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync(true);
        }

        private void RestoreButton_Clicked(object sender, EventArgs e)
        {
            if (!ValidationHelper.IsFormValid(_viewModel, this, new string[] { "Password", "PasswordConfirmation", "Code" }))
                return;

            _viewModel.RequestResetCommand.Execute(null);
        }

        private async void RegisterButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync(true);
            // Runs only after the modal pop has completed.
            Callback?.Invoke();
        }

        private void UpdateButton_Clicked(object sender, EventArgs e)
        {
            if (!ValidationHelper.IsFormValid(_viewModel, this, new string[] { "Email" }))
                return;

            // A password mismatch stops before ResetCommand and shows the localized message in the
            // confirmation error label.
            if (!_viewModel.IsSamePassword())
            {
                RestorePasswordViewModel_PasswordConfirmationError.Text = LocalizationResourceManager.Instance["PasswordDontMatch"];
                RestorePasswordViewModel_PasswordConfirmationError.IsVisible = true;
                return;
            }

            _viewModel.ResetCommand.Execute(null);
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync(true);
        }
    }
}
