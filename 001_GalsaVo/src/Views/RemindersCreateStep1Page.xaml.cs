/*
 * Code-behind for the first step of creating or editing a reminder, where the user finds a product
 * by text search or barcode scan. Choosing a product pushes the step-two page, passing it that
 * product and the view model's Reminder. The page uses the given view model or creates one, binds
 * to it, and shows a popup when the view model raises ProductNotFound. Scanning first checks
 * camera permission, then opens a modal ZXing scanner. An accepted scan closes the scanner, stores
 * the text in Code and runs LoadProductsByCodeCommand. In edit mode, the page's first appearance
 * forwards straight to step two.
 */
using System;
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using System.Threading.Tasks;
using ZXing;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms.GoogleMaps;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemindersCreateStep1Page : ContentPage
    {
        private RemindersCreateStep1ViewModel _viewModel;
        /// <summary>
        /// Set after the first edit-mode redirect, so that coming back from step two does not push
        /// step two again.
        /// </summary>
        private bool _alreadyTriggered;
        /// <summary>
        /// Kept in a field because the scan handler reads and changes it after the button handler
        /// has returned.
        /// </summary>
        private ZXingScannerPage scanner;
        public RemindersCreateStep1Page(RemindersCreateStep1ViewModel viewModel = null)
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            BindingContext = _viewModel = viewModel ?? new RemindersCreateStep1ViewModel();
            _viewModel.ProductNotFound += _viewModel_ProductNotFound;
        }

        async void OnItemSelected(object sender, EventArgs args)
        {
            // The tapped item's BindingContext must be a Product; any other object makes this cast
            // throw.
            var product = (Product)((BindableObject)sender).BindingContext;
            await Navigation.PushAsync(new ProductDetailPage(product));
        }

        private void ProductSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            _viewModel.LoadProductsCommand.Execute(null);
        }

        async void AddProductButton_Clicked(object sender, EventArgs e)
        {
            var product = (Product)((BindableObject)sender).BindingContext;
            await Navigation.PushAsync(new RemindersCreateStep2Page(new RemindersCreateStep2ViewModel(product, _viewModel.Reminder)));
        }

        protected override void OnAppearing()
        {
            // Only the first appearance of an edit-mode page redirects; later appearances do
            // nothing.
            if (!_alreadyTriggered && _viewModel.IsEdit)
            {
                // One-shot timer: returning false stops it after a single run, 0.5 seconds after
                // appearing.
                Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                {
                    Navigation.PushAsync(new RemindersCreateStep2Page(new RemindersCreateStep2ViewModel(_viewModel.SelectedProduct, _viewModel.Reminder)));
                    return false;
                });

                _alreadyTriggered = true;
            }
        }

        private async void _viewModel_ProductNotFound(object sender, EventArgs e)
        {
            var popup = new CustomMessagesPopup(new CustomMessagesViewModel(false) { Message = LocalizationResourceManager.Instance["NoProductFound"] }, 5);
            await PopupNavigation.Instance.PushAsync(popup);
        }

        private async Task<PermissionStatus> RequestPermissions()
        {
            // Asks only when the current status is not Granted, and returns the final status
            // whether or not the request succeeds.
            var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.CameraPermission>();

            if (status != PermissionStatus.Granted)
            {
                // The explanation alert is shown only when the platform reports that a rationale
                // should be shown, and it is awaited so the system prompt comes after it.
                if (await Plugin.Permissions.CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Camera))
                {
                    await DisplayAlert(LocalizationResourceManager.Instance["AccessCamaraTitle"], LocalizationResourceManager.Instance["AccessCamaraDescription"], "OK");
                }

                status = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.CameraPermission>();
            }

            return status;
        }

        private async void CameraButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var status = await RequestPermissions();

                if (status != PermissionStatus.Granted)
                {
                    await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["AccessCamaraTakePhoto"]);
                    return;
                }

                // The overlay is built before the scanner page, because the page constructor takes
                // BarcodeScannerConfiguration.overlay; its callback closes the modal scanner.
                BarcodeScannerConfiguration.CreateCustomViewOverlay(async () =>
                {
                    await this.Navigation.PopModalAsync(true);
                });

                scanner = new ZXingScannerPage(BarcodeScannerConfiguration.BehaiviorOptions, BarcodeScannerConfiguration.overlay);
                scanner.IsScanning = true;

                await this.Navigation.PushModalAsync(scanner);

                // The handler is attached after the modal push has been awaited.
                scanner.OnScanResult += (result) =>
                {
                    // Scanning stops at the first result, so the following frames do not raise
                    // more results.
                    scanner.IsScanning = false;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A null result gives an empty string, which fails the check below.
                        var barcodeFormat = result?.BarcodeFormat.ToString() ?? string.Empty;

                        BarcodeFormat format;
                        // If parsing fails, format keeps the enum's default value, and the
                        // Contains check decides the outcome.
                        Enum.TryParse(barcodeFormat, out format);

                        Logs.Log($"barcode format: {barcodeFormat}");
                        // A format that is not in ZXingBarcodeFormats is only logged, and the
                        // scanner page stays shown.
                        if (!string.IsNullOrEmpty(barcodeFormat) && BarcodeScannerConfiguration.ZXingBarcodeFormats.Contains(format))
                        {
                            // The scanner is closed before the product lookup by code starts.
                            await this.Navigation.PopModalAsync(true);

                            _viewModel.Code = result.Text;
                            _viewModel.LoadProductsByCodeCommand.Execute(null);
                        }
                    });
                };
            }
            catch (Exception ex)
            {
                // Errors from the permission check or from opening the scanner are only written to
                // the console. Errors inside the scan handler's lambda do not reach this catch.
                System.Console.WriteLine("Error: " + ex.Message);
            }
        }

        private async void ExitButton_Clicked(object sender, EventArgs e)
        {
            // Closes the top modal page with animation.
            await this.Navigation.PopModalAsync(true);
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private void ItemsCollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // Every scroll event is passed to ScrollHandler for logging.
            ScrollHandler.LogScrollEvent();
        }
    }
}
