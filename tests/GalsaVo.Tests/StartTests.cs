/*
 * Starts MainActivity through Android instrumentation after pointing the API, search, maps and
 * storage settings at a local test session. It then renders the screen on the main thread every
 * 200 ms for up to 60 seconds, tapping "Omitir" whenever the onboarding page shows, until Home
 * lists a product named in the seed data. Exceptions from the main looper are collected and must
 * be empty at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Android.Content;
using Android.OS;
using AndroidHost;
using GalsaVo.Droid;
using Xunit;

namespace GalsaVo.Tests
{
    /// <summary>
    /// The start job: Android starts MainActivity (OnCreate, OnStart, OnResume) against ShopApi on 127.0.0.1 with a
    /// fresh storage folder; the launcher page hands over (through the onboarding tour, skipped) to
    /// MainMasterDetailPage, whose Home tab shows the products ShopApi served.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void TheLauncherHandsOverToTheHomeFeedThatShopApiServes()
        {
            using var session = new AppSession();
            Environment.SetEnvironmentVariable("GALSAVO_API_URL", session.Url);
            Environment.SetEnvironmentVariable("GALSAVO_SEARCH_URL", session.Url + "search/");
            Environment.SetEnvironmentVariable("GALSAVO_MAPS_URL", session.Url);
            Environment.SetEnvironmentVariable("GALSAVO_STORAGE_DIR", session.StorageDir);
            var crashes = new List<Exception>();
            // The handler runs on the main thread while the test thread reads the list, so both
            // sides lock it.
            Looper.MainLooper.UncaughtException += ex => { lock (crashes) crashes.Add(ex); };
            var products = SeedProductNames(AppSession.RepoRoot());

            var instrumentation = new Android.App.Instrumentation();
            instrumentation.StartActivitySync(new Intent(null, typeof(MainActivity)));

            string screen = null;
            var clock = Stopwatch.StartNew();
            // The loop exits early once Home shows a seeded product; on timeout the asserts below
            // report the last rendered screen.
            while (clock.Elapsed < TimeSpan.FromSeconds(60))
            {
                instrumentation.RunOnMainSync(() =>
                {
                    // Rendering and tapping happen inside RunOnMainSync, and the result is read
                    // afterwards on the test thread.
                    screen = Screen.Render();
                    if (screen.StartsWith("== OnBoardingPage", StringComparison.Ordinal))
                        Screen.Tap("Omitir");
                });
                if (OnHomeWithProduct(screen, products))
                    break;
                Thread.Sleep(200);
            }

            lock (crashes)
                Assert.True(crashes.Count == 0, "the main thread threw: " + string.Join(Environment.NewLine, crashes));
            Assert.StartsWith("== HomePage", screen);
            // The first rendered line names the host page, so Home must sit inside
            // MainMasterDetailPage.
            Assert.Contains("MainMasterDetailPage", screen.Split('\n')[0]);
            Assert.True(OnHomeWithProduct(screen, products), "no product of the seed data on the Home page:" + Environment.NewLine + screen);
        }

        /// <summary>The Home page shows a list item naming a product of the seed data.</summary>
        static bool OnHomeWithProduct(string screen, IReadOnlyList<string> products)
        {
            // A line such as "- Blue Shirt XL" matches when some product name is a substring of
            // it.
            return screen != null && screen.StartsWith("== HomePage", StringComparison.Ordinal)
                && screen.Split('\n').Any(line => line.StartsWith("- ", StringComparison.Ordinal) && products.Any(line.Contains));
        }

        static IReadOnlyList<string> SeedProductNames(string root)
        {
            using var seed = JsonDocument.Parse(File.ReadAllText(Path.Combine(root, "stubs", "ShopApi", "seed.json")));
            // Empty names are dropped because Contains("") is true for every line and would match
            // anything.
            return seed.RootElement.GetProperty("Products").EnumerateArray()
                .Select(p => p.GetProperty("Description").GetString())
                .Where(name => !string.IsNullOrEmpty(name))
                .ToList();
        }
    }
}
