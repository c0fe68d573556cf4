// Stand-in for Xamarin.Forms.GoogleMaps.Pin and PinType (not served here): a marker's data.
using Xamarin.Forms;

namespace Xamarin.Forms.GoogleMaps
{
    public enum PinType
    {
        Generic,
        Place
    }

    public class Pin : BindableObject
    {
        public PinType Type { get; set; }

        public Position Position { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }

        public BitmapDescriptor Icon { get; set; }
    }
}
