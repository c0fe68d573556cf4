// Stand-in for the shop's cart, order, rating, pickup ("jelp") and employee-credit services (not reachable here):
// per-user products and tickets carts; orders built from the request, checked against the stock of the order's city,
// lowering stock; statuses that move on with the server's clock (SHOPAPI_ORDER_STEP_SECONDS, default 300; 0 = never).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ShopApi
{
    public class CartReq
    {
        public long IdClient { get; set; }
        public string Barcode { get; set; }
        public int Units { get; set; }
    }

    /// <summary>What the gateway page answered (CheckoutReponse), as the app hands it over after paying.</summary>
    public class CheckoutReq
    {
        public string idLiga { get; set; }
        public string referenciaPayment { get; set; }
    }

    public class OrderReq
    {
        public long User_Id { get; set; }
        public int CollaboratorNumber { get; set; }
        public int IdAddress { get; set; }
        public int IdBilling { get; set; }
        public int IdStoreAddress { get; set; }
        public bool IsPickupStore { get; set; }
        public DateTime? DatePickUp { get; set; }
        public bool IsSplit { get; set; }
        public bool PostDelivery { get; set; }
        public string Prescription_Image1 { get; set; }
        public string Prescription_Image2 { get; set; }
        public string ContactNumber { get; set; }
        public string OptionalReference { get; set; }
        public List<OrderProductReq> products { get; set; } = new List<OrderProductReq>();
        public List<OrderPayment> Payments { get; set; } = new List<OrderPayment>();
        public string OrderType { get; set; }
        public bool IsProg { get; set; }
        public string HourProg { get; set; }
        public string PromCode { get; set; }
    }

    public class OrderProductReq
    {
        public string Bar_Code { get; set; }
        public int Units { get; set; }
    }

    public class RatingReq
    {
        public long OrderNumber { get; set; }
        public int Qualification { get; set; }
        public string Comments { get; set; }
    }

    public static class Orders
    {
        public const int Cash = 1, LoyaltyPoints = 11, EmployeeCredit = 14, BankCard = 16;
        public const int MaxTickets = 4;
        static readonly string[] Steps = { "Recibido", "Recolección", "En camino", "Entregado" };

        static double StepSeconds =>
            double.TryParse(Environment.GetEnvironmentVariable("SHOPAPI_ORDER_STEP_SECONDS"), NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : 300;

        static int StepIndex(Order o)
        {
            if (o.StartAt == null || StepSeconds <= 0 || DateTime.Now < o.StartAt) return 0;
            return (int)Math.Min(3, Math.Floor((DateTime.Now - o.StartAt.Value).TotalSeconds / StepSeconds));
        }

        public static string Status(Order o) => Steps[StepIndex(o)];

        public static DateTime? Completed(Order o) => StepIndex(o) == 3 ? o.StartAt.Value.AddSeconds(3 * StepSeconds) : null;

        /// <summary>The employee's credit line less what their orders took from it; 0 for anyone else.</summary>
        public static decimal Credit(Db db, User u)
        {
            var line = db.Seed.Employees.FirstOrDefault(e => u.Role == "Employee" && e.Number == u.EmployeeNumber);
            if (line == null) return 0;
            return line.Credit - db.Orders.Where(o => o.UserId == u.Id).SelectMany(o => o.Payments)
                .Where(p => p.IdPaymentType == EmployeeCredit).Sum(p => p.TotalAmount);
        }

        static decimal Price(Db db, User u, ProductRec p) =>
            u.Role == "Employee" ? p.GeneralPrice - Math.Round(p.GeneralPrice * db.ConfigNumber("EmployeeDiscountPercent", 10) / 100, 2) : p.GeneralPrice;

        /// <summary>An event's tickets in the shape of a Product, as the tickets cart lists them.</summary>
        public static object TicketJson(EventRec e, HttpContext ctx, int units) => new
        {
            BarCode = e.Barcode,
            Category = "boletos",
            ProductCategory = "11 BOLETOS",
            ShortDescription = e.EventPlace,
            LongDescription = e.Description,
            e.Name,
            Description = e.Name,
            Antibiotic = 0,
            Alcoholic = 0,
            Cigarette = 0,
            ActiveSubstance = "N/A",
            GrossPrice = e.Price,
            GeneralDiscount = 0m,
            GeneralPrice = e.Price,
            TaxAmount = Math.Round(e.Price * 16 / 116, 2),
            Image = Db.ImageUrl(ctx, "events/" + e.Barcode),
            Status = "A",
            Subcategory = e.TicketType,
            Prescription = false,
            IsPromotion = false,
            IsCDSO = false,
            SATCode = "90151802",
            EmployeeDiscount = 0m,
            EmployeePrice = e.Price,
            EmployeeNetPrice = e.Price,
            IsGeneric = false,
            OutOfStock = false,
            Units = units
        };

        static void Take(ProductRec p, string city, int units)
        {
            foreach (var key in p.Stock.Keys.OrderBy(k => Text.Same(k, city) ? 0 : 1).ToList())
            {
                var taken = Math.Min(units, p.Stock[key]);
                p.Stock[key] -= taken;
                units -= taken;
            }
        }

        static object Answer(HttpContext ctx, List<Order> made, string stat, bool inCity = true, bool outCity = false, bool outStock = false,
            List<object> ok = null, List<object> fewer = null, List<object> none = null, List<string> notCity = null, List<string> noExist = null)
        {
            var charge = made.Select(o => o.GatewayId).FirstOrDefault(id => id != null);
            return new
            {
                Order_Number = made.Select(o => o.Number.ToString()).ToList(),
                ShuttleProductValidationResponse = new
                {
                    ProductosOk = ok ?? new List<object>(),
                    ProductosMenosUnidades = fewer ?? new List<object>(),
                    ProductosNoExitentes = none ?? new List<object>()
                },
                Message = new { OrderStat = new[] { stat }, ProdNotCity = notCity ?? new List<string>(), ProdNoExist = noExist ?? new List<string>() },
                isInCity = inCity,
                isOutCity = outCity,
                isOutStock = outStock,
                IsReadyToPay = made.Count > 0,
                UrlCobro = charge == null ? "" : Db.Url(ctx, "gateway/checkout/" + charge)
            };
        }

        public static object OrderJson(Db db, Order o, HttpContext ctx) => new
        {
            Order_Number = o.Number,
            User_Id = o.UserId,
            PurchaseDate = o.Created,
            DeliveryDate = Completed(o),
            IdPaymentType = o.Payments.Select(p => (int?)p.IdPaymentType).FirstOrDefault(),
            IdAddress = o.AddressId,
            IdBankCard = (int?)null,
            products = o.Lines.Select(l => LineProduct(db, o, l, ctx)).ToList(),
            TaxAmount = (double)o.Tax,
            Subtotal = (double)(o.Total - o.Tax),
            Total = (double)o.Total,
            o.SadOrder,
            Status = Status(o),
            OrderTrackingURL = Db.Url(ctx, "track/" + o.Number),
            Discount = 0.0,
            PrescriptionImage1 = "",
            PrescriptionImage2 = "",
            ActiveOrder = Status(o) != "Entregado",
            o.IsRated,
            Rating = RatingJson(o),
            IsPickupStore = o.IsPickup,
            o.PickupCode,
            o.IsProg,
            o.HourProg,
            o.PromCode
        };

        static object LineProduct(Db db, Order o, OrderLine l, HttpContext ctx)
        {
            if (o.Type == "TICKET")
            {
                var e = db.Seed.Events.FirstOrDefault(x => x.Barcode == l.Barcode);
                if (e != null) return TicketJson(e, ctx, l.Units);
            }
            var p = db.Product(l.Barcode);
            return p == null ? new { BarCode = l.Barcode, Units = l.Units, Status = "I", ActiveSubstance = "N/A" } : db.ProductJson(p, ctx, l.Units);
        }

        static object RatingJson(Order o) => o.IsRated
            ? new { Order_Number = o.Number.ToString(), o.SadOrder, Qualification = o.Qualification.Value, o.Comments, CreateDate = o.RatedAt.Value }
            : null;

        public static void MapOrders(this IEndpointRouteBuilder app, Db db)
        {
            // ---- products cart ----

            app.MapPost("/api/ShoppingCart/CartItem", (CartReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.IdClient)) return Db.Forbidden();
                var p = db.Product(r.Barcode);
                if (p == null || (p.Status != "A" && p.Status != "S")) return Db.Bad("Producto no encontrado.");
                if (p.Cigarette != 0) return Db.Bad("Este producto solo se vende en tienda.");
                if (r.Units < 1) return Db.Bad("La cantidad debe ser al menos 1.");
                var line = ctx.Me().Cart.FirstOrDefault(l => l.Barcode == p.BarCode);
                if (line == null) ctx.Me().Cart.Add(new CartLine { Barcode = p.BarCode, Units = r.Units });
                else line.Units += r.Units;
                return Results.Ok(true);
            }).Secure(db);

            app.MapGet("/api/ShoppingCart/GetShoppingCart", (long ClientId, HttpContext ctx) =>
                !ctx.Owns(ClientId) ? Db.Forbidden()
                : Results.Ok(ctx.Me().Cart.Select(l => (l, p: db.Product(l.Barcode))).Where(x => x.p != null).Select(x => db.ProductJson(x.p, ctx, x.l.Units)))).Secure(db);

            app.MapPost("/api/ShoppingCart/DeleteOrChangeUnitsOnItem", (CartReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.IdClient)) return Db.Forbidden();
                var cart = ctx.Me().Cart;
                var line = cart.FirstOrDefault(l => l.Barcode == r.Barcode?.Trim());
                if (r.Units <= 0) cart.RemoveAll(l => l.Barcode == r.Barcode?.Trim());
                else if (line != null) line.Units = r.Units;
                else if (db.Product(r.Barcode) != null) cart.Add(new CartLine { Barcode = r.Barcode.Trim(), Units = r.Units });
                else return Db.Bad("Producto no encontrado.");
                return Results.Ok(true);
            }).Secure(db);

            // ---- tickets cart (at most four tickets) ----

            app.MapPost("/api/ShoppingCartTicket/CartItem", (CartReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.IdClient)) return Db.Forbidden();
                var e = db.Seed.Events.FirstOrDefault(x => x.Barcode == r.Barcode?.Trim() && x.EventType == "APP");
                if (e == null) return Db.Bad("Evento no encontrado.");
                var cart = ctx.Me().TicketCart;
                var line = cart.FirstOrDefault(l => l.Barcode == e.Barcode);
                var units = (line?.Units ?? 0) + r.Units;
                if (r.Units < 1) return Db.Bad("La cantidad debe ser al menos 1.");
                if (cart.Where(l => l != line).Sum(l => l.Units) + units > MaxTickets) return Db.Bad($"Puedes comprar máximo {MaxTickets} boletos.");
                if (units > Catalogue.TicketsLeft(db, e)) return Db.Bad("No hay suficientes boletos disponibles.");
                if (line == null) cart.Add(new CartLine { Barcode = e.Barcode, Units = r.Units });
                else line.Units = units;
                return Results.Ok(true);
            }).Secure(db);

            app.MapGet("/api/ShoppingCartTicket/GetShoppingCart", (long ClientId, HttpContext ctx) =>
                !ctx.Owns(ClientId) ? Db.Forbidden()
                : Results.Ok(ctx.Me().TicketCart.Select(l => (l, e: db.Seed.Events.FirstOrDefault(x => x.Barcode == l.Barcode)))
                    .Where(x => x.e != null).Select(x => TicketJson(x.e, ctx, x.l.Units)))).Secure(db);

            app.MapPost("/api/ShoppingCartTicket/DeleteOrChangeUnitsOnItem", (CartReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.IdClient)) return Db.Forbidden();
                var cart = ctx.Me().TicketCart;
                var line = cart.FirstOrDefault(l => l.Barcode == r.Barcode?.Trim());
                if (r.Units <= 0)
                {
                    cart.Remove(line);
                    return Results.Ok(true);
                }
                if (line == null) return Db.Bad("El boleto no está en el carrito.");
                if (cart.Where(l => l != line).Sum(l => l.Units) + r.Units > MaxTickets) return Db.Bad($"Puedes comprar máximo {MaxTickets} boletos.");
                line.Units = r.Units;
                return Results.Ok(true);
            }).Secure(db);

            // ---- orders ----

            app.MapPost("/api/Order/AddOrders", (OrderReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.User_Id)) return Db.Forbidden();
                var u = ctx.Me();
                var none = new List<Order>();
                IResult Error(string message) => Results.Ok(Answer(ctx, none, "ERROR: " + message));
                var tickets = r.OrderType == "TICKET";
                var lines = (r.products ?? new List<OrderProductReq>()).Where(l => l.Units > 0)
                    .GroupBy(l => l.Bar_Code?.Trim()).Select(g => new OrderLine { Barcode = g.Key, Units = g.Sum(l => l.Units) }).ToList();
                if (lines.Count == 0) return Error("el pedido no tiene productos.");

                // Where the order goes: the customer's address, or the store that hands it over.
                Address address = null;
                StoreRec store = null;
                if (r.IsPickupStore)
                {
                    store = db.Seed.Stores.FirstOrDefault(s => s.Id == r.IdStoreAddress);
                    if (store == null) return Error("selecciona una sucursal.");
                    if (r.DatePickUp == null || r.DatePickUp.Value.Date < DateTime.Today) return Error("la fecha para recoger no es válida.");
                }
                else
                {
                    address = db.Addresses.FirstOrDefault(a => a.Id == r.IdAddress && a.UserId == u.Id);
                    if (address == null) return Error("selecciona una dirección de entrega.");
                }
                if (Text.Digits(r.ContactNumber).Length < 10) return Error("el número de contacto debe tener 10 dígitos.");
                if (r.IdBilling != 0 && !db.Billings.Any(b => b.Id == r.IdBilling && b.IdClient == u.Id)) return Error("los datos de facturación no existen.");
                var city = store?.City ?? address.City ?? "Tijuana";
                double lat = store?.Latitude ?? address.Latitude, lng = store?.Longitude ?? address.Longitude;

                // Prices and availability come from the catalogue, not from the request.
                var ok = new List<object>();
                var fewer = new List<object>();
                var missing = new List<object>();
                var notCity = new List<string>();
                var noExist = new List<string>();
                var elsewhere = new List<OrderLine>();
                foreach (var line in lines)
                {
                    if (tickets)
                    {
                        var e = db.Seed.Events.FirstOrDefault(x => x.Barcode == line.Barcode && x.EventType == "APP");
                        if (e == null) return Error($"el evento {line.Barcode} no existe.");
                        line.UnitPrice = e.Price;
                        line.Tax = Math.Round(e.Price * 16 / 116, 2);
                        var left = Catalogue.TicketsLeft(db, e);
                        if (left >= line.Units) ok.Add(new { message = "OK", barCode = e.Barcode, detailSearch = new object[0] });
                        else
                        {
                            (left > 0 ? fewer : missing).Add(new { message = $"Quedan {left} boletos", barCode = e.Barcode, detailSearch = new object[0] });
                            noExist.Add(left > 0 ? $"{e.Name}: solo quedan {left} boletos." : $"{e.Name}: boletos agotados.");
                        }
                        continue;
                    }
                    var p = db.Product(line.Barcode);
                    if (p == null || (p.Status != "A" && p.Status != "S") || p.Cigarette != 0) return Error($"el producto {line.Barcode} no está a la venta.");
                    line.UnitPrice = Price(db, u, p);
                    line.Tax = p.TaxAmount;
                    var detail = p.Stock.Where(s => s.Value > 0).Select(s =>
                    {
                        var near = db.Seed.Stores.Where(x => Text.Same(x.City, s.Key)).OrderBy(x => Text.Km(lat, lng, x.Latitude, x.Longitude)).FirstOrDefault();
                        return new
                        {
                            sucursal = near?.Id ?? 0,
                            city = s.Key,
                            currentExistence = s.Value,
                            latitude = (near?.Latitude ?? 0).ToString(CultureInfo.InvariantCulture),
                            longitude = (near?.Longitude ?? 0).ToString(CultureInfo.InvariantCulture),
                            isShuttle = !Text.Same(s.Key, city),
                            distanceFromLocation = near == null ? 0 : Math.Round(Text.Km(lat, lng, near.Latitude, near.Longitude), 1),
                            distanceFromShuttler = 0.0
                        };
                    }).ToList();
                    var item = new { message = "", barCode = p.BarCode, detailSearch = detail };
                    if (p.TotalStock < line.Units)
                    {
                        (p.TotalStock > 0 ? fewer : missing).Add(item);
                        noExist.Add(p.TotalStock > 0 ? $"{p.Name}: solo hay {p.TotalStock} piezas." : $"{p.Name}: sin existencia.");
                    }
                    else if (p.StockIn(city) < line.Units)
                    {
                        ok.Add(item);
                        elsewhere.Add(line);
                        notCity.Add($"{p.Name}: se surte desde otra ciudad.");
                    }
                    else ok.Add(item);
                }
                if (missing.Count + fewer.Count > 0)
                    return Results.Ok(Answer(ctx, none, "Algunos productos no tienen existencia suficiente.", ok.Count > 0, elsewhere.Count > 0, true, ok, fewer, missing, notCity, noExist));
                if (elsewhere.Count > 0 && !r.PostDelivery && !r.IsSplit)
                    return Results.Ok(Answer(ctx, none, "Algunos productos se surten desde otra ciudad y llegan más tarde.", lines.Count > elsewhere.Count, true, false, ok, null, null, notCity, noExist));

                var prescription = !tickets && lines.Any(l => db.Product(l.Barcode).Prescription);
                if (prescription && string.IsNullOrEmpty(r.Prescription_Image1) && string.IsNullOrEmpty(r.Prescription_Image2))
                    return Error("los medicamentos con receta necesitan la foto de la receta.");

                // Payments must cover the total the catalogue gives.
                var total = lines.Sum(l => l.UnitPrice * l.Units);
                var payments = (r.Payments ?? new List<OrderPayment>()).Where(p => p.TotalAmount > 0).ToList();
                if (payments.Count == 0) return Error("selecciona un método de pago.");
                if (Math.Abs(payments.Sum(p => p.TotalAmount) - total) > 1) return Error($"los pagos ({payments.Sum(p => p.TotalAmount):0.00}) no cubren el total del pedido ({total:0.00}).");
                var credit = payments.Where(p => p.IdPaymentType == EmployeeCredit).Sum(p => p.TotalAmount);
                if (credit > 0 && (u.Role != "Employee" || r.CollaboratorNumber != u.EmployeeNumber)) return Error("el crédito de colaborador es solo para empleados.");
                if (credit > Credit(db, u)) return Error("el crédito de colaborador no alcanza.");
                var points = payments.Where(p => p.IdPaymentType == LoyaltyPoints).Sum(p => p.TotalAmount);
                var card = Loyalty.Card(db, u.LoyaltyCard);
                if (points > 0 && card == null) return Error("no tienes una Tarjeta Cliente vinculada.");
                if (points > 0 && points > card.Balance) return Error($"el saldo de tu Tarjeta Cliente ({card.Balance:0.00}) no alcanza.");
                if (payments.Any(p => p.IdPaymentType != Cash && p.IdPaymentType != LoyaltyPoints && p.IdPaymentType != EmployeeCredit && p.IdPaymentType != BankCard))
                    return Error("método de pago no válido.");

                var hours = Accounts.Hours(db);
                var open = DateTime.Now.TimeOfDay >= hours.Begin && DateTime.Now.TimeOfDay <= hours.End;
                if (!tickets && !r.IsPickupStore && !r.IsProg && !open) return Error("estamos fuera del horario de servicio; programa tu pedido.");

                // One order, or with IsSplit two: what the order's city has now, and what comes from another city.
                var groups = r.IsSplit && elsewhere.Count > 0 && elsewhere.Count < lines.Count
                    ? new List<List<OrderLine>> { lines.Except(elsewhere).ToList(), elsewhere }
                    : new List<List<OrderLine>> { lines };
                // Paid by bank card: one charge on the gateway stand-in; the orders wait there until it is approved.
                var online = payments.Where(p => p.IdPaymentType == BankCard).Sum(p => p.TotalAmount);
                var charge = online <= 0 ? null : new GatewayCharge { Id = Guid.NewGuid().ToString("N"), Kind = "order", Amount = online, UserId = u.Id, Created = DateTime.Now };
                var made = new List<Order>();
                foreach (var group in groups)
                {
                    var number = db.Orders.Select(o => o.Number).DefaultIfEmpty(1000).Max() + 1;
                    var share = group.Sum(l => l.UnitPrice * l.Units) / total;
                    var order = new Order
                    {
                        Number = number,
                        UserId = u.Id,
                        Type = tickets ? "TICKET" : "PRODUCT",
                        Created = DateTime.Now,
                        // When it starts moving: once paid online, at a scheduled slot, on a later pickup day, or now.
                        StartAt = DateTime.Now,
                        Lines = group,
                        Payments = payments.Select(p => new OrderPayment { IdPaymentType = p.IdPaymentType, TotalAmount = Math.Round(p.TotalAmount * share, 2) }).ToList(),
                        City = city,
                        AddressId = address?.Id ?? 0,
                        StoreId = (int)(store?.Id ?? 0),
                        IsPickup = store != null,
                        DatePickUp = r.DatePickUp,
                        PickupCode = store != null ? db.NewCode(6) : null,
                        SadOrder = "SAD" + number,
                        BillingId = r.IdBilling,
                        ContactNumber = r.ContactNumber,
                        Reference = r.OptionalReference,
                        IsProg = r.IsProg,
                        HourProg = r.HourProg,
                        PromCode = r.PromCode,
                        PostDelivery = r.PostDelivery || group == elsewhere,
                        HasPrescription = prescription,
                        GatewayId = charge?.Id
                    };
                    if (r.IsProg && TimeSpan.TryParse(r.HourProg, out var slot))
                        order.StartAt = DateTime.Today + slot < DateTime.Now ? DateTime.Today.AddDays(1) + slot : DateTime.Today + slot;
                    if (store != null && r.DatePickUp.Value.Date > DateTime.Today) order.StartAt = r.DatePickUp.Value.Date + hours.Begin;
                    if (charge != null) order.StartAt = null;
                    db.Orders.Add(order);
                    made.Add(order);
                }
                if (charge != null)
                {
                    charge.Reference = string.Join(",", made.Select(m => m.Number));
                    db.Charges.Add(charge);
                }
                foreach (var order in made) Loyalty.Record(db, u, order, store?.Name ?? "Tienda en línea");
                foreach (var line in lines.Where(l => !tickets))
                    Take(db.Product(line.Barcode), city, line.Units);
                var ordered = lines.Select(l => l.Barcode).ToHashSet();
                (tickets ? u.TicketCart : u.Cart).RemoveAll(l => ordered.Contains(l.Barcode));
                var stat = made.Count == 1 ? $"Pedido {made[0].Number} recibido" : $"Pedidos {string.Join(" y ", made.Select(m => m.Number))} recibidos";
                return Results.Ok(Answer(ctx, made, stat, true, false, false, ok, null, null, notCity));
            }).Secure(db);

            // After the gateway page: the orders of the user's charge are confirmed once the gateway approved it.
            app.MapPost("/api/Order/DeliveryOrderConfirmation", (CheckoutReq r, HttpContext ctx) =>
            {
                var id = r.idLiga ?? r.referenciaPayment;
                var charge = db.Charges.FirstOrDefault(c => c.Id == id && c.UserId == ctx.Me().Id && c.Kind == "order");
                var paid = charge == null ? new List<Order>() : db.Orders.Where(o => o.GatewayId == charge.Id).ToList();
                if (paid.Count == 0)
                    return Results.Ok(new { Success = false, Messages = "Liga de pago no válida.", Result = Answer(ctx, paid, "ERROR: la liga de pago no es válida.") });
                if (charge.Answer != "Aprobado")
                    return Results.Ok(new { Success = true, Messages = "", Result = Answer(ctx, new List<Order>(), "ERROR: el banco no aprobó el pago.") });
                var stat = paid.Count == 1 ? $"Pedido {paid[0].Number} pagado" : $"Pedidos {string.Join(" y ", paid.Select(m => m.Number))} pagados";
                return Results.Ok(new { Success = true, Messages = "", Result = Answer(ctx, paid, stat) });
            }).Secure(db);

            app.MapGet("/api/Order/GetOrders", (long User_Id, HttpContext ctx) =>
                !ctx.Owns(User_Id) ? Db.Forbidden()
                : Results.Ok(db.Orders.Where(o => o.UserId == User_Id).OrderByDescending(o => o.Created).Select(o => OrderJson(db, o, ctx)))).Secure(db);

            app.MapGet("/api/Order/GetOrder", (long User_Id, int Order_Number, HttpContext ctx) =>
            {
                if (!ctx.Owns(User_Id)) return Db.Forbidden();
                var o = db.Orders.FirstOrDefault(x => x.Number == Order_Number && x.UserId == User_Id);
                if (o == null) return Db.NotFound("Pedido no encontrado.");
                return Results.Ok(new
                {
                    Order_Number = (long)o.Number,
                    User_Id = o.UserId,
                    PurchaseDate = new DateTimeOffset(o.Created),
                    DeliveryDate = Completed(o),
                    IdPaymentType = o.Payments.Select(p => (int?)p.IdPaymentType).FirstOrDefault(),
                    IdAddress = o.AddressId,
                    IdBankCard = (int?)null,
                    IdBilling = o.BillingId == 0 ? (int?)null : o.BillingId,
                    products = o.Lines.Select(l => DetailProduct(db, o, l, ctx)).ToList(),
                    TaxAmount = o.Tax,
                    Subtotal = o.Total - o.Tax,
                    Total = (long)Math.Round(o.Total),
                    o.SadOrder,
                    Status = Status(o),
                    Discount = 0,
                    PrescriptionImage1 = "",
                    PrescriptionImage2 = "",
                    o.IsRated,
                    Rating = RatingJson(o),
                    OrderTrackingURL = Db.Url(ctx, "track/" + o.Number)
                });
            }).Secure(db);

            // Home asks for this on every start, signed in or not: a caller with no token gets no orders, a wrong token 401.
            app.MapGet("/api/Order/GetClientOrdersInfo", (HttpContext ctx) =>
            {
                string token = ctx.Request.Headers.Authorization.ToString().Replace("Bearer", "").Trim();
                var user = db.Authenticate(ctx);
                if (user == null && token.Length > 0) return Db.Unauthorized();
                var mine = db.Orders.Where(o => user != null && o.UserId == user.Id).OrderByDescending(o => o.Created).ToList();
                // In process first; an order delivered in the last ten minutes still shows (the app hides it after that).
                var shown = mine.Where(o => Status(o) != "Entregado")
                    .Concat(mine.Where(o => Completed(o) > DateTime.Now.AddMinutes(-10)));
                var last = mine.Where(o => Completed(o) != null).OrderByDescending(Completed).FirstOrDefault();
                return Results.Ok(new
                {
                    Success = true,
                    Messages = "",
                    Result = new
                    {
                        OrdersInProcess = shown.Select(o => new
                        {
                            OrderNumber = o.Number.ToString(),
                            Status = Status(o),
                            o.PickupCode,
                            o.SadOrder,
                            CompletedDate = Completed(o),
                            OrderTrackingURL = Db.Url(ctx, "track/" + o.Number)
                        }).ToList(),
                        LastOrderRatingStatus = last == null ? null : new { OrderNumber = (long)last.Number, IsRated = last.IsRated || last.RatingSkipped }
                    }
                });
            });

            // POST: the customer closed the rating (Qualification -100); PUT: the customer rated.
            app.MapPost("/api/Rating", (RatingReq r, HttpContext ctx) => Rate(db, ctx, r, skip: true)).Secure(db);
            app.MapPut("/api/Rating", (RatingReq r, HttpContext ctx) => Rate(db, ctx, r, skip: false)).Secure(db);

            app.MapGet("/api/jelp/ImHere", (string folio, HttpContext ctx) =>
            {
                var o = db.Orders.FirstOrDefault(x => x.SadOrder == folio?.Trim() && x.UserId == ctx.Me().Id);
                string fail = null;
                if (o == null) fail = "Pedido no encontrado.";
                else if (!o.IsPickup) fail = "El pedido no es para recoger en sucursal.";
                else if (Status(o) != "En camino") fail = Status(o) == "Entregado" ? "El pedido ya fue entregado." : "Tu pedido aún no está listo para recoger.";
                if (fail != null) return Results.Ok(new { Result = fail, Success = false, Messages = new[] { fail } });
                o.ImHereAt = DateTime.Now;
                var store = db.Seed.Stores.FirstOrDefault(s => s.Id == o.StoreId);
                var done = $"Avisamos a {store?.Name ?? "la sucursal"} que llegaste. Código de entrega: {o.PickupCode}.";
                return Results.Ok(new { Result = done, Success = true, Messages = new[] { done } });
            }).Secure(db);

            app.MapGet("/api/Collaborator/GetCollaboratorCredit", (int collaboratorNumber, HttpContext ctx) =>
            {
                var u = ctx.Me();
                if (collaboratorNumber != 0 && (u.Role != "Employee" || u.EmployeeNumber != collaboratorNumber))
                    return Results.Ok(new { Result = 0m, Success = false, Message = "El número de colaborador no corresponde a tu cuenta." });
                return Results.Ok(new { Result = collaboratorNumber == 0 ? 0m : Credit(db, u), Success = true, Message = "" });
            }).Secure(db);

            // The tracking page the app opens in a web view.
            app.MapGet("/track/{number:int}", (int number) =>
            {
                var o = db.Orders.FirstOrDefault(x => x.Number == number);
                if (o == null) return Results.Content("<html><body><h1>Pedido no encontrado</h1></body></html>", "text/html; charset=utf-8", null, 404);
                var steps = string.Join("", Steps.Select((s, i) => $"<li>{(i <= StepIndex(o) ? "&#10003; " : "")}{s}</li>"));
                return Results.Content($"<html><head><title>Pedido {o.Number}</title></head><body><h1>Pedido {o.Number}</h1>" +
                    $"<p>Estado: {Status(o)}</p><ol>{steps}</ol></body></html>", "text/html; charset=utf-8");
            });
        }

        static object DetailProduct(Db db, Order o, OrderLine l, HttpContext ctx)
        {
            var p = db.Product(l.Barcode);
            var e = o.Type == "TICKET" ? db.Seed.Events.FirstOrDefault(x => x.Barcode == l.Barcode) : null;
            return new
            {
                Bar_Code = l.Barcode,
                Category = e != null ? "boletos" : db.CategoryName(p?.CategoryId ?? 0, Db.Lang(ctx)),
                Units = (long)l.Units,
                UnitPrice = (long)Math.Round(l.UnitPrice),
                Description = e?.Name ?? p?.Description,
                Discount = 0L,
                TaxAmount = l.Tax * l.Units,
                Subtotal = (l.UnitPrice - l.Tax) * l.Units,
                Name = e?.Name ?? p?.Name,
                ShortDescription = e?.EventPlace ?? p?.ShortDescription,
                LongDescription = e?.Description ?? p?.LongDescription,
                Antibiotic = (long)(p?.Antibiotic ?? 0),
                Alcoholic = (long)(p?.Alcoholic ?? 0),
                Cigarette = (long)(p?.Cigarette ?? 0),
                ActiveSubstance = string.IsNullOrEmpty(p?.ActiveSubstance) ? "N/A" : p.ActiveSubstance,
                GrossPrice = (long)Math.Round(e?.Price ?? p?.Price ?? l.UnitPrice),
                GeneralDiscount = (long)Math.Round(p == null ? 0 : p.Price - p.GeneralPrice),
                GeneralPrice = (long)Math.Round(e?.Price ?? p?.GeneralPrice ?? l.UnitPrice),
                Image = Db.ImageUrl(ctx, (e != null ? "events/" : "products/") + l.Barcode),
                Status = p?.Status ?? "A",
                Prescription = p?.Prescription ?? false,
                EmployeeDiscount = p == null ? 0 : p.GeneralPrice - l.UnitPrice,
                EmployeeNetPrice = l.UnitPrice,
                TRCustomerPoints = Math.Round(l.UnitPrice * db.ConfigNumber("PointsPercent", 3) / 100, 2),
                TREmployeePoints = (long?)null,
                ProductCategory = e != null ? "11 BOLETOS" : db.Category(p?.CategoryId ?? 0)?.Code,
                OutOfStock = p != null && p.TotalStock <= 0
            };
        }

        static IResult Rate(Db db, HttpContext ctx, RatingReq r, bool skip)
        {
            var o = db.Orders.FirstOrDefault(x => x.Number == r.OrderNumber && x.UserId == ctx.Me().Id);
            string fail = null;
            if (o == null) fail = "Pedido no encontrado.";
            else if (Status(o) != "Entregado") fail = "Solo puedes calificar pedidos entregados.";
            else if (o.IsRated) fail = "Este pedido ya fue calificado.";
            else if (!skip && (r.Qualification < 1 || r.Qualification > 5)) fail = "La calificación debe ser de 1 a 5 estrellas.";
            else if (!skip && string.IsNullOrWhiteSpace(r.Comments)) fail = "Escribe un comentario.";
            if (fail != null) return Results.Ok(new { Success = false, Messages = new[] { fail }, Result = false });
            if (skip) o.RatingSkipped = true;
            else
            {
                o.Qualification = r.Qualification;
                o.Comments = r.Comments.Trim();
                o.RatedAt = DateTime.Now;
            }
            return Results.Ok(new { Success = true, Messages = new[] { skip ? "Calificación omitida." : "Gracias por tu calificación." }, Result = true });
        }
    }
}
