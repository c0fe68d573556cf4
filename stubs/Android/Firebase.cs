// Stand-in for Firebase Analytics on Android (Xamarin.Firebase.Analytics): logged events and the user id are kept
// in memory; nothing is sent.
namespace Firebase.Analytics
{
    using System.Collections.Generic;
    using System.Linq;
    using Android.Content;
    using Android.OS;

    public sealed class FirebaseAnalytics
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();
        readonly List<KeyValuePair<string, IDictionary<string, string>>> events = new List<KeyValuePair<string, IDictionary<string, string>>>();

        public static FirebaseAnalytics GetInstance(Context context) => instance;

        /// <summary>Copies of the logged events: name and parameters (empty when none were given).</summary>
        public IReadOnlyList<KeyValuePair<string, IDictionary<string, string>>> LoggedEvents
        {
            get { lock (events) return events.ToArray(); }
        }

        public string UserId { get; private set; }

        public void LogEvent(string name, Bundle parameters)
        {
            var copy = parameters == null
                ? new Dictionary<string, string>()
                : parameters.KeySet().ToDictionary(k => k, k => parameters.GetString(k));
            lock (events)
                events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, copy));
        }

        public void SetUserId(string id)
        {
            UserId = id;
        }
    }
}
