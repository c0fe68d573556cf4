// Stand-in for Google Play services' Android.Gms.Common (Xamarin.GooglePlayServices.Basement): the services are
// available (Success), so no error dialog is ever needed.
namespace Android.Gms.Common
{
    using Android.App;
    using Android.Content;

    public static class ConnectionResult
    {
        public const int Success = 0;
    }

    public class GoogleApiAvailability
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

        public bool IsUserResolvableError(int errorCode) => false;

        public void GetErrorDialog(Activity activity, int errorCode, int requestCode)
        {
        }

        public void MakeGooglePlayServicesAvailable(Activity activity)
        {
        }

        public string GetErrorString(int errorCode) => errorCode == ConnectionResult.Success ? "SUCCESS" : "UNKNOWN_ERROR_CODE";
    }
}

// Stand-in for Google Play services' map marker icons (Xamarin.GooglePlayServices.Maps): a descriptor keeps the
// name of the image it was made from; no bitmap is loaded.
namespace Android.Gms.Maps.Model
{
    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(string source)
        {
            Source = source;
        }

        public string Source { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromAsset(string assetName) => new BitmapDescriptor("asset:" + assetName);

        public static BitmapDescriptor DefaultMarker() => new BitmapDescriptor("default");
    }
}
