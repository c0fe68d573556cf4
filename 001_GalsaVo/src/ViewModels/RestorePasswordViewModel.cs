/*
 * Step one sends the trimmed e-mail and, if the service accepts it, sets ShowCode so the page
 * moves on to the code form. Step two sends the e-mail, the code and both passwords, and raises
 * SuccessPasswordChange after showing the success alert. Both commands share IsBusy as a guard, so
 * neither starts while the other runs. Each turns a thrown error into the generic alert.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using System.Windows.Input;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    /// <summary>
    /// Two steps of a forgotten password: ask for a code by e-mail, then send the code with the new
    /// password. The page validates each step by skipping the other step's fields.
    /// </summary>
    public class RestorePasswordViewModel : BaseViewModel
    {
        private string email;
        private string code;
        private string password;
        private string passwordConfirmation;
        private bool showCode;

        [Required]
        public string Email { get => email; set => SetProperty(ref email, value); }

        [Required]
        public string Code { get => code; set => SetProperty(ref code, value); }

        [Required]
        public string Password { get => password; set => SetProperty(ref password, value); }

        [Required]
        public string PasswordConfirmation { get => passwordConfirmation; set => SetProperty(ref passwordConfirmation, value); }

        /// <summary>
        /// True once the code was sent: the page then shows the code and new password form.
        /// </summary>
        public bool ShowCode { get => showCode; set => SetProperty(ref showCode, value); }

        public ICommand RequestResetCommand { get; }

        public ICommand ResetCommand { get; }

        public event EventHandler SuccessPasswordChange;

        public RestorePasswordViewModel()
        {
            RequestResetCommand = new Command(async () => await ExecuteRequestResetCommand());
            ResetCommand = new Command(async () => await ExecuteResetCommand());
        }

        /// <summary>
        /// An exact, case-sensitive comparison; two null values count as the same.
        /// </summary>
        public bool IsSamePassword() => Password == PasswordConfirmation;

        private async Task ExecuteRequestResetCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                var result = await _userService.RequestPasswordReset(Email?.Trim());

                // Needs both a successful call and Data not marked as faulted. A null Data passes,
                // since null != true.
                if (result.Success && result.Data?.IsFaulted != true)
                {
                    ShowCode = true;
                    // The service's own text, if there is any, is shown as information. ShowCode
                    // is already set, so the form changes either way.
                    if (!string.IsNullOrEmpty(result.Data?.Result))
                        await DisplayAlert.ShowAsync(result.Data.Result);
                }
                else
                {
                    // The Data text is preferred over the result message; when both are empty the
                    // generic error is shown.
                    await DisplayAlert.ShowErrorAsync(FirstText(result.Data?.Result, result.Message));
                }
            }
            catch (Exception exception)
            {
                Logs.Exception(exception);
                await DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["GenericError"]);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ExecuteResetCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // Set inside the try but read after the finally, so the event fires only once IsBusy
            // is cleared.
            var changed = false;
            try
            {
                var result = await _userService.ResetPassword(new ResetPasswordRequest
                {
                    Email = Email?.Trim(),
                    NewPassword = Password,
                    ConfirmPassword = PasswordConfirmation,
                    Code = Code?.Trim()
                });

                // Only the call's Success is checked here; Data is not read in this step.
                changed = result.Success;
                if (changed)
                    await DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["PasswordChanged"]);
                else
                    await DisplayAlert.ShowErrorAsync(FirstText(result.Message));
            }
            catch (Exception exception)
            {
                Logs.Exception(exception);
                await DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["GenericError"]);
            }
            finally
            {
                IsBusy = false;
            }

            if (changed)
                SuccessPasswordChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns the first argument that is neither null nor empty, in order. For example, (null,
        /// "", "x") gives "x"; when there is none, the generic error text is returned.
        /// </summary>
        private static string FirstText(params string[] texts)
        {
            foreach (var text in texts)
            {
                if (!string.IsNullOrEmpty(text))
                    return text;
            }
            return LocalizationResourceManager.Instance["GenericError"];
        }
    }
}
