// Stand-in for Xamarin.Essentials Geolocation and Permissions: there is no last known location (null; every
// caller falls back to its fixed coordinates) and every permission answers Granted.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>
        /// Always null here; Xamarin.Essentials returns the device's cached location when it has
        /// one.
        /// </summary>
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult<Location>(null);
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class StorageRead : BasePermission
        {
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();
    }
}
