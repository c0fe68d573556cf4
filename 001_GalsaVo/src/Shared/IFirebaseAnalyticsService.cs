/*
 * Declares event logging with no parameter, one name-value pair or a dictionary of pairs, plus
 * setting a user id.
 */
using System.Collections.Generic;

namespace GalsaVo.Shared
{
    public interface IFirebaseAnalyticsService
    {
        void LogEvent(string eventId);
        void LogEvent(string eventId, string paramName, string value);
        void LogEvent(string eventId, IDictionary<string, string> parameters);
        void SetUserId(string userId);
    }
}
