// Stand-in for Plugin.ExternalMaps (not served here): navigation requests are recorded, no map opens, and the
// answer is true.
using System.Collections.Generic;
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
        readonly List<string> requests = new List<string>();

        /// <summary>The requests received, as "name|latitude|longitude|navigationType" (invariant culture).</summary>
        public IReadOnlyList<string> Requests
        {
            get { lock (requests) return requests.ToArray(); }
        }

        public Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType)
        {
            var request = string.Join("|", name,
                latitude.ToString(System.Globalization.CultureInfo.InvariantCulture),
                longitude.ToString(System.Globalization.CultureInfo.InvariantCulture),
                navigationType);
            lock (requests) requests.Add(request);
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
