/*
 * Each test opens its own AppSession, passes it a list of text commands (tab, tap, type, pick,
 * scan, wait, back) and gets back one transcript string. The assertions cut that transcript into
 * pieces with LastScreen, Between and After. The "> command" echo lines and the "== Page" headers
 * serve as the cut points. PlaceOrder skips the screens and posts straight to the server through
 * session.Post, so the purchase already exists before any screen step runs.
 */
using System;
using Xunit;
using static GalsaVo.Tests.AppSession;

namespace GalsaVo.Tests
{
    /// <summary>
    /// The catalogue jobs through the app's screens against a fresh ShopApi: browsing a category, searching by text,
    /// scanning a barcode, a product's detail and the product history of the Account tab.
    /// </summary>
    public class CatalogueTests
    {
        [Fact]
        public void ACategoryTileListsTheProductsOfThatCategory()
        {
            using var session = new AppSession();
            // The tiles are images named by the category's number: 6.png is "bebidas".
            string screen = session.Run("tab Categorías", "tap 6.png", "wait 1");

            // Checking only the last screen keeps products shown earlier on Home from tripping the
            // DoesNotContain below.
            string shown = LastScreen(screen);
            Assert.StartsWith("== ItemsPage", shown);
            Assert.Contains("Agua natural 1.5 L", shown);
            Assert.Contains("Suero oral sabor coco 625 ml", shown);
            // This product belongs to another category, so its absence shows that the list is
            // filtered and is not the whole catalogue.
            Assert.DoesNotContain("Advil 400 mg", shown);
        }

        [Fact]
        public void SeeMoreOfTheFeaturedStripListsTheFeaturedProductsAndTheyStay()
        {
            using var session = new AppSession();
            // The first "Ver más" on Home is the featured products' strip.
            string screen = session.Run("tap Ver más", "wait 2");

            string shown = LastScreen(screen);
            Assert.StartsWith("== ItemsPage", shown);
            Assert.Contains("Tempra 500 mg 20 tabletas", shown);
            // Cozaar is a promotion only: the Offers tab's own list did not replace the featured one.
            Assert.DoesNotContain("Cozaar 50 mg", shown);
        }

        [Fact]
        public void SearchingByTextShowsTheResultsAndThenTheSuggestions()
        {
            using var session = new AppSession();
            // Typing runs the search, and back returns from the results to the search page, which
            // then shows suggestions instead of results.
            string screen = session.Run("tap ¿Qué estás buscando?", "type SearchEntry vitamina", "wait 1", "back", "wait 1");

            // Between keeps only the screens after the typed query and before back, so the results
            // are checked on the results screen and not on the suggestions.
            string results = Between(screen, "> type SearchEntry vitamina", "> back");
            Assert.Contains("2 resultados", results);
            Assert.Contains("Multivitamínico adulto 30 tabletas", results);
            string suggestions = LastScreen(screen);
            Assert.StartsWith("== SearchPage ", suggestions);
            Assert.Contains("Sugerencias", suggestions);
            Assert.Contains("vitamina c 1 g", suggestions);
        }

        [Fact]
        public void FilteringSearchResultsByGenericKeepsOnlyGenerics()
        {
            using var session = new AppSession();
            // Of the products matching "500 mg", the two generics are expected to stay and the two
            // branded ones to drop out once Aplicar applies the picker's choice.
            string screen = session.Run("tap ¿Qué estás buscando?", "type SearchEntry 500 mg", "tap icon_filter",
                "pick genericOrPatentPicker Genérico", "tap Aplicar", "wait 1");

            string shown = LastScreen(screen);
            Assert.Contains("2 resultados", shown);
            Assert.Contains("Amoxicilina 500 mg 12 cápsulas", shown);
            Assert.DoesNotContain("Tempra 500 mg", shown);
            Assert.DoesNotContain("Amoxil 500 mg", shown);
        }

        [Fact]
        public void ScanningABarcodeOnOffersShowsThatProduct()
        {
            using var session = new AppSession();
            // The scan command hands the code to the reader that the tap opened, and the items
            // page repeats the code it searched for.
            string screen = session.Run("tab Ofertas", "tap escanearcodigo", "scan 7501008490011", "wait 1");

            string shown = LastScreen(screen);
            Assert.StartsWith("== ItemsPage", shown);
            Assert.Contains("Código escaneado: 7501008490011", shown);
            Assert.Contains("Tempra 500 mg 20 tabletas", shown);
            Assert.DoesNotContain("Advil 400 mg", shown);
        }

        [Fact]
        public void ScanningAnUnknownBarcodeSaysTheProductWasNotFound()
        {
            using var session = new AppSession();
            // The server's catalogue does not know this code, so the lookup finds nothing and a
            // popup shows instead of a list.
            string screen = session.Run("tab Ofertas", "tap escanearcodigo", "scan 7500000000000", "wait 1");

            string shown = LastScreen(screen);
            Assert.Contains("-- popup CustomMessagesPopup", shown);
            Assert.Contains("No encontramos el producto.", shown);
        }

        [Fact]
        public void TappingAProductShowsItsDetail()
        {
            using var session = new AppSession();
            // The commands go on past the detail, so the same run also checks the Offers tab after
            // the detail is left.
            string screen = session.Run("tap Tempra 500 mg", "wait 1", "back", "tab Ofertas", "wait 1");

            // The last screen between the tap and back is the detail page itself.
            string shown = LastScreen(Between(screen, "> tap Tempra 500 mg", "> back"));
            Assert.StartsWith("== ProductDetailPage", shown);
            Assert.Contains("(SKU) 7501008490011", shown);
            Assert.Contains("Sustancia activa | [Paracetamol]", shown);
            // The product with the same active substance, as ShopApi's detail lists it.
            Assert.Contains("Paracetamol 500 mg 10 tabletas", shown);
            // The Offers tab, first visited after the detail, lists the promotions.
            Assert.Contains("Cozaar 50 mg 30 tabletas", LastScreen(screen));
        }

        [Fact]
        public void TheProductHistoryListsWhatTheCustomerBought()
        {
            using var session = new AppSession();
            // The order is placed before the app logs in, so the history already has a purchase to
            // show.
            PlaceOrder(session, "7501109765423", 99m);
            string screen = session.Run(
                "tab Mi cuenta",
                "type Email cliente@example.com",
                "type *** Cliente123",
                "check Acepto",
                "tap Entrar",
                "wait 6",
                "tap Historial de búsqueda",
                "wait 1");

            string shown = LastScreen(screen);
            Assert.StartsWith("== SearchHistoryPage", shown);
            Assert.Contains("Advil 400 mg 24 tabletas", shown);
            Assert.Contains("AGREGAR AL CARRITO", shown);
        }

        /// <summary>The demo customer buys one unit of a product (pickup at store 1, cash) through ShopApi's API.</summary>
        static void PlaceOrder(AppSession session, string barcode, decimal price)
        {
            // The JSON is built by hand, with the pickup date as today in yyyy-MM-dd and the price
            // written in the invariant culture, so 99m becomes 99 whatever the machine's decimal
            // separator is.
            string body = "{\"User_Id\":1001,\"IsPickupStore\":true,\"IdStoreAddress\":1,\"DatePickUp\":\"" + DateTime.Today.ToString("yyyy-MM-dd")
                + "\",\"ContactNumber\":\"6641234567\",\"OrderType\":\"PRODUCT\",\"products\":[{\"Bar_Code\":\"" + barcode
                + "\",\"Units\":1}],\"Payments\":[{\"IdPaymentType\":1,\"TotalAmount\":" + price.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}]}";
            // If the reply lacks "recibido", the test fails here rather than later on an empty
            // history.
            Assert.Contains("recibido", session.Post("api/Order/AddOrders", body));
        }
    }
}
