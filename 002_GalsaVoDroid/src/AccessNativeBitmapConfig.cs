using Android.Gms.Maps.Model;
using Xamarin.Forms.GoogleMaps.Android.Factories;

namespace GalsaVo.Droid
{
    /// <summary>
    /// Turns the pin icons of the shared maps (bundled image names) into native marker icons loaded from the
    /// app's assets; a pin without an image gets the default marker.
    /// </summary>
    public class AccessNativeBitmapConfig : IBitmapDescriptorFactory
    {
        public BitmapDescriptor ToNative(Xamarin.Forms.GoogleMaps.BitmapDescriptor descriptor)
        {
            if (string.IsNullOrEmpty(descriptor?.BundleName))
                return BitmapDescriptorFactory.DefaultMarker();
            return BitmapDescriptorFactory.FromAsset(descriptor.BundleName);
        }
    }
}
