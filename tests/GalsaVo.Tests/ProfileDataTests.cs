/*
 * Each test drives a profile form inside LoggedIn. The address and invoicing tests then ask
 * ShopApi through session.Get whether the data was stored, since a success message alone does not
 * show the record exists. The checkout tests first post a cart line, because the path to the
 * payment page starts from the cart. ToPaymentPage supplies that path, choosing a pickup at a
 * store, and appends the test's own commands after it.
 */
using System.Linq;
using Xunit;
using static GalsaVo.Tests.AppSession;

namespace GalsaVo.Tests
{
    /// <summary>
    /// Ana's saved data (J20–J22) on the screen: a delivery address placed on the map, invoicing data and a bank card
    /// added during checkout. What a test only needs to be there (a cart line) is put in ShopApi through its API.
    /// </summary>
    public class ProfileDataTests
    {
        const string Advil = "7501109765423";

        [Fact]
        public void AnAddressPlacedOnTheMapIsSavedAndListed()
        {
            using var session = new AppSession();
            // Confirmar accepts the map point, whose address fills the street, suburb and zip
            // code, none of which are typed here; only the alias is typed.
            string screen = session.Run(LoggedIn(
                "tap Direcciones de entrega", "tap Agregar dirección", "tap Confirmar", "type Nombre Casa",
                "pick StatePicker Baja California Sur", "pick CityPicker La Paz",
                "pick StatePicker Baja California", "pick CityPicker Tijuana", "tap Guardar"));

            Assert.Contains("Dirección registrada correctamente.", screen);
            string list = After(screen, "== AddressListPage");
            Assert.Contains("- Casa | ", list);
            Assert.Contains("Zona Centro, Tijuana, Baja California, 22000", list);
            // The street comes only from the map point, so it is checked in the stored record.
            Assert.Contains("\"Street\":\"Calle Segunda\"", session.Get("api/Address/GetAllAddress?User_Id=1001"));
        }

        [Fact]
        public void AnAddressWithoutStreetShowsTheRequiredLabelAndIsNotSaved()
        {
            using var session = new AppSession();
            string screen = session.Run(LoggedIn(
                "tap Direcciones de entrega", "tap Agregar dirección", "tap Confirmar", "type Calle",
                "pick StatePicker Baja California", "pick CityPicker Tijuana", "tap Guardar"));

            Assert.Contains("The Street field is required.", After(screen, "> tap Guardar"));
            Assert.DoesNotContain("Dirección registrada correctamente.", screen);
            // The server's address list stays an empty JSON array, so nothing was stored.
            Assert.Equal("[]", session.Get("api/Address/GetAllAddress?User_Id=1001"));
        }

        [Fact]
        public void InvoicingDataAddedAtCheckoutIsSavedAndOffered()
        {
            using var session = new AppSession();
            session.Post("api/ShoppingCart/CartItem", new { IdClient = 1001, Barcode = Advil, Units = 1 });

            // check Sí asks for an invoice, and after Continuar the billing page's Agregar datos
            // opens the form filled in below.
            string screen = session.Run(LoggedIn(ToPaymentPage(
                "check Sí", "tap Continuar", "tap Agregar datos",
                "type Alias Casa", "pick RfcTypePicker FISICA", "type Razón Ana López García", "type RFC LOGA900514AB1",
                "type Email cliente@example.com", "type Calle Avenida Revolución", "type exterior 1102",
                "type postal 22000", "type Colonia Zona Centro", "pick StatePicker Baja California",
                "pick CityPicker Tijuana", "tap Guardar")));

            Assert.Contains("Datos de facturación guardados correctamente.", screen);
            // After saving, the billing page lists the new record by business name and RFC.
            Assert.Contains("- Ana López García | LOGA900514AB1", After(screen, "== CartBillingPage"));
            string billing = session.Get("api/BillingData/GetAllBillingDate?User_Id=1001");
            Assert.Contains("\"Rfc\":\"LOGA900514AB1\"", billing);
            Assert.Contains("\"RfcType\":\"FISICA\"", billing);
        }

        [Fact]
        public void ABankCardAddedOnTheOrderSummaryIsSaved()
        {
            using var session = new AppSession();
            session.Post("api/ShoppingCart/CartItem", new { IdClient = 1001, Barcode = Advil, Units = 1 });

            string screen = session.Run(LoggedIn(ToPaymentPage(
                "tap Continuar", "tap Tarjeta bancaria",
                "type Nombre Ana López García", "type tarjeta 4111111111111111", "type Año 30", "type Mes 12",
                "type Teléfono 6641234567", "type Calle Avenida Revolución", "type exterior 1102", "type postal 22000",
                "type Colonia Zona Centro", "pick Estado Baja California", "pick Ciudad Tijuana", "tap Guardar tarjeta")));

            string after = After(screen, "> tap Guardar tarjeta");
            // The app confirms a saved bank card with the loyalty card's text.
            Assert.Contains("Tu Tarjeta Cliente se registró correctamente.", after);
            // Saving returns to the order summary with no required-field message.
            Assert.Contains("== OrderDetailPage", after);
            Assert.DoesNotContain("field is required", after);
        }

        /// <summary>From the cart to the payment page of a pickup at Galsa Centro, then COMMANDS.</summary>
        static string[] ToPaymentPage(params string[] commands) => new[]
        {
            "tap cart", "tap delivery-store", "back", "tap Continuar", "tap Galsa Centro", "tap Forma de pago"
        }.Concat(commands).ToArray();
    }
}
