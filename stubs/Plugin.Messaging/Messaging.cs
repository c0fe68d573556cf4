// Stand-in for Plugin.Messaging (not served here): the phone dialer can call, records each number, dials nothing.
using System.Collections.Generic;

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
        readonly List<string> numbers = new List<string>();

        /// <summary>The numbers passed to MakePhoneCall, in order.</summary>
        public IReadOnlyList<string> DialedNumbers
        {
            get { lock (numbers) return numbers.ToArray(); }
        }

        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number)
        {
            lock (numbers) numbers.Add(number);
        }
    }
}
