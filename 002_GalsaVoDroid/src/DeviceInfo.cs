using GalsaVo.Shared;

[assembly: Xamarin.Forms.Dependency(typeof(GalsaVo.Droid.DeviceInfo))]

namespace GalsaVo.Droid
{
    /// <summary>The device model, as Android reports it.</summary>
    public class DeviceInfo : IDeviceInfo
    {
        public string GetModel() => Android.OS.Build.Model;
    }
}
