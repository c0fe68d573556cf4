/*
 * Code-behind for a page where the user pays a service bill. It looks up a reference number, which
 * can be typed or scanned from a barcode after camera permission is granted. It then opens a
 * checkout web page and submits the payment result. A single ServiceDetailViewModel serves as both
 * the binding context and the handlers' shared state. Its IsReadyToPay flag, set by the reference
 * search, gates whether the pay button does anything.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace GalsaVo.Views
{
    public partial class ServiceDetailPage : ContentPage
    {
        /// <summary>
        /// View model created in the constructor; every handler below reads and writes it.
        /// </summary>
        public ServiceDetailViewModel _vm;

        /// <summary>
        /// Replaced by a new scanner page on each scan tap.
        /// </summary>
        ZXingScannerPage scanner;

        public ServiceDetailPage(string type, ServiceDetail serviceDetail)
        {
            InitializeComponent();
            // Using one instance for bindings and code-behind lets values set by handlers, such as
            // Reference or Amount, show up in the bound controls.
            BindingContext = _vm = new ServiceDetailViewModel(type, serviceDetail);
        }

        private async void PayServiceButton_Clicked(object sender, System.EventArgs e)
        {
            // Stays false until SearchReferenceButton_Clicked gets a positive lookup, so paying
            // needs a successful search first.
            if (!_vm.IsReadyToPay)
                return;

            await _vm.SearchReference();

            ServiceResult result = await _vm.GetPaymentUrl();

            // The view model's result is read as carrying a PaymentUrlResponse, whose Url loads
            // the checkout page and whose RequestId is sent with the payment.
            var paymentUrlResult = result as ServiceResult<PaymentUrlResponse>;

            if (paymentUrlResult.Success)
            {
                // The callback runs once checkout reports back with the gateway's response,
                // reference and approval flag.
                await Navigation.PushModalAsync(new NavigationPage(new CheckoutWebPage(new CheckoutWebViewModel(paymentUrlResult.Data.Url, async (data) =>
                {
                    // A failure marked with the "error" reference shows the gateway message and
                    // returns before any pop, so the checkout page stays open.
                    if (!data.Success && data.Referencia == "error")
                    {
                        await Util.DisplayAlert.ShowErrorAsync(data.NbResponse);
                        return;
                    }

                    // Sends the gateway response and reference together with the RequestId from
                    // the earlier URL request.
                    ServiceResult serviceResult = await _vm.SendServicePayment(data.NbResponse, data.Referencia, paymentUrlResult.Data.RequestId);

                    // Closes the checkout page before showing any alert.
                    await Navigation.PopModalAsync();

                    // Success needs both the server accepting the payment and the gateway
                    // approving it.
                    if (serviceResult.Success && data.IsApproved)
                    {
                        await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["PaymentSuccessful"]);

                        // The platforms differ in how this page was stacked, so iOS pops to root
                        // while Android closes one more modal when one is open (the services list
                        // pushes this page, so usually none is).
                        if (Device.RuntimePlatform == Device.iOS)
                            await Navigation.PopToRootAsync();

                        if (Device.RuntimePlatform == Device.Android && Navigation.ModalStack.Count > 0)
                            await Navigation.PopModalAsync();
                    }
                    else
                    {
                        // Shows the first server message if there is one; with none, the
                        // interpolation yields an empty message, so the alert reads only
                        // "(NbResponse)".
                        var messageResult = serviceResult.GetData<GenericResponseMultiple<SendPayResponse>>()?.Messages?.FirstOrDefault();
                        await Util.DisplayAlert.ShowErrorAsync($"{messageResult} ({data.NbResponse})");
                    }

                }))) { BarBackgroundColor = Color.FromHex("11377E") });
            }
            else
            {
                await Util.DisplayAlert.ShowErrorAsync(paymentUrlResult.Message);
            }
        }

        /// <summary>
        /// Exactly one of the three branches runs, and each one sets IsReadyToPay to match the
        /// lookup outcome.
        /// </summary>
        private async void SearchReferenceButton_Clicked(object sender, System.EventArgs e)
        {
            BalanceServiceResponse response = await _vm.SearchReference();

            // CodigoRespuesta acts as a success flag, and MsgRespuesta is shown in both the
            // success and failure cases.
            if (response != null && response.CodigoRespuesta)
            {
                _vm.IsReadyToPay = true;
                await Util.DisplayAlert.ShowAsync(response.MsgRespuesta);
            }

            if (response != null && !response.CodigoRespuesta)
            {
                _vm.IsReadyToPay = false;
                await Util.DisplayAlert.ShowErrorAsync(response.MsgRespuesta);
            }

            if (response == null)
            {
                _vm.IsReadyToPay = false;
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["ReferenceNotFound"]);
            }
        }

        /// <summary>
        /// Checks camera access and requests it only when not yet granted, returning the final
        /// status.
        /// </summary>
        async Task<PermissionStatus> RequestPermissions()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();

            if (status != PermissionStatus.Granted)
            {
                // The rationale alert is awaited before the system prompt, so the explanation
                // comes first.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                {
                    await DisplayAlert(LocalizationResourceManager.Instance["AccessCamaraTitle"], LocalizationResourceManager.Instance["AccessCamaraDescription"], "OK");
                }

                status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
            }

            return status;
        }

        private async void ScanReferenceButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                var status = await RequestPermissions();

                if (status != PermissionStatus.Granted)
                    return;

                // The overlay's close action dismisses the scanner modal.
                BarcodeScannerConfiguration.CreateCustomViewOverlay(async () =>
                {
                    await Navigation.PopModalAsync(true);
                });

                if (Device.RuntimePlatform == Device.iOS)
                {
                    // On iOS, the last resolution in the offered list is used, and 800x600 is used
                    // when the list is null or empty.
                    BarcodeScannerConfiguration.BehaiviorOptions.CameraResolutionSelector = (availableResolutions) =>
                    {
                        if (availableResolutions == null || availableResolutions.Count < 1)
                            return new ZXing.Mobile.CameraResolution
                            {
                                Width = 800,
                                Height = 600
                            };

                        return availableResolutions[availableResolutions.Count - 1];
                    };
                }

                scanner = new ZXingScannerPage(
                    BarcodeScannerConfiguration.BehaiviorOptions,
                    BarcodeScannerConfiguration.overlay);

                scanner.IsScanning = true;

                await Navigation.PushModalAsync(scanner);

                // Scanning is turned off on the first result so later frames don't trigger more
                // handling.
                scanner.OnScanResult += (result) =>
                {
                    scanner.IsScanning = false;

                    // Navigation and view-model changes are marshaled to the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        string barcodeType = result?.BarcodeFormat.ToString() ?? string.Empty;

                        System.Enum.TryParse(barcodeType, out ZXing.BarcodeFormat barcodeFormat);

                        Logs.Log($"barcode format: {barcodeType}");


                        // Only formats in ZXingBarcodeFormats close the scanner and fill in the
                        // reference; others leave the scanner page open.
                        if (!string.IsNullOrEmpty(barcodeType) && BarcodeScannerConfiguration.ZXingBarcodeFormats.Contains(barcodeFormat))
                        {
                            Navigation.PopModalAsync(true);
                            _vm.Reference = result.Text;
                        }
                    });
                };
            }
            catch (System.Exception ex)
            {
                // Errors are only written to the console; the user sees no alert.
                System.Console.WriteLine("Error: " + ex.Message);
            }
        }

        private async void ExitButton_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PopModalAsync(true);
        }

        private void PrePaidAmountPicker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The picker's items are ServiceDetail objects, so choosing one sets both the amount
            // and the detail used for payment.
            ServiceDetail serviceDetail = (sender as Picker).SelectedItem as ServiceDetail;

            _vm.Amount = serviceDetail.PhonePayAmount;
            _vm.ServiceDetail = serviceDetail;
        }
    }
}
