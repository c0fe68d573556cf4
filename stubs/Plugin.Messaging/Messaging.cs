// Stand-in for Plugin.Messaging (not served here): the phone dialer can call, reports each number (Dialed), dials
// nothing.
using System;

namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static IMessaging Current { get; } = new MessagingImplementation();
    }

    public interface IMessaging
    {
        IPhoneCallTask PhoneDialer { get; }
    }

    public interface IPhoneCallTask
    {
        bool CanMakePhoneCall { get; }
        void MakePhoneCall(string number);
    }

    public class MessagingImplementation : IMessaging
    {
        public IPhoneCallTask PhoneDialer { get; } = new PhoneCallTask();
    }

    public class PhoneCallTask : IPhoneCallTask
    {
        /// <summary>Raised with each number passed to MakePhoneCall.</summary>
        public event Action<string> Dialed;

        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number)
        {
            Dialed?.Invoke(number);
        }
    }
}
