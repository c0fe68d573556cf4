/*
 * Sets up the app when it is built, then starts telemetry and push handling when it starts. The
 * constructor clears stored tokens on the first launch after install, installs a fallback handler,
 * forces the dark theme, registers services and picks the start page. OnStart starts AppCenter
 * analytics and crash reporting and logs install and crash details. It then registers for Firebase
 * push, subscribes to the "general" topic and attaches the token-refresh and notification-opened
 * handlers. Opened notifications, app-link requests and resumes all pass control to DynamicLink.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Refit;
using Xamarin.Forms.Internals;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using GalsaVo.Util;
using GalsaVo.Services;
using GalsaVo.Services.Abstraction;
using Plugin.FirebasePushNotification;
using GalsaVo.DataAccess;
using GalsaVo.Views;
using OnScreenSizeMarkup.Core;

namespace GalsaVo
{
    public partial class App : Application
    {
        private const string LogTag = "GalsaVo";

        /// Clase principal
        public App()
        {
            InitializeComponent();
            // IsFirstLaunchEver is true only on the first run after install, so the token store is
            // cleared once, before any service is registered.
            if (VersionTracking.IsFirstLaunchEver)
            {
                TokenStore.ClearAll();
            }


            Manager.Current.Handler = new AlnotroCategoryFallbackHandler();

            // UserAppTheme overrides the system setting, so the app stays dark even when the
            // device theme is light.
            Application.Current.UserAppTheme = OSAppTheme.Dark;

            // Services must be registered before any DependencyService.Get call, such as the
            // IUserService lookup in the token-refresh handler.
            DependencyService.Register<AppConfigurationService>();
            DependencyService.Register<ReminderRepository>();
            DependencyService.Register<FavoriteRepository>();
            DependencyService.Register<UserService>();
            DependencyService.Register<StoreService>();
            DependencyService.Register<FavoriteService>();
            DependencyService.Register<ProductService>();
            DependencyService.Register<CartService>();
            DependencyService.Register<AddressService>();
            DependencyService.Register<ReminderService>();
            DependencyService.Register<GalnoViaService>();
            DependencyService.Register<ImageService>();
            DependencyService.Register<EventsService>();
            DependencyService.Register<GalnoViaService>();
            DependencyService.Register<ImageService>();

            // Emulators and simulators get SimulatorPage, and physical devices get LauncherPage.
            if (Xamarin.Essentials.DeviceInfo.DeviceType == DeviceType.Virtual)
           
                MainPage = new GalsaVo.Views.SimulatorPage();
            else
                MainPage = new LauncherPage();
        }

        protected override async void OnStart()
        {
            AppCenter.Start("ios=APPCENTER_IOS_SECRET;" +
                  "android=APPCENTER_ANDROID_SECRET;",
                  typeof(Analytics), typeof(Crashes));

            // Each await lets its log finish before the next query starts, so the three entries
            // come out in order.
            await AppCenter.GetInstallIdAsync().ContinueWith(installId =>
                AppCenterLog.Info(LogTag, "AppCenter.InstallId=" + installId.Result.ToString()));

            await Crashes.HasCrashedInLastSessionAsync().ContinueWith(hasCrashed =>
                AppCenterLog.Info(LogTag, "Crashes.HasCrashedInLastSession=" + hasCrashed.Result.ToString()));

            await Crashes.GetLastSessionCrashReportAsync().ContinueWith(report =>
                AppCenterLog.Info(LogTag, "Crashes.LastSessionCrashReport.Exception=" + report.Result?.StackTrace));

            CrossFirebasePushNotification.Current.RegisterForPushNotifications();
            CrossFirebasePushNotification.Current.Subscribe("general");

            // A refreshed push token is saved through the user service only while TokenStore
            // reports a valid token.
            CrossFirebasePushNotification.Current.OnTokenRefresh += async (s, p) =>
            {
                Logs.Log("Token refreshed");
                if (TokenStore.IsValidToken())
                {
                    await DependencyService.Get<IUserService>().SaveDeviceToken(p.Token);
                }
            };

            CrossFirebasePushNotification.Current.OnNotificationOpened += async (s, p) =>
            {
                try
                {
                    // Keys are matched as lowercase substrings, so a key such as "ClickAction"
                    // matches. If no key matches, the default pair has a null key and the check
                    // below skips it.
                    var actionNameValuePair = p.Data.FirstOrDefault(d => d.Key.ToLower().Contains("clickaction"));
                    var key = actionNameValuePair.Key;
                    var value = (string)actionNameValuePair.Value;

                    if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                    {
                        // A relative or malformed value makes the Uri constructor throw, and the
                        // catch logs that error and reports it to Crashes.
                        await DynamicLink.DynamicLinkTreatment(new Uri(value, UriKind.Absolute));
                    }
                }
                catch (Exception ex)
                {
                    Logs.Log("Ex",ex);
                    Crashes.TrackError(ex);
                }
            };

            // GetResult blocks until the flag has been stored as false, so it is reset on every
            // start.
            TokenStore.SaveData("galnovia-alreadyshowed", false).GetAwaiter().GetResult();

        }

        protected override void OnResume()
        {
            base.OnResume();
            // Every resume hands control to DynamicLink.
            DynamicLink.ExceuteDynamicLink();
        }
        protected override void OnSleep()
        {
            base.OnSleep();

        }

        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);
            // App links take the same DynamicLinkTreatment path as notification click actions.
            await DynamicLink.DynamicLinkTreatment(uri);


        }

 
    }
}
