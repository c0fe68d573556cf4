using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using Xunit;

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
        readonly List<string> serverLines = new List<string>();

        public string Url { get; }
        public string StorageDir { get; } = Directory.CreateTempSubdirectory("galsavo-").FullName;

        /// <summary>Seconds the launcher's splash animation lasts in Run (longer: ShopApi's launch settings always arrive first).</summary>
        public string Splash { get; set; } = "0.2";

        /// <param name="serverEnvironment">Extra environment for ShopApi (e.g. SHOPAPI_ORDER_STEP_SECONDS).</param>
        public AppSession(IReadOnlyDictionary<string, string> serverEnvironment = null)
        {
            int port = FreePort();
            Url = "http://127.0.0.1:" + port + "/";
            server = Start(Built("ShopApi"), serverEnvironment, "--urls", "http://127.0.0.1:" + port);
            server.OutputDataReceived += (s, e) =>
            {
                if (e.Data != null)
                    lock (serverLines)
                        serverLines.Add(e.Data);
            };
            server.BeginOutputReadLine();
            WaitUntilServing(Url);
        }

        /// <summary>The lines ShopApi wrote to its standard output so far (e.g. "[otp] to=EMAIL code=NNNN").</summary>
        public IReadOnlyList<string> ServerLines
        {
            get
            {
                lock (serverLines)
                    return serverLines.ToList();
            }
        }

        /// <summary>The code ShopApi last wrote for EMAIL as "[KIND] to=EMAIL code=N" (otp, password-reset), waiting up to 30 s for one.</summary>
        public string CodeSentTo(string kind, string email)
        {
            string prefix = "[" + kind + "] to=" + email + " code=";
            var clock = Stopwatch.StartNew();
            while (true)
            {
                var line = ServerLines.LastOrDefault(l => l.StartsWith(prefix, StringComparison.Ordinal));
                if (line != null)
                    return line.Substring(prefix.Length).Trim();
                if (clock.Elapsed > TimeSpan.FromSeconds(30))
                    throw new TimeoutException("ShopApi wrote no " + kind + " code for " + email);
                Thread.Sleep(100);
            }
        }

        /// <summary>A command worked out only when Run reaches it, after the ones before it are sent (see Run).</summary>
        public static Func<string> Later(Func<string> command) => command;

        public string Run(params string[] commands) => Run((object[])commands);

        /// <summary>
        /// Run where a command may also be a Func&lt;string&gt; (Later): it is called once the commands before it are
        /// sent, so it can wait for what they make ShopApi write, e.g. a code (CodeSentTo).
        /// </summary>
        public string Run(params object[] commands)
        {
            using var app = Start(Built("AndroidHost"), null, "--splash", Splash);
            var output = app.StandardOutput.ReadToEndAsync();
            try
            {
                // The launcher shows the onboarding tour, which ShopApi's launch settings turn on: skip it, so every
                // run goes on from the Home page.
                app.StandardInput.WriteLine("tap Omitir");
                foreach (var command in commands)
                    app.StandardInput.WriteLine(command is Func<string> later ? later() : (string)command);
                app.StandardInput.WriteLine("quit");
                app.StandardInput.Close();
            }
            catch (Exception)
            {
                app.Kill(entireProcessTree: true);
                throw;
            }
            if (!app.WaitForExit(180_000))
                app.Kill(entireProcessTree: true);
            return output.GetAwaiter().GetResult();
        }

        /// <summary>The demo customer (Ana, id 1001) of ShopApi's seed data.</summary>
        public const string CustomerEmail = "cliente@example.com";
        public const string CustomerPassword = "Cliente123";

        /// <summary>
        /// The commands that log EMAIL in from the account tab and close the greeting, then COMMANDS (the leading
        /// "tap Omitir" skips the onboarding tour if it is still showing).
        /// </summary>
        public static string[] LoggedInAs(string email, string password, params string[] commands) => new[]
        {
            "tap Omitir", "tab Mi cuenta", "type Email " + email, "type *** " + password, "check Acepto", "tap Entrar", "back"
        }.Concat(commands).ToArray();

        /// <summary>LoggedInAs for the demo customer.</summary>
        public static string[] LoggedIn(params string[] commands) => LoggedInAs(CustomerEmail, CustomerPassword, commands);

        /// <summary>What the screen log SCREEN showed from the last FROM on (Run itself starts with "tap Omitir").</summary>
        public static string After(string screen, string from)
        {
            int start = screen.LastIndexOf(from, StringComparison.Ordinal);
            Assert.True(start >= 0, "'" + from + "' not found:" + Environment.NewLine + screen);
            return screen.Substring(start);
        }

        /// <summary>What the screen log SCREEN showed from the first FROM up to the TO after it.</summary>
        public static string Between(string screen, string from, string to)
        {
            int start = screen.IndexOf(from, StringComparison.Ordinal);
            int end = screen.IndexOf(to, start + 1, StringComparison.Ordinal);
            Assert.True(start >= 0 && end > start, "'" + from + "' then '" + to + "' not found:" + Environment.NewLine + screen);
            return screen.Substring(start, end - start);
        }

        /// <summary>The last screen printed (with its popups), the commands' echoes left out.</summary>
        public static string LastScreen(string screen)
        {
            int start = screen.LastIndexOf("== ", StringComparison.Ordinal);
            Assert.True(start >= 0, "no screen printed:" + Environment.NewLine + screen);
            return screen.Substring(start);
        }

        /// <summary>ShopApi's answer to GetToken: a JWT, or the error's JSON.</summary>
        public string Token(string email, string password)
        {
            using var http = new HttpClient();
            var answer = http.GetAsync(Url + "api/Account/GetToken?email=" + Uri.EscapeDataString(email)
                + "&password=" + Uri.EscapeDataString(password)).GetAwaiter().GetResult();
            return answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }

        /// <summary>The claim NAME of the JWT TOKEN.</summary>
        public static string Claim(string token, string name)
        {
            string payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            using var claims = JsonDocument.Parse(Convert.FromBase64String(payload));
            return claims.RootElement.GetProperty(name).GetString();
        }

        /// <summary>An HTTP client that carries the demo customer's token.</summary>
        public HttpClient Client()
        {
            var http = new HttpClient();
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Token(CustomerEmail, CustomerPassword).Trim('"'));
            return http;
        }

        /// <summary>ShopApi's answer to a GET of PATH as the demo customer, whatever its status.</summary>
        public string Get(string path)
        {
            using var http = Client();
            var response = http.GetAsync(Url + path).GetAwaiter().GetResult();
            return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// ShopApi's answer to a POST of BODY (JSON text, or an object to serialise) to PATH as the demo customer;
        /// fails the test unless it succeeded.
        /// </summary>
        public string Post(string path, object body)
        {
            using var http = Client();
            var content = new StringContent(body as string ?? JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
            var response = http.PostAsync(Url + path, content).GetAwaiter().GetResult();
            string text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            Assert.True(response.IsSuccessStatusCode, path + ": " + text);
            return text;
        }

        public void Dispose()
        {
            server.Kill(entireProcessTree: true);
            server.WaitForExit();
            try { Directory.Delete(StorageDir, true); } catch (IOException) { }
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
