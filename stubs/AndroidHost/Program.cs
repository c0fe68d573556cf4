// The start command: `dotnet run --project stubs/AndroidHost [-- --splash SECONDS]`. Launches MainActivity on the
// Android stand-in as Android does (OnCreate, OnStart, OnResume on the main thread), prints the screen as text
// whenever it changes, and reads one command a line from standard input until it ends (see ARCHITECTURE.md
// "The screen"). --splash sets how long one run of a Lottie animation lasts (the launcher's splash).
// After each command it waits until the screen has been still for half a second (at most 10 seconds).
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using GalsaVo.Droid;
using Plugin.ExternalMaps;
using Plugin.FirebasePushNotification;
using Plugin.Messaging;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms;

namespace AndroidHost
{
    public static class Program
    {
        static readonly Instrumentation instrumentation = new Instrumentation();
        static Activity activity;
        static string shown;

        public static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--splash")
                    Lottie.Forms.AnimationView.PlayTime = TimeSpan.FromSeconds(double.Parse(args[i + 1], CultureInfo.InvariantCulture));
            }
            Looper.MainLooper.UncaughtException += ex => Console.WriteLine("! crash: " + ex);
            Toast.Showing += text => Console.WriteLine("toast: " + text);
            DialogAnswers.Showing += text => Console.WriteLine("alert: " + text);
            Browser.Opened += url => Console.WriteLine("browser: " + url);
            Launcher.Opened += url => Console.WriteLine("launcher: " + url);
            ((PhoneCallTask)CrossMessaging.Current.PhoneDialer).Dialed += number => Console.WriteLine("dialer: " + number);
            ((ExternalMapsImplementation)CrossExternalMaps.Current).Requested += (name, latitude, longitude) =>
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "maps: {0} {1},{2}", name, latitude, longitude));

            activity = instrumentation.StartActivitySync(new Intent(null, typeof(MainActivity)));
            instrumentation.RunOnMainSync(() => Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
            {
                Show();
                return true;
            }));
            // The launcher hands over (to the onboarding tour or the menu) once its splash has ended and ShopApi's
            // launch settings have come: the first command waits for that (at most 10 seconds).
            var launcher = Application.Current.MainPage;
            var start = Stopwatch.StartNew();
            while (Application.Current.MainPage == launcher && start.ElapsedMilliseconds < 10000)
                Thread.Sleep(100);
            Settle();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                    continue;
                Console.WriteLine("> " + line);
                if (line == "quit")
                    break;
                string error = Run(line);
                if (error != null)
                    Console.WriteLine("! " + error);
                Settle();
                if (activity.IsFinishing)
                {
                    Console.WriteLine("(the activity finished)");
                    break;
                }
            }
        }

        static string Run(string line)
        {
            var words = line.Split(' ', 2);
            string command = words[0];
            string rest = words.Length > 1 ? words[1].Trim() : "";
            string error = null;
            switch (command)
            {
                case "tap":
                    instrumentation.RunOnMainSync(() => error = Screen.Tap(rest));
                    return error;
                case "type":
                case "pick":
                    var (name, value) = SplitName(rest);
                    instrumentation.RunOnMainSync(() => error = command == "type" ? Screen.Type(name, value) : Screen.Pick(name, value));
                    return error;
                case "check":
                    instrumentation.RunOnMainSync(() => error = Screen.Check(rest));
                    return error;
                case "back":
                    instrumentation.RunOnMainSync(() => activity.OnBackPressed());
                    return null;
                case "menu":
                    instrumentation.RunOnMainSync(() => error = Screen.Menu());
                    return error;
                case "tab":
                    instrumentation.RunOnMainSync(() => error = Screen.Tab(rest));
                    return error;
                case "map":
                    var point = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (point.Length != 2 || !double.TryParse(point[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                        || !double.TryParse(point[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                        return "map LATITUDE LONGITUDE";
                    instrumentation.RunOnMainSync(() => error = Screen.Pan(latitude, longitude));
                    return error;
                case "answer":
                    DialogAnswers.Enqueue(rest);
                    return null;
                case "scan":
                    bool scanned = false;
                    instrumentation.RunOnMainSync(() => scanned = ZXingScannerPage.ScanActive(rest));
                    return scanned ? null : "no scanner is scanning";
                case "link":
                case "notify":
                    if (!Uri.TryCreate(rest, UriKind.Absolute, out var uri))
                        return "not an absolute URL: " + rest;
                    // The app is brought back to the front: it pauses, gets the link or the tapped notification, resumes.
                    instrumentation.RunOnMainSync(() =>
                    {
                        instrumentation.CallActivityOnPause(activity);
                        if (command == "link")
                            Xamarin.Forms.Application.Current.SendOnAppLinkRequestReceived(uri);
                        else
                            ((FirebasePushNotificationImplementation)CrossFirebasePushNotification.Current)
                                .OpenNotification(new Dictionary<string, object> { ["clickaction"] = rest });
                        instrumentation.CallActivityOnResume(activity);
                    });
                    return null;
                case "wait":
                    if (!double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                        return "wait SECONDS";
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                    return null;
                default:
                    return "unknown command (tap, type, pick, check, back, menu, tab, map, answer, scan, link, notify, wait, quit)";
            }
        }

        /// <summary>NAME TEXT, where a NAME with spaces is written in double quotes.</summary>
        static (string, string) SplitName(string text)
        {
            if (text.StartsWith("\"", StringComparison.Ordinal) && text.IndexOf('"', 1) > 0)
            {
                int end = text.IndexOf('"', 1);
                return (text.Substring(1, end - 1), text.Substring(end + 1).Trim());
            }
            var words = text.Split(' ', 2);
            return (words[0], words.Length > 1 ? words[1].Trim() : "");
        }

        /// <summary>Prints the screen when it differs from the one printed last (on the main thread).</summary>
        static string Show()
        {
            string text;
            try
            {
                text = Screen.Render();
            }
            catch (Exception ex)
            {
                text = "! the screen could not be read: " + ex.Message + Environment.NewLine;
            }
            if (text != shown)
            {
                shown = text;
                Console.Write(text);
            }
            return text;
        }

        static void Settle()
        {
            var clock = Stopwatch.StartNew();
            var still = Stopwatch.StartNew();
            string last = null;
            while (still.ElapsedMilliseconds < 500 && clock.ElapsedMilliseconds < 10000)
            {
                instrumentation.WaitForIdleSync();
                string now = null;
                instrumentation.RunOnMainSync(() => now = Show());
                if (now != last)
                {
                    last = now;
                    still.Restart();
                }
                Thread.Sleep(100);
            }
        }
    }
}
