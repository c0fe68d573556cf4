/*
 * Hosts the Xamarin.Forms app on Android. OnCreate hooks crash reporting for unhandled and
 * unobserved task exceptions, initializes the UI and platform plugins, then loads App, checks
 * Google Play services and pins the font scale. OnStart asks for the notification permission on
 * Android 13 and later, and OnRequestPermissionsResult hands every permission answer to
 * Plugin.Permissions. OnBackPressed sends the back button to the popup stack and closes all popups
 * unless only protected pages are open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Common;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using GalsaVo.Droid;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Initializer;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using ZXing.Net.Mobile.Forms.Android;
using CarouselView.FormsPlugin.Droid;
using Acr.UserDialogs;
using Xamarin.Forms.GoogleMaps.Android;
using FFImageLoading.Forms.Platform;
using Xamarin.Forms.GoogleMaps;
using Plugin.CurrentActivity;
using System.Net.Http;
using Plugin.FirebasePushNotification;
using Xamarin.CommunityToolkit.Helpers;
using static Plugin.CurrentActivity.CrossCurrentActivity;
using Xamarin.Forms;

namespace GalsaVo.Droid
{
    /// <summary>
    /// SingleTask reuses a running instance for new intents such as opened links. The listed
    /// configuration changes are handled in place instead of recreating the activity. The intent
    /// filter claims browsable view links for the declared host, and AutoVerify requests App Links
    /// verification.
    /// </summary>
    [Activity(
        Label = "Northwind Pharmacy",
        Icon = "@mipmap/icon",
        Theme = "@style/MainTheme",
        MainLauncher = false,
        Exported = true,
        NoHistory = false,
        LaunchMode = LaunchMode.SingleTask,
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize
    )]

    [IntentFilter(actions: new string[] { Android.Content.Intent.ActionView },
      Categories = new string[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
      AutoVerify = true,
      DataHost = "northwindpharmacy.example",
      DataSchemes = new string[] { "http", "https", "" })]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnStart()
        {
            base.OnStart();
            // The POST_NOTIFICATIONS runtime permission exists only from API 33, so older versions
            // skip the request.
            if ((int)Build.VERSION.SdkInt < 33)
                return;

            if (this.CheckSelfPermission(Android.Manifest.Permission.PostNotifications) != Android.Content.PM.Permission.Granted)
            {
                // The answer arrives later in OnRequestPermissionsResult with request code 0.
                this.RequestPermissions(new string[] { Android.Manifest.Permission.PostNotifications }, 0);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Both handlers are attached before any plugin init, so exceptions from the later
            // setup are reported too.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            UserDialogs.Init(this);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Popup.Init(this);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            // Forms and the plugins must be initialized before LoadApplication builds App, which
            // may use them.
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            CarouselViewRenderer.Init();

            UserDialogs.Init(this);
            Xamarin.FormsGoogleMaps.Init(this, savedInstanceState, new PlatformConfig { BitmapDescriptorFactory = new AccessNativeBitmapConfig() });
            CachedImageRenderer.Init(true);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            LoadApplication(new App());
            CheckForGoogleServices();
            // The copy keeps the current configuration, and only FontScale is forced to 1. This
            // stops the system font size setting from scaling the app's text.
            Android.Content.Res.Configuration configuration = new Android.Content.Res.Configuration(Resources.Configuration);
            configuration.FontScale = (float)1;
            Resources.UpdateConfiguration(configuration, Resources.DisplayMetrics);
        }

        void TaskScheduler_UnobservedTaskException(System.Object sender, UnobservedTaskExceptionEventArgs e)
        {
            // The event carries an AggregateException, and each inner exception is reported
            // separately to App Center.
            foreach (Exception exception in e.Exception.InnerExceptions)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(exception);
            }
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception ex)
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Forwarding lets Plugin.Permissions complete its pending permission requests.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override async void OnBackPressed()
        {
            // The lambda calls the normal back handling that Popup.SendBackPressed can invoke, and
            // the block below runs only when it returns true.
            if (Popup.SendBackPressed(() => { base.OnBackPressed(); }))
            {
                var denyCloseOnBackPressed = new string[]
                {
                    "ForceUpgradePopupPage",
                    "OTPValidationPopupPage",
                    "RatingPopupPage"
                };
                List<string> stacks = new List<string>();
                // Page names lose the "GalsaVo.Views." prefix, so "GalsaVo.Views.RatingPopupPage"
                // becomes "RatingPopupPage" and matches the list.
                PopupNavigation.Instance.PopupStack.ToList().ForEach(s => stacks.Add(s.GetType().ToString().Replace("GalsaVo.Views.", "")));
                // Closing happens if any open popup is outside the list. With only RatingPopupPage
                // open, nothing is closed. With RatingPopupPage and another page open, PopAllAsync
                // closes both, the protected one included.
                var result = stacks.Any(s => !denyCloseOnBackPressed.Contains(s));
                if (result)
                {
                    await PopupNavigation.Instance.PopAllAsync();
                }
            }
        }
        // Returns true only when IsGooglePlayServicesAvailable reports Success. A user-resolvable
        // error prompts the user to make the services available and shows the error text in a
        // toast. Any other error shows a generic toast. Both failure paths return false.
        public bool CheckForGoogleServices()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    GoogleApiAvailability.Instance.GetErrorDialog(this, resultCode, 1);
                    GoogleApiAvailability.Instance.MakeGooglePlayServicesAvailable(this);
                    var s = GoogleApiAvailability.Instance.GetErrorString(resultCode);
                    Toast.MakeText(this, GoogleApiAvailability.Instance.GetErrorString(resultCode), ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this, "This device does not support Google Play Services", ToastLength.Long).Show();
                }
                return false;
            }
            return true;
        }
    }
}
