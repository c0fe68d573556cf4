// Stand-in for Microsoft.AppCenter.Crashes (not served here): tracked errors are kept in memory, nothing is sent;
// there never was a crash in the last session.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        static readonly List<KeyValuePair<Exception, IDictionary<string, string>>> errors =
            new List<KeyValuePair<Exception, IDictionary<string, string>>>();

        /// <summary>Copies of the tracked errors: exception and properties (null when none were given).</summary>
        public static IReadOnlyList<KeyValuePair<Exception, IDictionary<string, string>>> TrackedErrors
        {
            get { lock (errors) return errors.ToArray(); }
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var copy = properties == null ? null : new Dictionary<string, string>(properties);
            lock (errors) errors.Add(new KeyValuePair<Exception, IDictionary<string, string>>(exception, copy));
        }

        public static Task<bool> HasCrashedInLastSessionAsync()
        {
            return Task.FromResult(false);
        }

        public static Task<ErrorReport> GetLastSessionCrashReportAsync()
        {
            return Task.FromResult<ErrorReport>(null);
        }
    }

    public class ErrorReport
    {
        public string StackTrace { get; set; }
    }
}
