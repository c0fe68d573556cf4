/*
 * Runs a modal login screen: it validates the form, requires the terms checkbox, signs in through
 * the user service, and on success loads favorites and startup data before closing itself. The
 * opener's callback gets true after a successful login and false when the user closes the page
 * instead. ExecuteLoadInit stores ads and service hours from the product service in TokenStore,
 * using configured hours when the response lacks them.
 */
using GalsaVo.Controls;
using GalsaVo.Model;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlFilePath("Views/LoginPage.xaml")]
    public partial class LoginPage : ContentPage
    {
        private readonly IProductService _productService;
        private LoginViewModel _viewModel;

        /// <summary>
        /// Supplied by whoever opens the page and may be null, hence the null-conditional calls.
        /// </summary>
        private Action<bool> SuccessLoginCallback { get; set; }

        public LoginPage(Action<bool> callback)
        {
            _productService = DependencyService.Get<IProductService>();
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            SuccessLoginCallback = callback;
            this.BindingContext = _viewModel = new LoginViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the page can be left only through login
            // or the close button.
            return true;
        }

        private async void LoginButton_Clicked(object sender, EventArgs e)
        {
            bool valid = ValidationHelper.IsFormValid(_viewModel, this);

            if (!valid)
            {
                return;
            }

            // Checked only after form validation passes, so field errors show before the terms
            // message.
            if (!TermsConditionsCheck.IsChecked)
            {
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["MustAccept"]);
                return;
            }

            var _userService = DependencyService.Resolve<IUserService>();
            var favoriteService = DependencyService.Resolve<IFavoriteService>();

            // IsBusy is cleared in the finally block, even if an awaited call below throws.
            _viewModel.IsBusy = true;
            try
            {
                var result = await _userService.Login(_viewModel.Username, _viewModel.Password);
                if (result.Success)
                {
                    // Favorites and init data are stored before the modal is popped and the
                    // callback runs, so the caller can read them.
                    await favoriteService.GetFavoritesAndSave();

                    await ExecuteLoadInit();

                    await Navigation.PopModalAsync(true);

                    SuccessLoginCallback?.Invoke(true);

                    // Runs after the callback, so the callback cannot rely on the saved balance.
                    await Util.GalnoVia.SaveGalnoViaBalace();

                    _viewModel._analyticsService?.LogEvent("login");

                    Analytics.TrackEvent("LoginPage [success]");
                }
                else
                {
                    // A failed attempt clears the password so the user must type it again.
                    _viewModel.Password = string.Empty; 
                    await Util.DisplayAlert.ShowErrorAsync(result.Message);

                    Analytics.TrackEvent("LoginPage [fail]");
                }
            }
            catch (Exception ex)
            {
                // This also catches failures after login succeeded, including ones raised after
                // the page was already popped.
                await Util.DisplayAlert.ShowErrorAsync(ex.Message);
            }
            finally
            {
                _viewModel.IsBusy = false;
            }

        }


        private async void RestorePassword_Clicked(object sender, EventArgs e)
        {
            // The restore page gets a callback that opens registration as another modal.
            await Navigation.PushModalAsync(new RestorePasswordPage(async () =>
            {
                await Navigation.PushModalAsync(new RegisterPage(), true);
            }), true);
        }

        private async void RegisterButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new RegisterPage(), true);
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            // The modal is closed and the home tab loaded before the caller hears false.
            await TabNavigation.CloseLastModalNavigationInstance();

            TabNavigation.LoadTab<HomePage>();

            SuccessLoginCallback?.Invoke(false);
        }

        public async Task ExecuteLoadInit()
        {
            var appInit = await _productService.GetAppInit();

            var ads = new List<Model.Transport.InitAd>();

            // Ads fall back to an empty list when the response, its result or its ads are null.
            if (appInit?.Result?.Ads != null)
            {
                ads = appInit.Result.Ads.ToList();
            }

            string serviceBegin = appInit?.Result?.ServiceHours?.Begining;
            string endService = appInit?.Result?.ServiceHours?.Ending;

            // A missing or empty value uses the configured default instead.
            if (string.IsNullOrEmpty(serviceBegin))
            {
                serviceBegin = Configuration.ServiceBegin;
            }
            if (string.IsNullOrEmpty(endService))
            {
                endService = Configuration.ServiceEnding;
            }

            // TimeSpan.Parse turns "08:30" into 8 hours 30 minutes; unparsable text throws, and
            // that error reaches the catch in LoginButton_Clicked.
            await TokenStore.SaveData("CheckoutServiceBegin", TimeSpan.Parse(serviceBegin));

            await TokenStore.SaveData("CheckoutServiceEnd", TimeSpan.Parse(endService));

            await TokenStore.SaveData("ADS_INIT", ads);
        }
    }
}
