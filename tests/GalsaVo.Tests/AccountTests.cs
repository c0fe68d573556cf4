using Xunit;

namespace GalsaVo.Tests
{
    public class AccountTests
    {
        [Fact]
        public void LoggingInFromTheAccountTabShowsTheCustomersName()
        {
            using var session = new AppSession();
            string screen = session.Run(
                "tab Mi cuenta",
                "type Email cliente@example.com",
                "type *** Cliente123",
                "check Acepto",
                "tap Entrar");

            Assert.Contains("Iniciaste sesión correctamente.", screen);
            Assert.Contains("== Account", screen);
            Assert.Contains("Ana López García", screen);
        }
    }
}
