/*
 * Forwards the shared code's analytics events and user id to Firebase Analytics, registered for
 * Xamarin.Forms' DependencyService. Both shorter LogEvent overloads end in the dictionary one,
 * which copies each parameter into a Bundle as a string. The Firebase instance is looked up from
 * the current activity on every call and is not kept.
 */
using System.Collections.Generic;
using Android.OS;
using Firebase.Analytics;
using GalsaVo.Shared;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(GalsaVo.Droid.FirebaseAnalyticsService))]

namespace GalsaVo.Droid
{
    /// <summary>Logs the shared code's analytics events to Firebase Analytics, each parameter as a string.</summary>
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        FirebaseAnalytics Analytics => FirebaseAnalytics.GetInstance(CrossCurrentActivity.Current.Activity);

        public void LogEvent(string eventId) => LogEvent(eventId, (IDictionary<string, string>)null);

        public void LogEvent(string eventId, string paramName, string value) =>
            LogEvent(eventId, new Dictionary<string, string> { [paramName] = value });

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            var bundle = new Bundle();
            // Null parameters still log the event, with an empty bundle.
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                    bundle.PutString(parameter.Key, parameter.Value);
            }
            Analytics.LogEvent(eventId, bundle);
        }

        public void SetUserId(string userId) => Analytics.SetUserId(userId);
    }
}
