// Stand-in for ZXing.Net.Mobile.Forms.Android.Platform (not served here): the scanner needs no set-up here, since
// codes come from the host or a test (ZXingScannerPage.ScanActive).
namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static void Init()
        {
        }
    }
}
