// Stand-in for Xamarin.Forms.GoogleMaps BitmapDescriptor(Factory) (not served here):
// keeps the name of the bundled image a pin icon refers to.
namespace Xamarin.Forms.GoogleMaps
{
    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(string bundleName)
        {
            BundleName = bundleName;
        }

        public string BundleName { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName) => new BitmapDescriptor(bundleName);
    }
}
