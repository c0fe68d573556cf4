// Stand-in for Xamarin.Essentials DeviceInfo, DeviceDisplay, Connectivity, MainThread and Vibration:
// a physical Android phone with Internet access; main-thread work goes to the Forms UI thread; vibration does nothing.
using System;

namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public bool Equals(DevicePlatform other) => string.Equals(name, other.name, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();

        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DeviceType DeviceType => DeviceType.Physical;

        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        /// <summary>Pixels.</summary>
        public double Width { get; }

        /// <summary>Pixels.</summary>
        public double Height { get; }

        /// <summary>Pixels per device-independent unit; never 0.</summary>
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>A 1080 x 1920 phone screen at density 2.625 (411 x 731 units).</summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920, 2.625);
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    /// <summary>
    /// Essentials runs the action at once when it is called on the main thread. Here the action is
    /// always handed to Forms' Device.BeginInvokeOnMainThread, whichever thread calls.
    /// </summary>
    public static class MainThread
    {
        /// <summary>Posts the action to the Forms UI thread (Device.BeginInvokeOnMainThread).</summary>
        public static void BeginInvokeOnMainThread(Action action) =>
            Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }

    public static class Vibration
    {
        public static void Vibrate(TimeSpan duration)
        {
        }
    }
}
