/*
 * Each test gets its own AppSession, so every test starts against a fresh ShopApi with its seed
 * data and an empty app storage folder, and the session is disposed at the end of the test, which
 * stops the server and deletes the folder. A test passes screen commands to Run, in the order they
 * are typed, and gets back the whole screen log. It then checks that log, often only the part
 * after a given command (After), and checks ShopApi's own state through HTTP: Token, then Claim to
 * read the JWT, Get, Post, and CodeSentTo for the codes the server prints.
 */
using Xunit;
using static GalsaVo.Tests.AppSession;

namespace GalsaVo.Tests
{
    /// <summary>
    /// The account jobs: log in, create an account, recover a password, verify the account, profile, password,
    /// wish list, delete the account, log out, language. Each run logs in from the Account tab, so the Home page's
    /// card offer (shown on Home to a logged-in customer without a card) stays out of the way.
    /// </summary>
    public class AccountTests
    {

        [Fact]
        public void LoggingInFromTheAccountTabShowsTheCustomersName()
        {
            using var session = new AppSession();
            // The login steps are written out here instead of using LoggedIn, so no "back" follows
            // "tap Entrar".
            string screen = session.Run(
                "tab Mi cuenta",
                "type Email cliente@example.com",
                "type *** Cliente123",
                "check Acepto",
                "tap Entrar");

            Assert.Contains("Iniciaste sesión correctamente.", screen);
            // "== Account" is the header printed for the Account page, so this shows that the app
            // left the login form.
            Assert.Contains("== Account", screen);
            Assert.Contains("Ana López García", screen);
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithTheServersMessage()
        {
            using var session = new AppSession();
            // LoggedInAs still sends "back" and the rest of its steps after the refused login. The
            // missing Account header shows that the app stayed on the login form.
            string screen = session.Run(LoggedInAs(CustomerEmail, "Cliente999"));

            Assert.Contains("Usuario y/o contraseña no válidos", screen);
            Assert.DoesNotContain("== Account", screen);
        }

        [Fact]
        public void MarkingAProductAsFavouriteListsItInTheWishList()
        {
            using var session = new AppSession();
            // The favourite is marked on Home. The app then goes back to the account tab to open
            // the wish list, and the "wait 4" comes before that tab change.
            string screen = session.Run(LoggedIn(
                "tab Inicio",
                "tap heart_outline",
                "wait 4",
                "tab Mi cuenta",
                "tap Lista de deseos"));

            Assert.Contains("Producto agregado a tu lista de deseos.", screen);
            // After starts from the last echo of the tap, so the product must appear on the
            // wish-list screen itself, not anywhere earlier in the log.
            Assert.Contains("- Tempra 500 mg 20 tabletas | $68.50", After(screen, "> tap Lista de deseos"));
            // User 1001 is the seeded demo customer, so this reads the favourites that ShopApi
            // stored, not what the app shows.
            Assert.Contains("7501008490011", session.Get("api/Favorite/GetFavorites?UserId=1001"));
        }

        [Fact]
        public void CreatingAnAccountLetsTheNewCustomerLogIn()
        {
            using var session = new AppSession();
            string screen = session.Run(
                "tab Mi cuenta",
                "tap Regístrate",
                "type Nombre Eva",
                "type paterno Ruiz",
                "type materno Soto",
                "check Femenino",
                "type Teléfono 6649876543",
                "type Correo eva@example.com",
                "type Contraseña Secreta123",
                "type Confirmar Secreta123",
                "tap Crear cuenta");

            Assert.Contains("Tu cuenta fue creada con éxito.", screen);
            // The new password can get a token, and its unique_name claim joins the name and both
            // surnames in the order they were typed.
            Assert.Equal("Eva Ruiz Soto", Claim(session.Token("eva@example.com", "Secreta123"), "unique_name"));
        }

        [Fact]
        public void AnEmailAlreadyRegisteredIsRefusedWithTheServersMessage()
        {
            using var session = new AppSession();
            // The email typed is the seeded customer's, so registration has to fail even though
            // the rest of the form is filled in.
            string screen = session.Run(
                "tab Mi cuenta",
                "tap Regístrate",
                "type Nombre Eva",
                "type paterno Ruiz",
                "check Femenino",
                "type Teléfono 6649876543",
                "type Correo " + CustomerEmail,
                "type Contraseña Secreta123",
                "type Confirmar Secreta123",
                "tap Crear cuenta");

            Assert.Contains("El correo electrónico ya está registrado.", screen);
            Assert.DoesNotContain("Tu cuenta fue creada con éxito.", screen);
        }

        [Fact]
        public void RecoveringAForgottenPasswordWithTheEmailedCodeSetsTheNewOne()
        {
            using var session = new AppSession();
            // The code line is wrapped in Later because a plain argument would be worked out
            // before Run starts. At that point Enviar has not been tapped, so CodeSentTo would
            // wait its full 30 s and throw. Inside Later, CodeSentTo runs only after the earlier
            // commands have been sent, and it keeps reading the server output until the
            // password-reset line shows up.
            string screen = session.Run(
                "tab Mi cuenta",
                "tap Recupérala",
                "type Correo " + CustomerEmail,
                "tap Enviar",
                "wait 5",
                "type Contraseña Nueva1234",
                "type Confirmar Nueva1234",
                AppSession.Later(() => "type Código " + session.CodeSentTo("password-reset", CustomerEmail)),
                "tap Actualizar");

            Assert.Contains("Te enviamos un código", screen);
            Assert.Contains("Tu contraseña se cambió correctamente.", screen);
            // A JWT starts with "eyJ", which is "{\"" in base64. So the new password got a token
            // rather than the error JSON.
            Assert.StartsWith("eyJ", session.Token(CustomerEmail, "Nueva1234"));
        }

        [Fact]
        public void TypingTheOneTimeCodeVerifiesTheNewAccount()
        {
            using var session = new AppSession();
            // The account is created over HTTP, not through the app, and Post fails the test if
            // ShopApi refuses it. ShopApi has already printed the OTP by the time Post returns, so
            // CodeSentTo can be called before Run.
            session.Post("api/Account/Register", "{\"Name\":\"Eva\",\"PaternalSurname\":\"Ruiz\",\"Sex\":\"F\",\"Phone\":\"6649876543\","
                + "\"Email\":\"eva@example.com\",\"Password\":\"Secreta123\",\"ConfirmPassword\":\"Secreta123\"}");
            string code = session.CodeSentTo("otp", "eva@example.com");

            // The four step fields take one character each, so the code must have at least four
            // characters or the indexing below throws.
            string screen = session.Run(
                "tab Mi cuenta",
                "type Email eva@example.com",
                "type *** Secreta123",
                "check Acepto",
                "tap Entrar",
                "wait 5",
                "tab Inicio",
                "type step1 " + code[0],
                "type step2 " + code[1],
                "type step3 " + code[2],
                "type step4 " + code[3],
                "tap Continue");

            Assert.Contains("-- popup OTPValidationPopupPage", screen);
            // The claim comes from a new token, so it shows that ShopApi itself recorded the
            // verification.
            Assert.Equal("true", Claim(session.Token("eva@example.com", "Secreta123"), "IsOtpVerified"));
        }

        [Fact]
        public void EditingTheProfileSavesTheNewPhone()
        {
            using var session = new AppSession();
            string screen = session.Run(LoggedIn(
                "tap Editar cuenta",
                "tap Editar datos",
                "type Teléfono 6647654321",
                "tap Actualizar"));

            Assert.Contains("Tus datos fueron actualizados.", screen);
            Assert.Contains("6647654321", After(screen, "> tap Actualizar"));
            // The phone is checked twice: on the screen shown after the update, and in the profile
            // that ShopApi returns for the demo customer.
            Assert.Contains("6647654321", session.Get("api/UserProfile/GetUserProfile?usrId=1001"));
        }

        [Fact]
        public void ChangingThePasswordLogsOutAndOnlyTheNewOneWorks()
        {
            using var session = new AppSession();
            // After the wait, opening the account tab shows whether the password change also ended
            // the session in the app.
            string screen = session.Run(LoggedIn(
                "tap Editar cuenta",
                "tap CONTRASEÑA",
                "type Contraseña Nueva1234",
                "type Confirmar Nueva1234",
                "tap Actualizar",
                "wait 3",
                "tab Mi cuenta"));

            Assert.Contains("Tu contraseña se cambió correctamente.", screen);
            Assert.Contains("== LoginPage", After(screen, "> tab Mi cuenta"));
            Assert.StartsWith("eyJ", session.Token(CustomerEmail, "Nueva1234"));
            // The old password now gets the server's error message instead of a token.
            Assert.Contains("Usuario y/o contraseña no válidos", session.Token(CustomerEmail, CustomerPassword));
        }

        [Fact]
        public void DeletingTheAccountAfterConfirmingShutsItOff()
        {
            using var session = new AppSession();
            // The "yes" is sent before the tap that asks the question. The asserts then check both
            // the question and the message that follows the deletion.
            string screen = session.Run(LoggedIn(
                "answer yes",
                "tap Eliminar cuenta"));

            Assert.Contains("¿Seguro que quieres eliminar tu cuenta?", screen);
            Assert.Contains("Tu cuenta fue eliminada.", screen);
            // After deletion, GetToken refuses the seeded credentials with the deleted-or-blocked
            // message, not with the wrong-password one.
            Assert.Contains("La cuenta fue eliminada o está bloqueada.", session.Token(CustomerEmail, CustomerPassword));
        }

        [Fact]
        public void LoggingOutFromTheMenuAsksForTheLoginAgain()
        {
            using var session = new AppSession();
            string screen = session.Run(LoggedIn(
                "menu",
                "tap Cerrar sesión",
                "tab Mi cuenta"));

            // The name was already on screen before the logout, so only the output after "tap
            // Cerrar sesión" is searched.
            string after = After(screen, "> tap Cerrar sesión");
            Assert.Contains("== LoginPage", after);
            Assert.DoesNotContain("Ana López García", after);
        }

        [Fact]
        public void SwitchingToEnglishRelabelsTheMenuAndTellsTheServer()
        {
            using var session = new AppSession();
            string screen = session.Run(LoggedIn(
                "menu",
                "tap Cambiar idioma"));

            string after = After(screen, "> tap Cambiar idioma");
            Assert.Contains("- Change language", after);
            Assert.Contains("All prices are in Mexican pesos (MXN).", after);
            // A new token carries Language "en", so the switch was saved on the server, not only
            // in the app.
            Assert.Equal("en", Claim(session.Token(CustomerEmail, CustomerPassword), "Language"));
        }
    }
}
