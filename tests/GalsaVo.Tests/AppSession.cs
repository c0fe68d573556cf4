using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace GalsaVo.Tests
{
    /// <summary>
    /// A fresh ShopApi on a free 127.0.0.1 port, and the start command (stubs/AndroidHost) pointed at it: Run feeds the
    /// app screen commands, one a line, and returns what the screen showed. The app's storage folder lasts as long as
    /// the session, so a second Run starts the app again with what the first one stored.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        readonly Process server;

        public string Url { get; }
        public string StorageDir { get; } = Directory.CreateTempSubdirectory("galsavo-").FullName;

        /// <param name="serverEnvironment">Extra environment for ShopApi (e.g. SHOPAPI_ORDER_STEP_SECONDS).</param>
        public AppSession(IReadOnlyDictionary<string, string> serverEnvironment = null)
        {
            int port = FreePort();
            Url = "http://127.0.0.1:" + port + "/";
            server = Start(Built("ShopApi"), serverEnvironment, "--urls", "http://127.0.0.1:" + port);
            WaitUntilServing(Url);
        }

        public string Run(params string[] commands)
        {
            using var app = Start(Built("AndroidHost"), null, "--splash", "0.2");
            // The launcher shows the onboarding tour when ShopApi's launch settings arrive before its splash ends:
            // skip it whenever it shows, so every run goes on from the Home page.
            app.StandardInput.WriteLine("tap Omitir");
            app.StandardInput.WriteLine(string.Join(Environment.NewLine, commands));
            app.StandardInput.WriteLine("quit");
            app.StandardInput.Close();
            var output = app.StandardOutput.ReadToEndAsync();
            if (!app.WaitForExit(180_000))
                app.Kill(entireProcessTree: true);
            return output.GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            server.Kill(entireProcessTree: true);
            server.WaitForExit();
        }

        Process Start(string dll, IReadOnlyDictionary<string, string> environment, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = StorageDir,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(dll);
            foreach (var arg in args)
                start.ArgumentList.Add(arg);
            start.Environment["GALSAVO_API_URL"] = Url;
            start.Environment["GALSAVO_SEARCH_URL"] = Url + "search/";
            start.Environment["GALSAVO_MAPS_URL"] = Url;
            start.Environment["GALSAVO_STORAGE_DIR"] = StorageDir;
            start.Environment["SHOPAPI_SERVICE_HOURS"] = "00:00-23:59";
            foreach (var pair in environment ?? new Dictionary<string, string>())
                start.Environment[pair.Key] = pair.Value;
            var process = Process.Start(start);
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            return process;
        }

        /// <summary>The built program of a project under stubs/, in the configuration the tests run in.</summary>
        public static string Built(string project)
        {
            string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            return Path.Combine(RepoRoot(), "stubs", project, "bin", configuration, "net10.0", project + ".dll");
        }

        public static void WaitUntilServing(string url)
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

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string RepoRoot()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (folder != null && !File.Exists(Path.Combine(folder.FullName, "GalsaVo.sln")))
                folder = folder.Parent;
            return folder?.FullName ?? throw new InvalidOperationException("GalsaVo.sln not found above " + AppContext.BaseDirectory);
        }
    }
}
