/*
 * Keeps the state of a one-time-code check screen: the address the code went to, when the last
 * code was requested, and flags that bindings use to show or hide boxes and errors. Each settable
 * property notifies through SetProperty, while ShowNextRequestTimer is computed on every read from
 * the request time.
 */
using GalsaVo.Util;
using System;

namespace GalsaVo.ViewModels
{
    public class OTPValidationViewModel:BaseViewModel
    {
        private string _email;
        private DateTime _currentOTPRequest;
        private bool _allowRequestOTPAgain;
        private bool _requestingOTP;
        private bool _showRequestOTPBox;
        private bool _showAvoidOTPVerificationBox;
        private bool _hasErrors;

        public string Email { get => _email; set => SetProperty(ref _email, value); }
        public DateTime CurrentOTPRequest { get => _currentOTPRequest; set => SetProperty(ref _currentOTPRequest, value); }
        /// <summary>
        /// Remaining wait before another code may be requested: request time plus
        /// Configuration.OTPNextRequest seconds, minus now. With a setting of 60 and a request made
        /// 45 seconds ago it gives 15 seconds, and once the wait has passed it turns negative. It
        /// raises no notification of its own, so views must re-read it.
        /// </summary>
        public TimeSpan ShowNextRequestTimer => TimeSpan.FromSeconds((_currentOTPRequest.AddSeconds(Configuration.OTPNextRequest) - DateTime.Now).TotalSeconds);
        public bool AllowRequestOTPAgain { get => _allowRequestOTPAgain; set => SetProperty(ref _allowRequestOTPAgain, value); }
        public bool RequestingOPT { get => _requestingOTP; set => SetProperty(ref _requestingOTP, value); }
        public bool ShowRequestOTPBox { get => _showRequestOTPBox; set => SetProperty(ref _showRequestOTPBox, value); }
        public bool ShowAvoidOTPVerificationBox { get => _showAvoidOTPVerificationBox; set => SetProperty(ref _showAvoidOTPVerificationBox, value); }
        public bool HasErrors { get => _hasErrors; set => SetProperty(ref _hasErrors, value);}

        public OTPValidationViewModel(DateTime _currentRequest, string email)
        {
            CurrentOTPRequest = _currentRequest;
            Email = email;
        }
    }
}
