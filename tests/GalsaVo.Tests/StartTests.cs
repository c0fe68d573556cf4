using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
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
            string root = RepoRoot();
            int port = FreePort();
            using var server = StartShopApi(root, port);
            try
            {
                string url = "http://127.0.0.1:" + port + "/";
                WaitUntilServing(url);
                Environment.SetEnvironmentVariable("GALSAVO_API_URL", url);
                Environment.SetEnvironmentVariable("GALSAVO_SEARCH_URL", url + "search/");
                Environment.SetEnvironmentVariable("GALSAVO_MAPS_URL", url);
                Environment.SetEnvironmentVariable("GALSAVO_STORAGE_DIR", Directory.CreateTempSubdirectory("galsavo-start-").FullName);
                var crashes = new List<Exception>();
                Looper.MainLooper.UncaughtException += ex => { lock (crashes) crashes.Add(ex); };
                var products = SeedProductNames(root);

                var instrumentation = new Android.App.Instrumentation();
                instrumentation.StartActivitySync(new Intent(null, typeof(MainActivity)));

                string screen = null;
                var clock = Stopwatch.StartNew();
                while (clock.Elapsed < TimeSpan.FromSeconds(60))
                {
                    instrumentation.RunOnMainSync(() =>
                    {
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
                Assert.Contains("MainMasterDetailPage", screen.Split('\n')[0]);
                Assert.True(OnHomeWithProduct(screen, products), "no product of the seed data on the Home page:" + Environment.NewLine + screen);
            }
            finally
            {
                server.Kill(entireProcessTree: true);
                server.WaitForExit();
            }
        }

        /// <summary>The Home page shows a list item naming a product of the seed data.</summary>
        static bool OnHomeWithProduct(string screen, IReadOnlyList<string> products)
        {
            return screen != null && screen.StartsWith("== HomePage", StringComparison.Ordinal)
                && screen.Split('\n').Any(line => line.StartsWith("- ", StringComparison.Ordinal) && products.Any(line.Contains));
        }

        static IReadOnlyList<string> SeedProductNames(string root)
        {
            using var seed = JsonDocument.Parse(File.ReadAllText(Path.Combine(root, "stubs", "ShopApi", "seed.json")));
            return seed.RootElement.GetProperty("Products").EnumerateArray()
                .Select(p => p.GetProperty("Description").GetString())
                .Where(name => !string.IsNullOrEmpty(name))
                .ToList();
        }

        static Process StartShopApi(string root, int port)
        {
            string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            string dll = Path.Combine(root, "stubs", "ShopApi", "bin", configuration, "net10.0", "ShopApi.dll");
            var start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = Path.GetDirectoryName(dll),
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(dll);
            start.ArgumentList.Add("--urls");
            start.ArgumentList.Add("http://127.0.0.1:" + port);
            var process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        static void WaitUntilServing(string url)
        {
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
            var clock = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    http.GetAsync(url + "api/ServerDateTime/GetTijuanaDateTime").GetAwaiter().GetResult();
                    return;
                }
                catch (Exception) when (clock.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Thread.Sleep(200);
                }
            }
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static string RepoRoot()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (folder != null && !File.Exists(Path.Combine(folder.FullName, "GalsaVo.sln")))
                folder = folder.Parent;
            return folder?.FullName ?? throw new InvalidOperationException("GalsaVo.sln not found above " + AppContext.BaseDirectory);
        }
    }
}
