/*
 * Shows a launch animation while the app configuration loads in the background, saves the returned
 * settings, then chooses the first real page. The constructor starts ExecuteLoadInit on a worker
 * thread and reads the stored skip-onboarding flag synchronously. When the animation finishes, the
 * handler waits for that task and uses both flags to pick between the onboarding page and the
 * master-detail page.
 */
using System;
using System.Threading.Tasks;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.Views;
using Xamarin.Forms;

namespace GalsaVo
{
    public partial class LauncherPage : ContentPage
    {
        /// <summary>
        /// Read once in the constructor from the stored "skipOnBoarding" value, and only consulted
        /// when the configuration asks for onboarding.
        /// </summary>
        private bool _isUserSkipOnBoarding;
        private bool _isOnBoardingDisplayed;
        private Task _loadInitTask;
        private readonly IAppConfigurationService
            _appConfigurationService;

        public LauncherPage()
        {
            InitializeComponent();

            _appConfigurationService =
                DependencyService.Get<IAppConfigurationService>();

            // Runs without awaiting; the handler waits for it to complete before reading
            // _isOnBoardingDisplayed.
            _loadInitTask = Task.Run(ExecuteLoadInit);
            _isUserSkipOnBoarding =
                TokenStore.GetData<bool>("skipOnBoarding")
                    .GetAwaiter().GetResult();
        }

        public async Task ExecuteLoadInit()
        {
            AppConfigurationInit init =
                await _appConfigurationService.GetAppConfiguration();

            // The cache is cleared before any of the values below are saved, so this load's
            // settings survive the clear.
            if (init.IsClearCacheNeeded)
            {
                TokenStore.ClearAll();
            }

            _isOnBoardingDisplayed = init?.ShowOnBoarding ?? false;
            // TimeSpan.Parse throws on a service-hour string that is not in a time format such as
            // "08:30:00", and the later keys are then not saved.
            await TokenStore.SaveData(
                "CheckoutServiceBegin",
                TimeSpan.Parse(init.ServiceHours.Begining));
            await TokenStore.SaveData(
                "CheckoutServiceEnd",
                TimeSpan.Parse(init.ServiceHours.Ending));
            await TokenStore.SaveData("ADS_INIT", init.Ads);
            await TokenStore.SaveData(
                "ACTIVE_CAMPAIGN",
                init?.Activecampaign?.IsActive ?? false);
            await TokenStore.SaveData(
                "ACTIVE_CAMPAIGN_PRODUCT",
                init?.Activecampaign?.Product);
            await TokenStore.SaveData(
                "IS_UPDATE_REQUIRED",
                init?.IsUpdateRequired ?? false);

            if (init.UserIsDeletedOrBlocked)
            {
                await TokenStore.SaveData("ForceLogOff", true);
            }
        }

        private async void animationView_OnFinishedAnimation(
            object sender,
            EventArgs e)
        {
            // WhenAny completes when the task ends, including when it faults, and does not
            // rethrow, so navigation still happens. If loading fails before the flag is set, the
            // flag stays false and the app goes to the main page.
            await Task.WhenAny(_loadInitTask);

            if (!_isOnBoardingDisplayed)
            {
                Application.Current.MainPage = new MainMasterDetailPage();
                return;
            }

            // Onboarding appears only when the configuration enables it and the user has not
            // skipped it; every other combination ends on the main page.
            if (!_isUserSkipOnBoarding)
            {
                Application.Current.MainPage = new OnBoardingPage();
                return;
            }

            Application.Current.MainPage = new MainMasterDetailPage();
        }
    }
}
