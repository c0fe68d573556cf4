// Stand-in for Xamarin.Forms.GoogleMaps Position, Distance and MapSpan (not served here):
// plain values; WithZoom keeps the centre.
namespace Xamarin.Forms.GoogleMaps
{
    public struct Position
    {
        /// <summary>
        /// Values are kept as given, whereas the library limits latitude to -90..90 and brings
        /// longitude into -180..180.
        /// </summary>
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public struct Distance
    {
        private const double MetersPerMile = 1609.344;

        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMiles(double miles) => new Distance(miles * MetersPerMile);
    }

    public sealed class MapSpan
    {
        public MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }

        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);

        public MapSpan WithZoom(double zoomFactor)
        {
            if (zoomFactor <= 0)
                return this;
            return new MapSpan(Center, new Distance(Radius.Meters / zoomFactor));
        }
    }
}
