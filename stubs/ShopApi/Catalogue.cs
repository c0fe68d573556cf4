// Stand-in for the shop's catalogue services and its separate search host (not reachable here): categories, product
// lists, home feed, product detail, text and barcode search, suggestions, ads, static images, favourites, stores
// and events, all worked out from the seeded catalogue and the orders kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ShopApi
{
    public class FavoriteReq
    {
        public long User_Id { get; set; }
        public string Bar_Code { get; set; }
        public string Description { get; set; }
    }

    public static class Catalogue
    {
        static IEnumerable<ProductRec> Listed(Db db) => db.Seed.Products.Where(p => p.Status == "A" || p.Status == "S");

        static object Ok<T>(T result) => new { Success = true, Messages = "", Result = result };

        public static List<object> Ads(Db db, HttpContext ctx) => db.Seed.Ads
            .Where(a => a.StartInDays <= 0 && a.EndInDays >= 0).OrderBy(a => a.Ordering)
            .Select(a => (object)new
            {
                ImageRoute = Db.ImageUrl(ctx, "ads/" + a.Image),
                a.Description,
                StartDate = new DateTimeOffset(DateTime.Today.AddDays(a.StartInDays)),
                EndDate = new DateTimeOffset(DateTime.Today.AddDays(a.EndInDays).AddDays(1).AddSeconds(-1)),
                a.Ordering,
                a.BarCode
            }).ToList();

        public static List<object> Actions(Db db, HttpContext ctx) => db.Seed.Actions.OrderBy(a => a.Order)
            .Select(a => (object)new
            {
                a.Id,
                a.Description,
                ImageLink1 = Db.ImageUrl(ctx, "actions/" + a.Id),
                ImageLink2 = Db.ImageUrl(ctx, "actions/" + a.Id + "-2"),
                a.Order
            }).ToList();

        public static List<object> Alliances(Db db, HttpContext ctx) => db.Seed.Alliances.OrderBy(a => a.Order)
            .Select(a => (object)new { a.Id, a.Name, a.Description, ImageLink = Db.ImageUrl(ctx, "alliances/" + a.Id), a.Order, a.Place, a.Type })
            .ToList();

        static List<object> Images(Db db, HttpContext ctx, string type)
        {
            var lang = Db.Lang(ctx);
            var all = db.Seed.Images.Where(i => string.Equals(i.Type, type, StringComparison.OrdinalIgnoreCase)).ToList();
            // Images of the request's language where there are any, else those with no language.
            var chosen = all.Any(i => i.Language == lang) ? all.Where(i => i.Language == lang) : all.Where(i => string.IsNullOrEmpty(i.Language));
            return chosen.OrderBy(i => i.Ordering).Select(i => (object)new
            {
                i.Id,
                ImageRoute = Db.ImageUrl(ctx, "static/" + i.Image),
                i.Description,
                i.Ordering,
                i.Type,
                Language = i.Language ?? lang,
                ImageUrl = i.ClickAction
            }).ToList();
        }

        static List<ProductRec> TopSales(Db db, int count) =>
            Listed(db).Where(p => db.Sold(p) > 0).OrderByDescending(db.Sold).ThenBy(p => p.Name).Take(count).ToList();

        static IEnumerable<ProductRec> ByCategory(Db db, string category)
        {
            var cats = db.Seed.Categories.Where(c => Text.Same(c.Es, category) || Text.Same(c.En, category) || Text.Same(c.Code, category)).ToList();
            if (cats.Count == 0)
                cats = db.Seed.Categories.Where(c => Text.Norm(c.Es).Contains(Text.Norm(category)) || Text.Norm(c.En).Contains(Text.Norm(category))).ToList();
            return Listed(db).Where(p => cats.Any(c => c.Id == p.CategoryId));
        }

        static IEnumerable<ProductRec> Search(Db db, string keyword) => Listed(db)
            .Where(p => Text.Matches(keyword, p.Name, p.Description, p.ShortDescription, p.ActiveSubstance, p.Brand, p.Subcategory,
                db.CategoryName(p.CategoryId, "es"), db.CategoryName(p.CategoryId, "en")) || p.BarCode == keyword?.Trim())
            .OrderByDescending(p => Text.Norm(p.Name).StartsWith(Text.Norm(keyword)))
            .ThenByDescending(db.Sold);

        public static void MapCatalogue(this IEndpointRouteBuilder app, Db db)
        {
            app.MapGet("/api/Categories/GetCategories", (HttpContext ctx) => Results.Ok(db.Seed.Categories.Select(c => CategoryJson(c, ctx))));

            app.MapGet("/api/Product/GetProductsByCategory", (int? top, string category, HttpContext ctx) =>
                Results.Ok(db.ProductsJson(ByCategory(db, category ?? "").OrderBy(p => p.Name).Take(top ?? 100), ctx)));

            app.MapGet("/api/Product/GetPromotionProducts", (HttpContext ctx) =>
                Results.Ok(db.ProductsJson(Listed(db).Where(p => p.IsPromotion).OrderBy(p => p.Name), ctx)));

            app.MapGet("/api/Product/GetFeaturedProducts", (HttpContext ctx) =>
                Results.Ok(Ok(db.ProductsJson(Listed(db).Where(p => p.Featured), ctx))));

            app.MapGet("/api/Product/GetLastShopping", (long? idclient, string viewType, HttpContext ctx) =>
            {
                var bought = idclient > 0 ? db.Bought(idclient.Value) : new List<ProductRec>();
                return Results.Ok(Ok(db.ProductsJson(bought.Take(viewType == "grid" ? 50 : 10), ctx)));
            });

            app.MapGet("/api/Product/GetTopSalesAppProducts", (HttpContext ctx) =>
                Results.Ok(Ok(db.ProductsJson(TopSales(db, 20), ctx))));

            app.MapGet("/api/Product/GetHistoryProduct", (long idClient, HttpContext ctx) =>
                !ctx.Owns(idClient) ? Db.Forbidden() : Results.Ok(db.ProductsJson(db.Bought(idClient), ctx))).Secure(db);

            app.MapGet("/api/Product/GetUnifiedHome", (long? idclient, HttpContext ctx) => Results.Ok(Ok(new
            {
                FeaturedProducts = db.ProductsJson(Listed(db).Where(p => p.Featured), ctx),
                LastShopping = db.ProductsJson(idclient > 0 ? db.Bought(idclient.Value).Take(10) : new List<ProductRec>(), ctx),
                TopRankingProducts = db.ProductsJson(TopSales(db, 10), ctx),
                TopAlliances = Alliances(db, ctx).Take(5),
                ImagesCategory = Images(db, ctx, "Category"),
                Actions = Actions(db, ctx)
            })));

            app.MapGet("/api/product/getproductdetail", (string barcode, long? idclient, HttpContext ctx) =>
            {
                var p = db.Product(barcode);
                if (p == null) return Results.Ok(new { Success = false, Messages = "Producto no encontrado.", Result = (object)null });
                var hasSubstance = !string.IsNullOrEmpty(p.ActiveSubstance) && p.ActiveSubstance != "N/A";
                return Results.Ok(Ok(new
                {
                    ProductInfo = db.ProductJson(p, ctx),
                    UrlImages = new[] { Db.ImageUrl(ctx, "products/" + p.BarCode), Db.ImageUrl(ctx, "products/" + p.BarCode + "-2") },
                    SameActiveSubstance = db.ProductsJson(hasSubstance
                        ? Listed(db).Where(o => o != p && Text.Same(o.ActiveSubstance, p.ActiveSubstance)) : new List<ProductRec>(), ctx),
                    LastShopping = db.ProductsJson(idclient > 0 ? db.Bought(idclient.Value).Where(o => o != p).Take(10) : new List<ProductRec>(), ctx),
                    SameCategory = db.ProductsJson(Listed(db).Where(o => o != p && o.CategoryId == p.CategoryId).Take(10), ctx)
                }));
            });

            app.MapGet("/api/Product/GetProductsByActiveSubstance", (string activeSubstance, HttpContext ctx) =>
                Results.Ok(Ok(db.ProductsJson(Listed(db).Where(p => !string.IsNullOrEmpty(activeSubstance) && Text.Same(p.ActiveSubstance, activeSubstance))
                    .OrderByDescending(p => p.IsGeneric).ThenBy(p => p.GeneralPrice), ctx))));

            app.MapGet("/api/Product/Search", (string keyword, HttpContext ctx) =>
                Results.Ok(Ok(db.ProductsJson(Search(db, keyword ?? ""), ctx))));

            // An unknown code answers null, which the app shows as "product not found".
            app.MapGet("/api/Product/BarCodeSearch", (string code, HttpContext ctx) =>
            {
                var p = db.Product(code);
                return p == null || !Listed(db).Contains(p) ? Results.Text("null", "application/json") : Results.Ok(db.ProductJson(p, ctx));
            });

            // Sent with or without a token (the app has both variants on this path).
            app.MapGet("/api/AppInit/GetAppInit", (HttpContext ctx) =>
            {
                var user = db.Authenticate(ctx);
                var lists = new List<List<object>>
                {
                    db.ProductsJson(Listed(db).Where(p => p.Featured), ctx),
                    db.ProductsJson(Listed(db).Where(p => p.IsPromotion), ctx),
                    db.ProductsJson(user == null ? TopSales(db, 10) : db.Bought(user.Id).Take(10).ToList(), ctx)
                };
                return Results.Ok(new
                {
                    Success = true,
                    Messages = (object)null,
                    Result = new
                    {
                        Ads = Ads(db, ctx),
                        Categories = db.Seed.Categories.Select(c => CategoryJson(c, ctx)),
                        Products = lists,
                        Actions = Actions(db, ctx),
                        ServiceHours = Accounts.ServiceHours(db),
                        Activecampaign = Accounts.Campaign(db, ctx)
                    }
                });
            });

            app.MapGet("/api/Ads/GetAds", (HttpContext ctx) => Results.Ok(Ads(db, ctx)));

            app.MapGet("/api/StaticImages/GetImagesByType", (string type, HttpContext ctx) => Results.Ok(Images(db, ctx, type ?? "")));

            // The search host (Configuration.McProductsUrl): suggestions while the user types.
            app.MapGet("/search/products", (string keyword, HttpContext ctx) =>
            {
                var found = Search(db, keyword ?? "").ToList();
                var lang = Db.Lang(ctx);
                return Results.Ok(new
                {
                    suggestions = new
                    {
                        label = lang == "en" ? "Suggestions" : "Sugerencias",
                        items = found.Select(p => p.Name.ToLowerInvariant()).Distinct().Take(5).ToList()
                    },
                    categories = new
                    {
                        label = lang == "en" ? "Categories" : "Categorías",
                        items = found.Select(p => db.CategoryName(p.CategoryId, lang)).Distinct().Take(3).ToList()
                    },
                    results = new
                    {
                        label = lang == "en" ? "Products" : "Productos",
                        items = found.Take(10).Select((p, i) => new
                        {
                            p.BarCode,
                            Image = Db.ImageUrl(ctx, "products/" + p.BarCode),
                            Category = db.CategoryName(p.CategoryId, lang),
                            p.GeneralPrice,
                            p.IsPromotion,
                            p.Description,
                            p.Status,
                            p.ShortDescription,
                            p.LongDescription,
                            ActiveSubstance = string.IsNullOrEmpty(p.ActiveSubstance) ? "N/A" : p.ActiveSubstance,
                            PalabrasClaveComercial = p.Brand,
                            Ranking = i + 1
                        }).ToList()
                    }
                });
            });

            // ---- favourites ----

            app.MapPost("/api/Favorite/AddFavorite", (FavoriteReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.User_Id)) return Db.Forbidden();
                var p = db.Product(r.Bar_Code);
                if (p == null) return Db.Bad("Producto no encontrado.");
                if (p.Cigarette != 0) return Db.Bad("Este producto no puede agregarse a favoritos.");
                var favorites = ctx.Me().Favorites;
                if (!favorites.Contains(p.BarCode)) favorites.Add(p.BarCode);
                return Results.Ok(true);
            }).Secure(db);

            app.MapGet("/api/Favorite/RemoveFavorite", (long UserId, string BarCode, HttpContext ctx) =>
            {
                if (!ctx.Owns(UserId)) return Db.Forbidden();
                return Results.Ok(ctx.Me().Favorites.Remove(BarCode?.Trim() ?? ""));
            }).Secure(db);

            app.MapGet("/api/Favorite/GetFavorites", (long UserId, HttpContext ctx) =>
            {
                if (!ctx.Owns(UserId)) return Db.Forbidden();
                var empPercent = db.ConfigNumber("EmployeeDiscountPercent", 10);
                return Results.Ok(ctx.Me().Favorites.Select(db.Product).Where(p => p != null).Select(p =>
                {
                    var empDiscount = Math.Round(p.GeneralPrice * empPercent / 100, 2);
                    return new
                    {
                        p.Name,
                        p.ShortDescription,
                        Image = Db.ImageUrl(ctx, "products/" + p.BarCode),
                        GrossPrice = p.Price,
                        GeneralDiscount = p.Price - p.GeneralPrice,
                        p.GeneralPrice,
                        p.TaxAmount,
                        EmployeeDiscount = empDiscount,
                        EmployeePrice = p.GeneralPrice - empDiscount,
                        EmployeeNetPrice = p.GeneralPrice - empDiscount,
                        p.Alcoholic,
                        p.Cigarette,
                        OutOfStock = p.TotalStock <= 0,
                        p.Status,
                        p.BarCode,
                        Units = 0,
                        IdProduct = db.Seed.Products.IndexOf(p) + 1,
                        p.Description,
                        p.Prescription,
                        Category = db.CategoryName(p.CategoryId, Db.Lang(ctx))
                    };
                }));
            }).Secure(db);

            // ---- stores ----

            app.MapGet("/api/Stores/GetStoresNearMe", (double lat, double longi, HttpContext ctx) =>
                Results.Ok(db.Seed.Stores.OrderBy(s => Text.Km(lat, longi, s.Latitude, s.Longitude)).Select(s => StoreJson(s, ctx))));

            // ---- events ----

            app.MapGet("/api/events/GetAll", (HttpContext ctx) => Results.Ok(new
            {
                Result = db.Seed.Events.Where(e => e.StartInDays <= 0 && e.EndInDays >= 0).OrderBy(e => e.Order).Select(e => EventJson(db, e, ctx)),
                Success = true,
                Messages = ""
            })).Secure(db);

            app.MapGet("/api/events/GetByBarcode", (string barcode, HttpContext ctx) =>
            {
                var e = db.Seed.Events.FirstOrDefault(x => x.Barcode == barcode?.Trim());
                return e == null
                    ? Results.Ok(new { Result = (object)null, Success = false, Messages = "Evento no encontrado." })
                    : Results.Ok(new { Result = EventJson(db, e, ctx), Success = true, Messages = "" });
            }).Secure(db);
        }

        static object CategoryJson(CategoryRec c, HttpContext ctx) => new
        {
            c.Id,
            Description = Db.Lang(ctx) == "en" ? c.En : c.Es,
            ImageLink1 = Db.ImageUrl(ctx, "categories/" + c.Id),
            ImageLink2 = Db.ImageUrl(ctx, "categories/" + c.Id + "-2")
        };

        public static object StoreJson(StoreRec s, HttpContext ctx) => new
        {
            s.Id, s.Name, s.Address, s.Phone, s.Hours, s.Latitude, s.Longitude, s.Reference,
            Picture = Db.ImageUrl(ctx, "stores/" + s.Id), s.City, s.Clinic, s.ClinicHours, s.BeerService, s.InmedicaService,
            s.AllDayService, s.SadService, s.AtmService, s.PayService
        };

        /// <summary>Tickets left: the seeded count less the tickets of every ticket order.</summary>
        public static int TicketsLeft(Db db, EventRec e) =>
            e.Tickets - db.Orders.Where(o => o.Type == "TICKET").SelectMany(o => o.Lines).Where(l => l.Barcode == e.Barcode).Sum(l => l.Units);

        public static object EventJson(Db db, EventRec e, HttpContext ctx) => new
        {
            e.Id,
            e.Name,
            e.Barcode,
            e.Description,
            ImageLink = Db.ImageUrl(ctx, "events/" + e.Barcode),
            LogoLink = Db.ImageUrl(ctx, "events/" + e.Barcode + "-logo"),
            e.Order,
            RedirectURL = string.IsNullOrEmpty(e.RedirectURL) ? Db.Url(ctx, "events/" + e.Barcode) : e.RedirectURL,
            StartDate = DateTime.Today.AddDays(e.StartInDays),
            EndDate = DateTime.Today.AddDays(e.EndInDays),
            Status = "A",
            e.EventType,
            e.Price,
            e.EventPlace,
            EventDate = DateTime.Today.AddDays(e.EventInDays).ToString("yyyy-MM-dd") + " " + e.EventTime,
            e.TicketType,
            e.EventCity,
            OutOfStock = TicketsLeft(db, e) <= 0
        };
    }
}
