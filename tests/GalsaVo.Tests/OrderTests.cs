/*
 * State that a test only needs is posted straight to ShopApi, and the job under test is driven on
 * the screen inside LoggedIn. Several tests then check both the transcript and what session.Get
 * returns, so a screen message is backed by the stored cart or order. Orders parses the order list
 * afresh on each call. WaitUntil polls a condition every 250 ms for up to 30 s. The rating test
 * needs that polling because, with SHOPAPI_ORDER_STEP_SECONDS set, the order reaches Entregado on
 * the server without any further call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Xunit;
using static GalsaVo.Tests.AppSession;

namespace GalsaVo.Tests
{
    /// <summary>
    /// Cart, checkout and orders (J7–J11), as Ana (cliente@example.com, id 1001) does them on the screen. What a test
    /// only needs to be there (her delivery address, a cart line, an earlier order) is put in ShopApi through its API.
    /// </summary>
    public class OrderTests
    {
        /// <summary>
        /// Barcodes of seeded products that the tests put in carts and orders.
        /// </summary>
        const string Advil = "7501109765423";
        const string Cozaar = "7501088505100";
        const string Crema = "7501035910021";
        const string FajaLumbar = "7501072800020";

        [Fact]
        public void AddingProductsFromTheOffersAndFromADetailWithUnitsPutsThemInTheCart()
        {
            using var session = new AppSession();
            // The first Agregar on Offers adds one unit from the list, and on the detail page f067
            // raises the units to 2 before adding.
            string screen = session.Run(LoggedIn("tab Ofertas", "tap Agregar", "back",
                "tap Crema corporal", "tap icon f067", "tap AGREGAR AL CARRITO"));

            Assert.Contains("Producto agregado al carrito.", screen);
            Assert.Contains("[cart] | 1", screen);
            Assert.Contains("Productos agregados al carrito.", After(screen, "> tap AGREGAR AL CARRITO"));
            // Each server cart line becomes "barcode xunits", so barcodes and units are compared
            // together.
            var cart = JsonDocument.Parse(session.Get("api/ShoppingCart/GetShoppingCart?ClientId=1001")).RootElement.EnumerateArray()
                .Select(l => l.GetProperty("BarCode").GetString() + " x" + l.GetProperty("Units").GetInt32());
            // Sorting removes any dependence on the server's line order, and the Crema line sorts
            // first because 7501035… is less than 7501109….
            Assert.Equal(new[] { Crema + " x2", Advil + " x1" }, cart.OrderBy(l => l));
        }

        [Fact]
        public void CartUnitsChangeTheTotalsAndTakingTheLastUnitAwayRemovesTheProduct()
        {
            using var session = new AppSession();
            // One unit is seeded on the server, so the cart opens with a quantity to change.
            session.Post("api/ShoppingCart/CartItem", new { IdClient = 1001, Barcode = Advil, Units = 1 });

            // f067 adds a unit and f068 takes one away, so the units go 1 → 2 → 1 → 0.
            string screen = session.Run(LoggedIn("tap cart", "tap delivery-home", "back", "tap icon f067", "tap icon f068", "tap icon f068"));

            // At 2 units the line reads $198.00, twice the 99.00 that PlaceCashOrder pays for one
            // unit.
            Assert.Contains("Advil 400 mg 24 tabletas | Ibuprofeno | $198.00 | MXN | [icon f068] | 2 | [icon f067]", screen);
            Assert.Contains("Total $198.00 MXN", screen);
            // The last cart screen, after the final unit is gone, totals zero.
            Assert.Contains("Total $0.00 MXN", After(screen, "== CartPage"));
            // Taking the last unit away also deletes the line on the server, whose cart comes back
            // as an empty JSON array.
            Assert.Equal("[]", session.Get("api/ShoppingCart/GetShoppingCart?ClientId=1001"));
        }

        [Fact]
        public void ADeliveryOrderWithAPrescriptionPhotoPaidInCashWithInvoicingIsPlacedAndItsNumberShown()
        {
            using var session = new AppSession();
            AddHomeAddress(session);
            // The billing record carries the RFC that the screen later selects by tapping
            // LOGA900514AB1.
            session.Post("api/BillingData/RegisterBillingDate", new
            {
                User_Id = 1001, Name = "Casa", Business_Name = "Ana López García", Rfc = "LOGA900514AB1", RfcType = "FISICA",
                Street = "Avenida Revolución", Exterior_Number = "1102", Suburb = "Zona Centro", ZipCode = "22000",
                City = "Tijuana", State = "Baja California", Email = "cliente@example.com"
            });
            session.Post("api/ShoppingCart/CartItem", new { IdClient = 1001, Barcode = Cozaar, Units = 1 });

            // Cozaar needs a prescription: ShopApi refuses its order without the photo.
            string screen = session.Run(LoggedIn(
                "tap cart", "tap delivery-home", "back", "tap Continuar", "tap icon f030", "tap Tomar foto", "tap Imagen 2",
                "tap Tomar foto", "tap Confirmar",
                // Back on the photos, Delete takes only the selected first one: the second still goes with the order.
                "back", "back", "tap Continuar", "tap icon f030", "tap Eliminar", "tap Confirmar",
                "tap Casa", "tap Forma de pago", "check OfflineCheckbox", "check Sí", "tap Continuar", "tap LOGA900514AB1", "tap Continuar",
                "type ContactNumberEntry 6641234567", "tap Realizar pedido"));

            // The success page shows the order number, and this account's first order is 1001, the
            // same number PlaceCashOrder asserts.
            Assert.Contains("Tu pedido se realizó con éxito.", screen);
            Assert.Contains("1001", After(screen, "== CartOrderSuccessPage"));
            // Single() fails the test if no order or more than one order was created.
            var order = Orders(session).Single();
            // Payment type 1 is the same id that PlaceCashOrder posts for a cash payment.
            Assert.Equal(1, order.GetProperty("IdPaymentType").GetInt32());
            // IdBilling 1 refers to the billing record posted at the start of this test.
            Assert.Contains("\"IdBilling\":1,", session.Get("api/Order/GetOrder?User_Id=1001&Order_Number=1001"));
        }

        [Fact]
        public void MyOrdersListsAnOrderWithItsStatusAndOpensItsDetail()
        {
            using var session = new AppSession();
            PlaceCashOrder(session);

            string screen = session.Run(LoggedIn("tap Mis pedidos", "tap 1001"));

            // The regex accepts any two-digit date parts, since the order date is the day the test
            // runs.
            Assert.Matches(@"- \[1001\] \| \[\d\d/\d\d/\d\d\] \| \[\$99\.00\] \| \[Recibido\]", screen);
            Assert.Contains("No. de pedido: 1001", screen);
            Assert.Contains("- [image heart_outline.png] | Advil 400 mg 24 tabletas | Ibuprofeno | $99.00 MXN", screen);
        }

        [Fact]
        public void ADeliveredOrderIsRatedWithStarsAndAComment()
        {
            // A one-second step lets the order move through its statuses well within WaitUntil's
            // 30 s limit.
            using var session = new AppSession(new Dictionary<string, string> { ["SHOPAPI_ORDER_STEP_SECONDS"] = "1" });
            PlaceCashOrder(session);
            // The screen steps start only after the server reports the order as Entregado.
            WaitUntil(() => Orders(session).Single().GetProperty("Status").GetString() == "Entregado");

            string screen = session.Run(LoggedIn(
                "tap Mis pedidos", "tap 1001",
                "tap star_default", "tap star_default", "tap star_default", "tap star_default",
                "type FrameContainer Llegó a tiempo", "tap []"));

            Assert.Contains("-- popup RatingPopupPage", screen);
            Assert.Contains("¡Gracias! Recibimos tu calificación.", screen);
            var rating = Orders(session).Single().GetProperty("Rating");
            Assert.Equal(4, rating.GetProperty("Qualification").GetInt32());
            Assert.Equal("Llegó a tiempo", rating.GetProperty("Comments").GetString());
        }

        [Fact]
        public void AnOutOfStockProductInTheCartStopsTheCheckout()
        {
            using var session = new AppSession();
            // This product has no stock, so Continuar is expected to stop before the address page.
            session.Post("api/ShoppingCart/CartItem", new { IdClient = 1001, Barcode = FajaLumbar, Units = 1 });

            string screen = session.Run(LoggedIn("tap cart", "tap delivery-home", "back", "tap Continuar"));

            Assert.Contains("El producto Faja lumbar", screen);
            Assert.Contains("no tiene existencias.", screen);
            Assert.DoesNotContain("== CartAddressPage", screen);
        }

        [Fact]
        public void ACardPaymentTheBankRejectsLeavesTheOrderUnconfirmed()
        {
            using var session = new AppSession();
            AddHomeAddress(session);
            session.Post("api/ShoppingCart/CartItem", new { IdClient = 1001, Barcode = Advil, Units = 1 });

            // No charge approval is set up here, unlike ServicesTests' ApproveAllCharges, and the
            // test expects the bank's rejection; wait 4 gives the checkout page time to show it.
            string screen = session.Run(LoggedIn(
                "tap cart", "tap delivery-home", "back", "tap Continuar", "tap Casa", "tap Forma de pago",
                "tap Continuar", "type ContactNumberEntry 6641234567",
                "tap Realizar pedido", "wait 4"));

            Assert.Contains("== CheckoutWebPage", screen);
            Assert.Contains("ERROR: el banco no aprobó el pago.", screen);
            Assert.DoesNotContain("¡Pago confirmado!", screen);
        }

        /// <summary>
        /// Posts the address with the alias Casa, which the checkout screens select by tapping
        /// Casa, and PlaceCashOrder refers to it as IdAddress 1.
        /// </summary>
        static void AddHomeAddress(AppSession session) =>
            session.Post("api/Address/RegisterAddres", new
            {
                User_Id = 1001, Street = "Avenida Revolución", Exterior_Number = "1102", Suburb = "Zona Centro",
                ZipCode = "22000", City = "Tijuana", State = "Baja California", Alias = "Casa"
            });

        /// <summary>Order 1001: one Advil to Ana's address, paid in cash on delivery.</summary>
        static void PlaceCashOrder(AppSession session)
        {
            AddHomeAddress(session);
            // IsPayDelivery together with payment type 1 makes this a cash order paid on delivery.
            string answer = session.Post("api/Order/AddOrders", new
            {
                User_Id = 1001, IdAddress = 1, IsPayDelivery = true, ContactNumber = "6641234567", OrderType = "PRODUCT",
                products = new[] { new { Bar_Code = Advil, Units = 1 } },
                Payments = new[] { new { IdPaymentType = 1, TotalAmount = 99.0 } }
            });
            // The server answers the order numbers as a list, and this order must be 1001, the
            // number the other tests tap.
            Assert.Contains("\"Order_Number\":[\"1001\"]", answer);
        }

        static List<JsonElement> Orders(AppSession session) =>
            JsonDocument.Parse(session.Get("api/Order/GetOrders?User_Id=1001")).RootElement.EnumerateArray().ToList();

        static void WaitUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                // The limit is checked before each sleep, so a condition that never holds fails
                // with "timed out" after about 30 s instead of hanging the run.
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Thread.Sleep(250);
            }
        }
    }
}
