/*
 * Collects a four-character one-time code in four single-character entries, verifies it for the
 * given email through the user service, and on success closes the popup and runs the caller's
 * callback. The entries unlock one after another as text arrives, and backspace handlers clear the
 * later entries and disable them again. A one-second timer refreshes the resend countdown on the
 * view model, and each resend adds to an attempt counter. Once the counter reaches the configured
 * limit, the resend box is swapped for a box that lets the user continue without the code. The
 * back button and background taps do not dismiss the popup.
 */
using GalsaVo.Controls;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPValidationPopupPage : PopupPage
    {
        private readonly IUserService _userService;
        private OTPValidationViewModel _viewModel;
        /// <summary>
        /// Holds one slot per entry; ValidateOTPCode joins the four slots into _otpCode.
        /// </summary>
        private string[] _otpCodeArray;
        private string _otpCode;
        private int _otpRequestAttemps;
        private Action _callbackAction;
        private Boolean ValidationFromHome;
        /// <summary>
        /// Always false when opened from home. Otherwise it turns true once the resend count
        /// reaches the configured limit; with a limit of 3, the third resend makes it true.
        /// </summary>
        bool ReachedMaxIntentsAllowed
        {
            get
            {
                if (ValidationFromHome)
                    return false;
                return _otpRequestAttemps >= Configuration.OTPIntentsToAvoidVerification;
            }
        }
        bool AllowRequestOTPAgain
        {
            get
            {
                if (ReachedMaxIntentsAllowed)
                    return false;
                // Rounds the remaining countdown to whole seconds and allows a resend only when
                // the result is zero. For example, 0.4 s rounds to 0, so a resend is allowed,
                // while 0.6 s rounds to 1, so it is blocked.
                return Convert.ToBoolean(Math.Round(_viewModel.ShowNextRequestTimer.TotalSeconds, 0) > 0)  ? false : true;
            }
        }
        public OTPValidationPopupPage( string email, Action callback, Boolean validationFromHome = false )
        {
            _userService = DependencyService.Get<IUserService>();

            _otpCodeArray = new String[] { "", "", "", "" };
            _otpCode = String.Empty;
            InitializeComponent();

            this.ValidationFromHome = validationFromHome;

            if (this.ValidationFromHome)
            {
                // From home the view model gets a request time five minutes before now; otherwise
                // it gets the current time.
                DateTime date = DateTime.Now;
                BindingContext = _viewModel = new OTPValidationViewModel(date.AddMinutes(-5), email);
            }
            else
            { 
                BindingContext = _viewModel = new OTPValidationViewModel(DateTime.Now, email);
            }

            _callbackAction = callback;
            // Sets the initial box visibility and starts the countdown timer before the first
            // entry takes focus.
            CountDown();

            CloseWhenBackgroundIsClicked = false;
            step1.Focus();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the popup stays open.
            return true;
        }
        private async Task ClosePopup()
        {
            await TabNavigation.ClosePopupNavigationInstances();
        }

        private void ChangeOTPValidationResendCode()
        {
            _viewModel.ShowAvoidOTPVerificationBox = ReachedMaxIntentsAllowed;
            _viewModel.AllowRequestOTPAgain = AllowRequestOTPAgain;
            _viewModel.ShowRequestOTPBox = !ReachedMaxIntentsAllowed;
            // The custom TimeSpan format shows minutes and seconds, so 65 seconds left shows as
            // "01:05" in the localized text.
            LblNextRequestCode.Text = String.Format(
                LocalizationResourceManager.Instance["OTPValidationResendCode"], 
                string.Format("{0:mm}:{1:ss}", _viewModel.ShowNextRequestTimer, _viewModel.ShowNextRequestTimer));
        }
        private void CountDown()
        {
            _viewModel.ShowAvoidOTPVerificationBox = ReachedMaxIntentsAllowed;
            _viewModel.AllowRequestOTPAgain = AllowRequestOTPAgain;
            _viewModel.ShowRequestOTPBox = !ReachedMaxIntentsAllowed;

            // No timer runs while the skip box is shown. The callback returns false once the
            // rounded remaining time is zero, which stops the timer after a final refresh.
            if (_viewModel.ShowAvoidOTPVerificationBox == false)
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
             {
                 ChangeOTPValidationResendCode();
                 return Convert.ToBoolean(Math.Round(_viewModel.ShowNextRequestTimer.TotalSeconds, 0) > 0);
             });
        }
        private void EnableAndFocusControl(OTPEntry otpentry)
        {
            // Clears the next entry so that it starts empty when it receives focus.
            otpentry.IsEnabled = true;
            otpentry.Text = String.Empty;
            otpentry.Focus();
        }
        private void EmptyControl(OTPEntry[] controls)
        {
            foreach (var c in controls)
            {
                c.Text = String.Empty;
            }
        }
        private void ValidateOTPCode()
        {
            // The result is empty only when all four slots are empty, so a partial code such as
            // "12" passes this check and goes to the server.
            _otpCode = String.Join("", _otpCodeArray);
            if (String.IsNullOrEmpty(_otpCode))
            {
                _viewModel.HasErrors = true;
                LblErrors.Text = LocalizationResourceManager.Instance["OTPEmptyCode"];
            }
            else
            {
                _viewModel.HasErrors = false;
                LblErrors.Text = String.Empty;
            }
        }
        private void step1_TextChanged(object sender, TextChangedEventArgs e)
        {
            _otpCodeArray[0] = e.NewTextValue;
            // Typing a character moves input to the next entry; deleting to empty does not move
            // focus.
            if (e.NewTextValue.Length > 0) EnableAndFocusControl(step2);
        }
        private void step2_TextChanged(object sender, TextChangedEventArgs e)
        {
            _otpCodeArray[1] = e.NewTextValue;
            if (e.NewTextValue.Length > 0) EnableAndFocusControl(step3);
        }
        private void step3_TextChanged(object sender, TextChangedEventArgs e)
        {
            _otpCodeArray[2] = e.NewTextValue;
            if (e.NewTextValue.Length > 0) EnableAndFocusControl(step4);
        }
        private void step4_TextChanged(object sender, TextChangedEventArgs e)
        {
            _otpCodeArray[3] = e.NewTextValue;
        }
        private void EntryBackspaceEventHandler1(object sender, EventArgs e)
        {
            _otpCodeArray[0] = String.Empty;
        }
        private void EntryBackspaceEventHandler2(object sender, EventArgs e)
        {
            // Clears every entry and sends focus back to the first one. Setting Text raises the
            // TextChanged handlers, which write empty strings into the matching slots.
            EmptyControl(new []{step1, step2, step3, step4 });
            step1.Focus();
            step2.IsEnabled = false;
            _otpCodeArray[1] = String.Empty;
        }
        private void EntryBackspaceEventHandler3(object sender, EventArgs e)
        {
            EmptyControl(new[] { step2,step3, step4 });
            step2.Focus();
            step3.IsEnabled = false;
            _otpCodeArray[2] = String.Empty;
        }
        private void EntryBackspaceEventHandler4(object sender, EventArgs e)
        {
            EmptyControl(new [] { step3, step4 });
            step3.Focus();
            step4.IsEnabled = false;
            _otpCodeArray[3] = String.Empty;
        }
        private async void RequestOTPButton_Clicked(object sender, EventArgs e)
        {
            _viewModel.HasErrors = false;
            LblErrors.Text = String.Empty;

            // Resends are refused past the attempt limit or while the countdown is still running.
            if (ReachedMaxIntentsAllowed)
                return;
            if (_viewModel.AllowRequestOTPAgain == false)
                return;

            EmptyControl(new[] { step1, step2, step3, step4 });
            // The attempt is counted before the service call, so a failed resend still uses up one
            // of the allowed attempts.
            _otpRequestAttemps++;
            _viewModel.RequestingOPT = true; 
            
            var response =  await _userService.ResendOTP(_viewModel.Email);
            
            if (response.Success == false)
            {
                _viewModel.HasErrors = true;
                LblErrors.Text = LocalizationResourceManager.Instance["OTPErrorTryAgain"];
            }
            _viewModel.RequestingOPT = false;
              
            step1.Focus();
            // Records the new request time on the view model, then refreshes the label and starts
            // a fresh countdown timer.
            _viewModel.CurrentOTPRequest = DateTime.Now;
            ChangeOTPValidationResendCode();
            CountDown();
        }
        private async void ContinueButton_Clicked(object sender, EventArgs e)
        { 
            _viewModel.IsBusy = true;
            _viewModel.AllowRequestOTPAgain = false;
            _viewModel.ShowRequestOTPBox = false;
            ValidateOTPCode();
            if (_viewModel.ShowRequestOTPBox == true && _viewModel.HasErrors == true && String.IsNullOrEmpty(_otpCode))
                return;
            // An empty code stops here without a server call, and the resend controls return to
            // their state from before the button was pressed.
            if (_viewModel.HasErrors)
            {
                _viewModel.AllowRequestOTPAgain = AllowRequestOTPAgain;
                _viewModel.ShowRequestOTPBox = !ReachedMaxIntentsAllowed;
                _viewModel.IsBusy = false;
                step1.Focus();
                return;
            }
            var response = await _userService.VerifyOTP(_viewModel.Email, _otpCode);

            // A failed call and a successful call that returns false are both treated as a wrong
            // code. The first server message, if any, replaces the generic error text.
            if ( response.Success == false || (response.Success == true && response.Result == false) )
            {
                _viewModel.HasErrors = true;
                LblErrors.Text = LocalizationResourceManager.Instance["OTPErrorTryAgain"];
                if (response.Messages != null && response.Messages.Any())
                {
                    LblErrors.Text = response.Messages[0];
                }
                EmptyControl(new[] { step1, step2, step3, step4 });
                step1.Focus();
                _viewModel.ShowRequestOTPBox = !ReachedMaxIntentsAllowed;
                _viewModel.AllowRequestOTPAgain = AllowRequestOTPAgain;
                _viewModel.IsBusy = false;
                return;
            }
            _otpCode = String.Empty;
            _viewModel.IsBusy = false;

            // The popup closes and the callback runs only when verification succeeded.
            if (response.Success && response.Result == true)
            {
                await ClosePopup();
                _callbackAction?.Invoke();
            }
        }

        private async void ContinueWithoutOTP_Clicked(object sender, EventArgs e)
        {
            // This path closes the popup and runs the callback without any verification.
            await ClosePopup();
            _callbackAction?.Invoke();
        }
    }
}
