// Stand-in for ZXing.Mobile.MobileBarcodeScanningOptions and CameraResolution (ZXing.Net.Mobile,
// not served here): plain settings; nothing reads them, as there is no camera.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);

    public class CameraResolution
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }

    public class MobileBarcodeScanningOptions
    {
        public bool? AutoRotate { get; set; }

        public bool? UseFrontCameraIfAvailable { get; set; }

        public bool? TryHarder { get; set; }

        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();

        /// <summary>
        /// Starts at 0 in this stub; the library's default is 1000 ms.
        /// </summary>
        public int DelayBetweenContinuousScans { get; set; }

        public int DelayBetweenAnalyzingFrames { get; set; }

        public bool DisableAutofocus { get; set; }

        public bool UseNativeScanning { get; set; }

        public bool? UseCode39ExtendedMode { get; set; }

        public bool? TryInverted { get; set; }

        public bool? PureBarcode { get; set; }

        public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; }
    }
}
