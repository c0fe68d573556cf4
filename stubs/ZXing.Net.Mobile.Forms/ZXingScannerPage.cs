// Stand-in for ZXing.Net.Mobile.Forms.ZXingScannerPage (not served here): a page showing its
// overlay, with no camera. Codes come from outside (the host's "scan CODE" command, or a test):
//   ZXingScannerPage.ScanActive(code)  raises OnScanResult on the scanner on screen, i.e. the page
//                                      that most recently set IsScanning = true and is still
//                                      scanning; returns false when there is none;
//   page.Scan(code)                    raises OnScanResult on that page if it is scanning.
// A page stops scanning when it disappears. The result's format is EAN_13 for 13 digits, UPC_A for
// 12, EAN_8 for 8 and CODE_128 otherwise, unless a format is given.
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        private static readonly List<ZXingScannerPage> scanningPages = new List<ZXingScannerPage>();

        private bool isScanning;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null, View customOverlay = null)
        {
            Content = customOverlay ?? new ZXingDefaultOverlay();
        }

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning
        {
            get => isScanning;
            set
            {
                isScanning = value;
                lock (scanningPages)
                {
                    scanningPages.Remove(this);
                    if (value)
                        scanningPages.Add(this);
                }
            }
        }

        public static bool ScanActive(string code, BarcodeFormat? format = null)
        {
            ZXingScannerPage page;
            lock (scanningPages)
                page = scanningPages.LastOrDefault();
            return page != null && page.Scan(code, format);
        }

        public bool Scan(string code, BarcodeFormat? format = null)
        {
            if (!IsScanning || string.IsNullOrEmpty(code))
                return false;
            var result = new Result(code, null, null, format ?? FormatOf(code));
            OnScanResult?.Invoke(result);
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsScanning = false;
        }

        private static BarcodeFormat FormatOf(string code)
        {
            if (!code.All(char.IsDigit))
                return BarcodeFormat.CODE_128;
            switch (code.Length)
            {
                case 13:
                    return BarcodeFormat.EAN_13;
                case 12:
                    return BarcodeFormat.UPC_A;
                case 8:
                    return BarcodeFormat.EAN_8;
                default:
                    return BarcodeFormat.CODE_128;
            }
        }
    }
}
