/*
 * Runs a modal page that registers a user or, in edit mode, updates their details, using a
 * RegisterViewModel that is created when none is passed. The constructor binds the view model,
 * subscribes to its Close event and supplies the ShowMessage command, which shows LastMessage as a
 * success or error alert depending on Success. The register button runs form, phone, email and
 * password checks in order, stopping at the first failure with a localized error, and only then
 * executes RegisterCommand. Closing pops the modal and, outside edit mode, runs CloseCallback.
 */
using System;
using GalsaVo.Controls.ui;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace GalsaVo.Views
{
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards, because a missing argument is
        /// replaced with a new view model.
        /// </summary>
        private RegisterViewModel _viewModel;

        // Callback to be invoked when the page is closed 
        // in the case of login/register flow
        public Action CloseCallback { get; set; }

        public RegisterPage() : this(null)
        {
        }

        public RegisterPage(RegisterViewModel viewModel = null)
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(false);

            BindingContext = _viewModel = viewModel ?? new RegisterViewModel(null);

            // Without this subscription, the view model's Close event would neither dismiss the
            // page nor run CloseCallback.
            _viewModel.Close += _viewModel_Close;

            _viewModel.ShowMessage = new Command(() =>
            {
                if (_viewModel.Success)
                {
                    Util.DisplayAlert.Show(_viewModel.LastMessage);
                }
                else
                {
                    Util.DisplayAlert.ShowError(_viewModel.LastMessage);
                }
            });
            
        }

        private async void _viewModel_Close(object sender, EventArgs e)
        {
            // The pop is awaited first, so the callback runs only after this page has left the
            // modal stack.
            await Navigation.PopModalAsync();

            if (!_viewModel.IsEdit)
            {
                CloseCallback?.Invoke();
            }
        }

        async void RegisterButton_Clicked(object sender, EventArgs e)
        {
            // Edit mode skips Email, Password and ConfirmPassword; null lets the helper
            // check the whole form.
            string[] FieldsToValidate = _viewModel.IsEdit ? new string[] { "Email", "Password", "ConfirmPassword" } : null;

            if (!ValidationHelper.IsFormValid(_viewModel, this, FieldsToValidate))
                return;

            if (!_viewModel.IsValidPhone())
            {
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["WrongPhone"]);
                return;
            }

            // Email and password are checked only when registering, matching the fields that edit
            // mode leaves out of form validation.
            if (!_viewModel.IsEdit && !_viewModel.IsValidEmail())
            {
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["WrongEmail"]);
                return;
            }

            if (!_viewModel.IsEdit && !_viewModel.IsValidPassword())
            {
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["WrongPassword"]);
                return;
            }

            _viewModel.RegisterCommand.Execute(null);
        }

        private async void LoginButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync(true);
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync(true);
        }

        protected override void OnAppearing()
        {
            // Only edit mode relabels the button; otherwise the text set in markup stays.
            if (_viewModel.IsEdit)
            {
                RegisterButton.Text = LocalizationResourceManager.Instance["Update"];
            }
        }

        private async void TermsLink_Clicked(object sender, EventArgs e)
        {
            await TabNavigation.OpenUrl("https://pharmacy.example/es_mx/aviso-de-privacidad/");
        }
    }
}
