// Stand-in for Microsoft.AppCenter.Analytics (not served here): tracked events are kept in memory, nothing is sent.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        static readonly List<KeyValuePair<string, IDictionary<string, string>>> events =
            new List<KeyValuePair<string, IDictionary<string, string>>>();

        /// <summary>Copies of the tracked events: name and properties (null when none were given).</summary>
        public static IReadOnlyList<KeyValuePair<string, IDictionary<string, string>>> TrackedEvents
        {
            get { lock (events) return events.ToArray(); }
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var copy = properties == null ? null : new Dictionary<string, string>(properties);
            lock (events) events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, copy));
        }
    }
}
