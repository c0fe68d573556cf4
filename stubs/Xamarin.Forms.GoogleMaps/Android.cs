// Stand-in for Xamarin.Forms.GoogleMaps.Android (not served here): FormsGoogleMaps.Init keeps the platform
// configuration; its BitmapDescriptorFactory turns a pin's BitmapDescriptor into the native one
// (Android.Gms.Maps.Model.BitmapDescriptor of the Android stand-in). No tiles are drawn.
using Android.App;
using Android.OS;

namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        public static bool IsInitialized { get; private set; }

        public static Forms.GoogleMaps.Android.PlatformConfig Config { get; private set; }

        public static void Init(Activity activity, Bundle bundle, Forms.GoogleMaps.Android.PlatformConfig config = null)
        {
            Config = config;
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.GoogleMaps.Android
{
    public sealed class PlatformConfig
    {
        public Factories.IBitmapDescriptorFactory BitmapDescriptorFactory { get; set; }
    }
}

namespace Xamarin.Forms.GoogleMaps.Android.Factories
{
    public interface IBitmapDescriptorFactory
    {
        global::Android.Gms.Maps.Model.BitmapDescriptor ToNative(BitmapDescriptor descriptor);
    }
}
