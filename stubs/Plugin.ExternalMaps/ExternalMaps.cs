// Stand-in for Plugin.ExternalMaps (not served here): each navigation request is reported (Requested), no map
// opens, and the answer is true.
using System;
using System.Threading.Tasks;
using Plugin.ExternalMaps.Abstractions;

namespace Plugin.ExternalMaps
{
    public static class CrossExternalMaps
    {
        public static IExternalMaps Current { get; } = new ExternalMapsImplementation();
    }

    public class ExternalMapsImplementation : IExternalMaps
    {
        /// <summary>Raised with the name, latitude and longitude of each request.</summary>
        public event Action<string, double, double> Requested;

        public Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType)
        {
            Requested?.Invoke(name, latitude, longitude);
            return Task.FromResult(true);
        }
    }
}

namespace Plugin.ExternalMaps.Abstractions
{
    public interface IExternalMaps
    {
        Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType);
    }

    public enum NavigationType
    {
        Walking
    }
}
