using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using static GalsaVo.Tests.AppSession;

namespace GalsaVo.Tests
{
    /// <summary>
    /// What the app does when it starts (J1) beyond the plain start to the Home feed (StartTests): the onboarding tour,
    /// the forced upgrade and the forced log-off that ShopApi's launch settings (POST api/AppConfiguration/LaunchApp)
    /// ask for; and a tapped push notification (J38). Where the launch settings must be in before the launcher's
    /// splash ends, the splash lasts 3 s and the commands start with "wait 4".
    /// </summary>
    public class LaunchTests
    {
        [Fact]
        public void TheOnboardingTourShowsOnTheFirstStartOnly()
        {
            using var session = new AppSession { Splash = "3" };
            string first = session.Run();
            string second = session.Run("wait 4");

            Assert.Contains("== OnBoardingPage", first);
            Assert.Contains("Consulta el detalle de cada producto.", first);
            Assert.StartsWith("== HomePage", After(first, "> tap Omitir").Split('\n')[1]);
            Assert.DoesNotContain("OnBoardingPage", second);
            Assert.Contains("== HomePage", second);
        }

        [Fact]
        public void ARequiredUpdateBlocksTheAppBehindTheUpgradePopup()
        {
            string seed = Path.Combine(Directory.CreateTempSubdirectory("galsavo-seed-").FullName, "seed.json");
            File.WriteAllText(seed, File.ReadAllText(Path.Combine(AppSession.RepoRoot(), "stubs", "ShopApi", "seed.json"))
                .Replace("\"MinBuildVersion\": \"0\"", "\"MinBuildVersion\": \"999999\""));
            using var session = new AppSession(new Dictionary<string, string> { ["SHOPAPI_SEED"] = seed }) { Splash = "3" };
            string screen = session.Run("wait 4", "back", "tap Omitir", "tap Actualizar");

            Assert.Contains("-- popup ForceUpgradePopupPage", screen);
            Assert.Contains("Hay una nueva versión disponible.", screen);
            Assert.Contains("! nothing tappable on screen shows 'Omitir'", After(screen, "> back"));
            Assert.Contains("browser: https://play.google.com/store/apps/details?id=com.example.storeapp", After(screen, "> tap Actualizar"));
        }

        [Fact]
        public void AnAccountDeletedElsewhereIsLoggedOffAtTheNextStart()
        {
            using var session = new AppSession { Splash = "3" };
            string login = session.Run("wait 4", "tap Omitir", "tab Mi cuenta", "type Email cliente@example.com",
                "type *** Cliente123", "check Acepto", "tap Entrar");
            Assert.Contains("Iniciaste sesión correctamente.", login);
            DeleteAnasAccount(session);

            string screen = session.Run("wait 4", "tab Mi cuenta");

            // Home shows "Tu sesión expiró" and logs out; the new main page it opens closes that alert at once.
            string account = After(screen, "> tab Mi cuenta");
            Assert.Contains("== LoginPage", account);
            Assert.DoesNotContain("Ana López García", screen);
        }

        [Fact]
        public void ATappedNotificationOpensTheProductOfItsLink()
        {
            using var session = new AppSession();
            string screen = session.Run("notify https://links.example/product/7501008490011", "wait 2");

            string opened = After(screen, "> notify");
            Assert.Contains("== ProductDetailPage", opened);
            Assert.Contains("Tempra 500 mg 20 tabletas", opened.Substring(opened.IndexOf("== ProductDetailPage", StringComparison.Ordinal)));
        }

        /// <summary>Ana deletes her account from another device (DELETE api/User/DeleteEmployee with her token).</summary>
        static void DeleteAnasAccount(AppSession session)
        {
            using var http = session.Client();
            http.DeleteAsync(session.Url + "api/User/DeleteEmployee?id=1001").GetAwaiter().GetResult().EnsureSuccessStatusCode();
        }
    }
}
