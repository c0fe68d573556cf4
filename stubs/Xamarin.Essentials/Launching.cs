// Stand-in for Xamarin.Essentials Browser and Launcher: nothing is opened; each URL is recorded in a public list and
// announced by an event, so a host or a test can show or check it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        /// <summary>Every URL passed to OpenAsync, in order.</summary>
        public static List<string> OpenedUrls { get; } = new List<string>();

        /// <summary>Raised with each URL passed to OpenAsync.</summary>
        public static event Action<string> Opened;

        public static Task OpenAsync(Uri uri) => Open(uri?.ToString());

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => Open(uri);

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode) => Open(uri?.ToString());

        static Task Open(string uri)
        {
            OpenedUrls.Add(uri);
            Opened?.Invoke(uri);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        /// <summary>Every URL passed to TryOpenAsync, in order.</summary>
        public static List<string> OpenedUrls { get; } = new List<string>();

        /// <summary>Raised with each URL passed to TryOpenAsync.</summary>
        public static event Action<string> Opened;

        public static Task<bool> TryOpenAsync(string uri)
        {
            OpenedUrls.Add(uri);
            Opened?.Invoke(uri);
            return Task.FromResult(true);
        }
    }
}
