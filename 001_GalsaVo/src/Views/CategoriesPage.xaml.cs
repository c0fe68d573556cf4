/*
 * Shows the category list, reloading it through the view model each time the page appears and
 * hiding suggestions when it leaves. The camera button first makes sure camera permission is
 * granted, then opens a modal barcode scanner. When a scan in an accepted format arrives, the
 * scanner closes and the scanned text goes to the items tab, which loads products by that code.
 * Tapping the search input pushes the search page onto the tabbed page's navigation stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using GalsaVo.Shared;
using ZXing.Net.Mobile.Forms;
using System.Threading;
using ZXing;
using GalsaVo.Controls;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using Plugin.Messaging;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesPage : ContentPage
    {
        private IProductService _productService;
        private IFirebaseAnalyticsService _analyticsService;
        private CategoriesViewModel _viewModel;
        private CancellationTokenSource _tokenSource;
        public Command SelectCategory;

        //Declaración Escáner
        private ZXingScannerPage scanner;

        public CategoriesPage()
        {
            _productService = DependencyService.Get<IProductService>();
            _analyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
            InitializeComponent();
            if (Device.RuntimePlatform == Device.iOS)
            {
                On<iOS>().SetUseSafeArea(true);
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            }
            // The same instance is kept in _viewModel so the lifecycle handlers can use it without
            // casting BindingContext.
            BindingContext = _viewModel = new CategoriesViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so coming back from another page reloads the categories.
            _viewModel.LoadCategoriesCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _viewModel.ShowSuggestions = false;
        }

        private async Task<PermissionStatus> RequestPermissions()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (status != PermissionStatus.Granted)
            {
                // The explanatory alert is shown only when the platform reports that a rationale
                // should be given, and it always comes before the new request.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                {
                    await DisplayAlert(LocalizationResourceManager.Instance["AccessCamaraTitle"],
                        LocalizationResourceManager.Instance["AccessCamaraDescription"], "OK");
                }
                // The returned status is whatever the user chose, so callers go on only on
                // Granted.
                status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
            }
            return status;
        }

        private async void CameraButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var permisssion = await RequestPermissions();
                if (permisssion == PermissionStatus.Granted)
                {
                    // The overlay's close action pops the modal scanner, which is the page pushed
                    // just below.
                    BarcodeScannerConfiguration.CreateCustomViewOverlay(async () =>
                    {
                        await Navigation.PopModalAsync(true);
                    });
                    scanner = new ZXingScannerPage(BarcodeScannerConfiguration.BehaiviorOptions,
                        BarcodeScannerConfiguration.overlay);
                    scanner.IsScanning = true;
                    await Navigation.PushModalAsync(scanner);

                    scanner.OnScanResult += (result) =>
                    {
                        // Scanning stops on the first result, so later frames raise no further
                        // results while this one is handled.
                        scanner.IsScanning = false;

                        // Navigation and view model changes from the scan callback are made on the
                        // main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {

                            var barcodeFormat = (result?.BarcodeFormat.ToString() ?? string.Empty);
                            ZXing.BarcodeFormat b;
                            // When result is null, the format string is empty and the parse fails,
                            // leaving b at its default, so the empty check below is what rejects
                            // it.
                            Enum.TryParse<ZXing.BarcodeFormat>(barcodeFormat, out b);
                            Logs.Log("barcode format: " + barcodeFormat);

                            // Formats outside ZXingBarcodeFormats leave the scanner page open with
                            // scanning already off.
                            if (!string.IsNullOrEmpty(barcodeFormat) && BarcodeScannerConfiguration.ZXingBarcodeFormats.Contains(b))
                            {
                                Navigation.PopModalAsync(true);
                                var itemsPage = TabNavigation.LoadTab<ItemsPage>();
                                // The view model gets its source marker and the scanned text
                                // first, and only then is the load command executed.
                                itemsPage.ViewModel.LastNavigatedPage = "Scanned";
                                itemsPage.ViewModel.Code = result.Text;
                                itemsPage.ViewModel.LoadProductsByCodeCommand.Execute(null);
                            }
                        });
                    };
                }
                else
                {
                    await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["AccessCamaraTakePhoto"]);
                }
            }
            catch (Exception ex)
            {
                // Only failures in the permission check and page pushing land here; the scan
                // callback runs later, outside this try block.
                Console.WriteLine("Error: " + ex.Message);
            }
        }

        private async void OnSearchInputClicked(object sender, EventArgs e)
        {
            await TabNavigation.TabbedPage.Navigation.PushAsync(new SearchPage(""));
        }
    }
}
