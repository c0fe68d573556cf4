/*
 * LoggedIn and LoggedInAs turn the given screen commands into the list that session.Run takes,
 * either for the demo customer or for the named account. Each test walks the card screens in one
 * Run call. The assertions read bracketed values such as the card number and balance from the
 * stretch between two echoed commands. The virtual-card test also asks the server for the
 * account's token and reads its GalnoVia claim. It then compares the card the server linked with
 * the one the screen shows.
 */
using Xunit;
using static GalsaVo.Tests.AppSession;

namespace GalsaVo.Tests
{
    /// <summary>
    /// The store loyalty card and the programmes around it (J26, J27, J28, J29) on the screen. Ana (cliente@example.com) has
    /// card 7000123456789012 (phone 6641234567, born 1990-05-14, balance 350.75) not yet linked; Luis
    /// (empleado@example.com) has a linked card and the medicine-programme card CDSO0005001 with three purchases.
    /// </summary>
    public class LoyaltyTests
    {
        [Fact]
        public void LinkingTheLoyaltyCardShowsItsNumberBalanceAndMovements()
        {
            using var session = new AppSession();
            // The phone and the birth date picked in yyyy-MM-dd form must both match the card's
            // record for the link to succeed.
            string screen = session.Run(LoggedIn(
                "menu", "tap Tarjeta Cliente", "type NumberEntry 7000123456789012", "type PhoneEntry 6641234567",
                "pick BirthPicker 1990-05-14", "tap Regístrate", "back", "tap Últimos movimientos"));

            Assert.Contains("Tu Tarjeta Cliente se registró correctamente.", screen);
            // Between the registration and back lies the card screen, which shows the number and
            // the balance in brackets.
            string card = Between(screen, "> tap Regístrate", "> back");
            Assert.Contains("[7000123456789012]", card);
            Assert.Contains("[350.75]", card);
            // After the movements page header, the first movement line shows its time and its
            // amount.
            Assert.Contains("- 2026-01-10 12:31 | 12.4", After(screen, "== TorvoVelPage"));
        }

        [Fact]
        public void ACardWhoseBirthDateDoesNotMatchIsRefused()
        {
            using var session = new AppSession();
            // Only the birth year is off by one while the phone matches, so the refusal can only
            // come from the date check.
            string screen = session.Run(LoggedIn(
                "menu", "tap Tarjeta Cliente", "type NumberEntry 7000123456789012", "type PhoneEntry 6641234567",
                "pick BirthPicker 1991-05-14", "tap Regístrate"));

            string after = After(screen, "> tap Regístrate");
            Assert.Contains("El teléfono o la fecha de nacimiento no coinciden con la tarjeta.", after);
            Assert.DoesNotContain("Tu Tarjeta Cliente se registró correctamente.", after);
            // The balance would appear only on the linked card screen, so its absence shows that
            // no card was linked.
            Assert.DoesNotContain("[350.75]", after);
        }

        [Fact]
        public void RequestingAVirtualCardChecksTheFormThenLinksTheNewCardToTheAccount()
        {
            using var session = new AppSession();
            // The first Enviar goes with an empty name to raise the required-name message, and the
            // second goes with the form filled in.
            string screen = session.Run(LoggedIn(
                "menu", "tap Tarjeta Cliente", "back", "tap Solicitar tarjeta virtual", "type NameEntry ", "tap Enviar",
                "type NameEntry Ana", "tap Femenino", "tap Mexicana", "tap Celular", "type ZipCodeEntry 22105", "tap Enviar",
                "tap requestcardsuccess_es.png"));

            // The form is prefilled from the account, as the paternal last name shows before
            // anything is typed.
            Assert.Contains("entry LastNameFatherEntry (Apellido paterno): López", Between(screen, "> tap Solicitar", "> type"));
            Assert.Contains("Escribe tu nombre", Between(screen, "> tap Enviar", "> type NameEntry Ana"));
            Assert.Contains("== RequestGalnoViaSucessPage", Between(screen, "> type ZipCodeEntry", "> tap requestcard"));
            // The new card number is read from the server's token claim and not from the screen,
            // so the screen check below is held against what the server stored.
            string card = Claim(session.Token(CustomerEmail, CustomerPassword), "GalnoVia");
            Assert.StartsWith("7000", card);
            Assert.Contains("[" + card + "]", After(screen, "> tap requestcard"));
        }

        [Fact]
        public void TheProgrammesFlipToTheirTermsAndMyStatementListsMyPurchases()
        {
            using var session = new AppSession();
            // The employee account holds the programme card with purchases, so these screens have
            // a statement to list.
            string screen = session.Run(LoggedInAs("empleado@example.com", "Empleado123",
                "tab Inicio", "tap Planes de lealtad", "tap 1.png", "tap Compras acumuladas"));

            // Tapping 1.png flips the programme tile, which shows its name and its terms side by
            // side.
            string programmes = Between(screen, "> tap 1.png", "> tap Compras acumuladas");
            Assert.Contains("[Corazón Sano] | [Por cada 3 cajas de Cozaar 50 mg, la cuarta es gratis.]", programmes);
            string statement = After(screen, "== LoyaltiesUserPage");
            Assert.Contains("- Cozaar 50 mg 30 tabletas | 2 piezas", statement);
        }

        [Fact]
        public void AlliancesOfTheCardPageFlipToTheirBenefit()
        {
            using var session = new AppSession();
            // The alliance tiles are reached from the card page, and tapping one flips it to show
            // its benefit.
            string screen = session.Run(LoggedInAs("empleado@example.com", "Empleado123",
                "menu", "tap Tarjeta Cliente", "tap card-right", "tap 2.png"));

            string alliances = After(screen, "== AlliancesPage");
            Assert.Contains("Nuestras alianzas", alliances);
            Assert.Contains("[Gimnasio Fit] | [Inscripción gratis presentando tu Tarjeta Cliente.]", alliances);
        }
    }
}
