// Stand-in for Plugin.Permissions (not served here): every permission is Granted and no rationale is needed;
// the Android half (PermissionsImplementation.Current.OnRequestPermissionsResult) is at the end.
// No type is named `Permissions` here (Xamarin.Essentials.Permissions is used next to this namespace).
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissionsImplementation();
    }

    public partial class PermissionsImplementation : IPermissions
    {
        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            return Task.FromResult(false);
        }
    }

    /// <summary>Common base of the permission types the app names as type arguments.</summary>
    public abstract class BasePermission
    {
    }

    public class CameraPermission : BasePermission
    {
    }

    public class CalendarPermission : BasePermission
    {
    }

    public class LocationWhenInUsePermission : BasePermission
    {
    }

    public class StoragePermission : BasePermission
    {
    }
}

namespace Plugin.Permissions.Abstractions
{
    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();
        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
    }

    public enum Permission
    {
        Calendar,
        Camera,
        Location,
        Storage
    }

    public enum PermissionStatus
    {
        Granted
    }
}

// Android half: the activity forwards runtime permission results here; every permission is already Granted.
namespace Plugin.Permissions
{
    public partial class PermissionsImplementation
    {
        public static PermissionsImplementation Current => (PermissionsImplementation)CrossPermissions.Current;

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}
