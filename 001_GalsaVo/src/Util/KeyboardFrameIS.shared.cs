/*
 * Sets up barcode scanning with ZXing.Net.Mobile: a shared list of accepted formats, scan options
 * that choose the camera's largest resolution, and a builder for a default overlay with localized
 * texts and a close button. CreateCustomViewOverlay replaces the static overlay and CloseButton
 * fields on every call, so callers read them after calling it. All of this state is static and
 * shared by every scanner that uses it.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace GalsaVo.Util
{
    public static class BarcodeScannerConfiguration
    {
        /// <summary>
        /// Stays null until CreateCustomViewOverlay runs.
        /// </summary>
        public static ZXing.Net.Mobile.Forms.ZXingDefaultOverlay overlay = null;

        public static Xamarin.Forms.Button CloseButton = null;

        public static List<ZXing.BarcodeFormat> ZXingBarcodeFormats = new List<ZXing.BarcodeFormat>
        {
            ZXing.BarcodeFormat.All_1D,
            ZXing.BarcodeFormat.CODABAR,
            ZXing.BarcodeFormat.CODE_128,
            ZXing.BarcodeFormat.CODE_39,
            ZXing.BarcodeFormat.CODE_93,
            ZXing.BarcodeFormat.EAN_13,
            ZXing.BarcodeFormat.EAN_8,
            ZXing.BarcodeFormat.UPC_A
        };

        /// <summary>
        /// Static initializers run in textual order, so ZXingBarcodeFormats must stay declared
        /// above this field or PossibleFormats would receive null. TryHarder is off on iOS only.
        /// </summary>
        public static ZXing.Mobile.MobileBarcodeScanningOptions BehaiviorOptions = new ZXing.Mobile.MobileBarcodeScanningOptions
        {
            AutoRotate = false,
            UseFrontCameraIfAvailable = false,
            TryHarder = Device.RuntimePlatform != Device.iOS,
            PossibleFormats = ZXingBarcodeFormats,
            DelayBetweenContinuousScans = 5000,
            DelayBetweenAnalyzingFrames = 5,
            DisableAutofocus = false,
            UseNativeScanning = true,
            UseCode39ExtendedMode = true,
            TryInverted = true,
            PureBarcode = true,
            CameraResolutionSelector = (availableResolutions) =>
            {
                int maxRes = 0;
                int maxResIndex = 0;
                int i = 0;

                // Keeps the index of the largest width×height. Because the test is >=, ties go to
                // the later entry: with 1280×720 followed by 720×1280, both 921600, the second is
                // returned.
                foreach (var r in availableResolutions)
                {
                    var res = r.Height * r.Width;
                    if (res >= maxRes)
                    {
                        maxRes = res;
                        maxResIndex = i;
                    }

                    i++;
                }
                return availableResolutions[maxResIndex];
            }
        };

        public static void CreateCustomViewOverlay(Action closeButtonAction = null)
        {

            // The texts are read from LocalizationResourceManager once, at creation, so a later
            // language change shows only after the overlay is rebuilt.
            overlay = new ZXing.Net.Mobile.Forms.ZXingDefaultOverlay
            {
                TopText = LocalizationResourceManager.Instance[ "PleaseScan"],
                BottomText = LocalizationResourceManager.Instance[ "PleaseScanFix"],
            };

            // The application resources must contain a Color under "PrimaryColor", or the cast and
            // lookup below fail. The top margin is 40 on iOS and 30 elsewhere.
            Xamarin.Forms.Button gridCloseButton = new Xamarin.Forms.Button
            {
                Text = LocalizationResourceManager.Instance["Close"],
                VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
                HeightRequest = 50,
                BackgroundColor = Color.FromHex("E2E2E2"),
                TextColor = (Color)Application.Current.Resources[ "PrimaryColor"],
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(10, 40, 10, 50) : new Thickness(10, 30, 10, 50)
            };
            CloseButton = gridCloseButton;
            overlay.Children.Add(CloseButton);

            // Clicking calls the action passed to this call, and does nothing when none was given.
            // Each call builds a new button, so handlers never pile up on one button.
            CloseButton.Clicked += (s, ea) =>
            {
                closeButtonAction?.Invoke();
            };

        }
    }
}
