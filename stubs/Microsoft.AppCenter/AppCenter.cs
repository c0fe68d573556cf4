// Stand-in for Microsoft.AppCenter (not served here): Start and AppCenterLog record what they are given; nothing is sent.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly Guid installId = Guid.NewGuid();

        /// <summary>The secrets string of the last Start call (null before Start).</summary>
        public static string AppSecret { get; private set; }

        /// <summary>The service types of the last Start call.</summary>
        public static IReadOnlyList<Type> Services { get; private set; } = Array.Empty<Type>();

        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret;
            Services = services ?? Array.Empty<Type>();
        }

        public static Task<Guid?> GetInstallIdAsync()
        {
            return Task.FromResult<Guid?>(installId);
        }
    }

    public static class AppCenterLog
    {
        static readonly List<string> messages = new List<string>();

        /// <summary>Copies of the logged lines, as "tag: message".</summary>
        public static IReadOnlyList<string> Messages
        {
            get { lock (messages) return messages.ToArray(); }
        }

        public static void Info(string tag, string message)
        {
            lock (messages) messages.Add(tag + ": " + message);
        }
    }
}
