// Stand-in for Plugin.FirebasePushNotification (not served here): registrations and topics are recorded, nothing
// is sent or received, and Token stays null unless set (setting a new one raises OnTokenRefresh).
// A push that the user taps is raised by the host (the screen's `notify URL` command, or a test):
//     ((FirebasePushNotificationImplementation)CrossFirebasePushNotification.Current)
//         .OpenNotification(new Dictionary<string, object> { ["clickaction"] = url });
// OpenNotification raises OnNotificationOpened synchronously on the caller's thread with that Data.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotificationImplementation();
    }

    public interface IFirebasePushNotification
    {
        string Token { get; }
        event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
        void RegisterForPushNotifications();
        void Subscribe(string topic);
    }

    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data)
        {
            Data = data ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationImplementation : IFirebasePushNotification
    {
        readonly List<string> topics = new List<string>();

        string token;

        /// <summary>Null unless the host or a test sets one; a new value raises OnTokenRefresh.</summary>
        public string Token
        {
            get { return token; }
            set
            {
                if (token == value)
                    return;
                token = value;
                OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(value));
            }
        }

        public bool IsRegistered { get; private set; }

        public IReadOnlyList<string> Topics
        {
            get { lock (topics) return topics.ToArray(); }
        }

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        public void RegisterForPushNotifications()
        {
            IsRegistered = true;
        }

        public void Subscribe(string topic)
        {
            lock (topics) topics.Add(topic);
        }

        /// <summary>Raises OnNotificationOpened as if the user tapped a push carrying this data.</summary>
        public void OpenNotification(IDictionary<string, object> data)
        {
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
        }
    }
}
