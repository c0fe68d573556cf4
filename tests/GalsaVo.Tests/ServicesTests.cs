/*
 * The payment tests first tell the test gateway to approve every charge, then drive the payment on
 * the screen. They check the confirmation text and also the line the server logged in
 * session.ServerLines. That log line carries the biller, reference and amount, so it shows what
 * was charged and not only what the screen displayed. The other tests open pages or links; for a
 * link the transcript records a "browser:" line with the URL the app opened. ApproveAllCharges has
 * to run before session.Run, since approval holds only from then on.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Xunit;
using static GalsaVo.Tests.AppSession;

namespace GalsaVo.Tests
{
    /// <summary>
    /// The services around the shop (J30-J37) on the screen: bill payments and top-ups through the payment gateway
    /// stand-in (approved by the test), event tickets, medication reminders, stores, contact, sales policy and the
    /// self-invoicing portal. Ana (cliente@example.com) logs in where the job needs it. ShopApi's bills: CFE
    /// 123456789012 = 845.50 plus 10.00 commission; top-ups Telcel-50/100/200; event EV0001 at 350.00.
    /// </summary>
    public class ServicesTests
    {
        [Fact]
        public void PayingAnElectricityBillChargesTheDebtTheReferenceLookupFound()
        {
            using var session = new AppSession();
            ApproveAllCharges(session);
            // 1.png is tapped on two screens, once for the category and once for the biller that
            // the search bar left.
            string screen = session.Run(LoggedIn("menu", "tap Servicios", "tap 1.png", "type ServicesSearchBar CFE", "tap 1.png",
                "type ServiceReferenceEntry 123456789012", "tap Consultar referencia", "back", "tap Pagar", "wait 2"));

            // The total is the debt plus the commission: 845.50 + 10.00 = 855.50.
            Assert.Contains("TOTAL $855.50 MXN", After(screen, "> tap Consultar referencia"));
            Assert.Contains("Tu pago se realizó correctamente.", After(screen, "> tap Pagar"));
            Assert.DoesNotContain("! crash", screen);
            // The server logs the debt of 845.50 without the 10.00 commission that the total
            // included.
            Assert.Contains(session.ServerLines, l => l.StartsWith("[service-payment] CFE ref 123456789012 importe 845.50", StringComparison.Ordinal));
        }

        [Fact]
        public void PayingABillWhoseAmountIsTypedChargesTheTypedAmount()
        {
            using var session = new AppSession();
            ApproveAllCharges(session);
            // Gas Natural's amount is typed, not looked up: ShopApi's seed has another balance for this reference.
            string screen = session.Run(LoggedIn("menu", "tap Servicios", "tap 1.png", "type ServicesSearchBar Gas", "tap 4.png",
                "type ServiceReferenceEntry GN00001234", "type AmountEntry 150.25", "tap Consultar referencia", "back",
                "tap Pagar", "wait 2"));

            Assert.Contains("Tu pago se realizó correctamente.", After(screen, "> tap Pagar"));
            // The logged amount is the typed 150.25, not the balance the server holds for this
            // reference.
            Assert.Contains(session.ServerLines, l => l.StartsWith("[service-payment] Gas Natural ref GN00001234 importe 150.25", StringComparison.Ordinal));
        }

        [Fact]
        public void BuyingATopUpChargesTheChosenAmountToTheConfirmedNumber()
        {
            using var session = new AppSession();
            ApproveAllCharges(session);
            string screen = session.Run(LoggedIn("menu", "tap Servicios", "tap 2.png", "tap 11.png",
                "type NumberReferenceEntry 6641234567", "type NumberConfirmReferenceEntry 6641234567",
                "pick PrePaidAmountPicker 100", "tap Pagar", "wait 2"));

            // The total shows the picked amount as is: 100 gives $100.00 MXN.
            Assert.Contains("TOTAL $100.00 MXN", After(screen, "> pick PrePaidAmountPicker"));
            Assert.Contains("Tu pago se realizó correctamente.", After(screen, "> tap Pagar"));
            // The logged reference is the phone number typed twice above.
            Assert.Contains(session.ServerLines, l => l.StartsWith("[service-payment] Telcel ref 6641234567 importe 100.00", StringComparison.Ordinal));
        }

        [Fact]
        public void ATicketOfAnEventGoesIntoTheTicketsCart()
        {
            using var session = new AppSession();
            // Tickets go to their own cart, which is read back from ShoppingCartTicket and not
            // from ShoppingCart.
            string screen = session.Run(LoggedIn("menu", "tap Servicios", "tap 3.png", "tap EV0001.png", "tap Agregar al carrito"));

            string eventPage = After(screen, "> tap EV0001.png");
            Assert.Contains("Concierto Sinfónico de Verano", eventPage);
            Assert.Contains("$350.00 MXN", eventPage);
            Assert.Contains("Producto agregado al carrito.", After(screen, "> tap Agregar al carrito"));
            var tickets = JsonDocument.Parse(session.Get("api/ShoppingCartTicket/GetShoppingCart?ClientId=1001")).RootElement.EnumerateArray()
                .Select(t => t.GetProperty("BarCode").GetString() + " x" + t.GetProperty("Units").GetInt32());
            // Equal demands exactly one line, holding one unit of EV0001.
            Assert.Equal(new[] { "EV0001 x1" }, tickets);
        }

        [Fact]
        public void AReminderForAMedicineIsListedWithItsDoseAndFrequency()
        {
            using var session = new AppSession();
            string screen = session.Run(LoggedIn("tap Mis recordatorios", "tap reminders-add", "type ProductSearch paracetamol",
                "tap Elegir producto", "pick time 08:30", "pick FrequencyPicker 12", "pick DurationPicker 3", "pick DosePicker 2", "tap GUARDAR"));

            string saved = After(screen, "> tap GUARDAR");
            Assert.Contains("Recordatorio agregado.", saved);
            Assert.Contains("== RemindersPage", saved);
            Assert.Contains("- Paracetamol 500 mg 10 tabletas |", saved);
            // The time carries the Spanish a.m. marker, which has a no-break space (U+00A0)
            // between "a." and "m.".
            Assert.Contains("| 08:30 a.\u00A0m. | Dosis: 2 | Cada: 12 |", saved);
        }

        [Fact]
        public void TheTwentyFourHourFilterLeavesOnlyThoseStoresOnTheMap()
        {
            using var session = new AppSession();
            // This job needs no login, and HoursSwitch turns on the 24-hour filter.
            string screen = session.Run("menu", "tap Sucursales", "tap Filtros", "check HoursSwitch", "tap Galsa Zona Río");

            // Before the switch, the Galsa Centro pin is on the map.
            Assert.Contains("[pin Galsa Centro]", Between(screen, "> tap Filtros", "> check HoursSwitch"));
            string filtered = After(screen, "> tap Galsa Zona Río");
            Assert.Contains("map: 3 pins", filtered);
            // After the filter, three pins remain and Galsa Centro's is gone.
            Assert.DoesNotContain("[pin Galsa Centro]", filtered);
            Assert.Contains("Paseo de los Héroes 9350, Zona Urbana Río, 22010 Tijuana, B.C.", filtered);
        }

        [Fact]
        public void TheContactPageOpensWhatsAppAndShowsTheVersion()
        {
            using var session = new AppSession();
            string screen = session.Run("menu", "tap Contacto", "tap whatsapp");

            // The version text is read on the contact page before the WhatsApp link is tapped.
            Assert.Contains("1.0v (1)", Between(screen, "> tap Contacto", "> tap whatsapp"));
            Assert.Contains("browser: https://wa.me/15550100101", After(screen, "> tap whatsapp"));
        }

        [Fact]
        public void TheSalesPolicyOpensInTheBrowser()
        {
            using var session = new AppSession();
            string screen = session.Run("menu", "tap Política de venta");

            Assert.Contains("browser: https://pharmacy.example/es_mx/faqs/", After(screen, "> tap Política de venta"));
        }

        [Fact]
        public void BillingDataOpensTheSelfInvoicingPortal()
        {
            using var session = new AppSession();
            string screen = session.Run(LoggedIn("tap Datos de facturación"));

            Assert.Contains("browser: https://invoicing.example/autofacturacion_web/home", After(screen, "> tap Datos de facturación"));
        }

        /// <summary>The gateway stand-in answers every charge approved from now on.</summary>
        static void ApproveAllCharges(AppSession session)
        {
            // A plain HttpClient sends no login token, and this test endpoint is called without
            // one.
            using var http = new HttpClient();
            // The POST has no body, and EnsureSuccessStatusCode makes a refused call fail the test
            // before any screen step runs.
            http.PostAsync(session.Url + "gateway/test/approve/all", null).GetAwaiter().GetResult().EnsureSuccessStatusCode();
        }
    }
}
