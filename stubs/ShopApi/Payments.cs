// Stand-in for the bill-payment and top-up switch behind the shop's API, and for the payment gateway (a billing
// service) whose page the app opens in its HybridWebView; none reachable here. The gateway page answers with the
// CheckoutReponse JSON the page's script would hand to the app, and it answers REJECTED (unpaid) unless a test
// approves: POST /gateway/test/approve/{id} (that charge) or /gateway/test/approve/all (every charge from then on);
// POST /gateway/test/reset undoes "all".
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ShopApi
{
    public class BalanceReq
    {
        public int Emisor { get; set; }
        public decimal Commission { get; set; }
        public string Ref1 { get; set; }
        public long CustomerId { get; set; }
    }

    public class PayReq
    {
        public long CustomerId { get; set; }
        public int Emisor { get; set; }
        public decimal Amount { get; set; }
        public decimal Commission { get; set; }
        public string Ref1 { get; set; }
        public string Operator { get; set; }
        public int ServicePayId { get; set; }
        public string RequestId { get; set; }
        public ConfirmationReq Confirmation { get; set; }
    }

    public class ConfirmationReq
    {
        public string nbResponse { get; set; }
        public string Referencia { get; set; }
    }

    public static class Payments
    {
        static BillRec Bill(Db db, int emisor, string reference) =>
            db.Seed.Bills.FirstOrDefault(b => b.Emisor == emisor && b.Reference == reference?.Trim());

        static object BillerJson(BillerRec b, HttpContext ctx) => new
        {
            b.Id, b.Name, b.Description,
            ImageLink = Db.ImageUrl(ctx, "billers/" + b.Id), LogoLink = Db.ImageUrl(ctx, "billers/" + b.Id + "-logo"),
            b.Order, b.Strlength, b.TranType, b.Emisor, b.Commision, b.ReqConfirm, b.Tax, b.Type, b.Operator, b.EntryMode, b.Sku,
            Ticket = ""
        };

        /// <summary>Records an approved payment once per RequestId; a second call answers the first answer again.</summary>
        static (bool Ok, string Message, object Result) Record(Db db, HttpContext ctx, PayReq r, string type)
        {
            var payment = db.ServicePayments.FirstOrDefault(p => p.RequestId == r.RequestId?.Trim());
            if (payment == null || payment.UserId != ctx.Me().Id || payment.Biller.Type != type)
                return (false, "La solicitud de pago no existe.", null);
            if (payment.Answer != null) return (true, "Pago registrado.", payment.Answer);
            if (payment.Biller.Emisor != r.Emisor || payment.Ref1 != r.Ref1?.Trim() || payment.Amount != r.Amount)
                return (false, "Los datos del pago no coinciden con la solicitud.", null);
            var charge = db.Charges.FirstOrDefault(c => c.Id == payment.RequestId);
            if (charge?.Answer != "Aprobado") return (false, "El banco no aprobó el pago.", null);
            payment.Folio = Math.Max(500000, db.ServicePayments.Max(p => p.Folio)) + 1;
            var bill = Bill(db, payment.Biller.Emisor, payment.Ref1);
            if (bill != null) bill.Paid += payment.Amount;
            var ticket = $"{payment.Biller.Name} ref {payment.Ref1} importe {payment.Amount:0.00} folio {payment.Folio} aut {charge.Authorization}";
            payment.Answer = new
            {
                Id = payment.Folio,
                CodigoRespuesta = 0L,
                MsgRespuesta = "Transacción exitosa",
                Referencia1 = payment.Ref1,
                Referencia2 = payment.Biller.Operator ?? "",
                Referencia3 = payment.RequestId,
                Importe = (long)Math.Round(payment.Amount),
                Comision = (long)payment.Biller.Commision,
                Trace = payment.Folio,
                payment.Folio,
                Authorization = long.Parse(charge.Authorization),
                MsgTicket = ticket,
                MsgResponse = "Aprobada",
                info1 = payment.Biller.Name,
                info2 = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                info3 = ""
            };
            Console.WriteLine($"[service-payment] {ticket}");
            return (true, "Pago registrado.", payment.Answer);
        }

        public static void MapPayments(this IEndpointRouteBuilder app, Db db)
        {
            app.MapGet("/api/ServicePay/GetServicePayImg", (HttpContext ctx) => Results.Ok(new
            {
                Success = true,
                Messages = "",
                Result = db.Seed.ServiceTiles.OrderBy(t => t.Order).Select(t => new
                {
                    t.Id, t.Description, ImageLink1 = Db.ImageUrl(ctx, "services/" + t.Id), ImageLink2 = Db.ImageUrl(ctx, "services/" + t.Id + "-2"),
                    t.Order, Language = Db.Lang(ctx), t.DeepLink
                })
            })).Secure(db);

            app.MapGet("/api/ServicePay/GetServicesLandPage", (string type, HttpContext ctx) =>
                Results.Ok(db.Seed.Billers.Where(b => string.Equals(b.Type, type, StringComparison.OrdinalIgnoreCase)).OrderBy(b => b.Order).Select(b => BillerJson(b, ctx)))).Secure(db);

            app.MapPost("/api/ServicePay/GetBalanceServicePay", (BalanceReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.CustomerId)) return Db.Forbidden();
                var biller = db.Seed.Billers.FirstOrDefault(b => b.Emisor == r.Emisor && b.Type == "Service");
                if (biller == null) return Db.Bad("El servicio no existe.");
                var reference = r.Ref1?.Trim() ?? "";
                var bill = Bill(db, r.Emisor, reference);
                // Only a biller whose EntryMode is "Line" has a balance to give; the customer types the others' amount.
                var pending = bill == null || biller.EntryMode != "Line" ? 0 : bill.Amount - bill.Paid;
                string fail = null;
                if (reference.Length == 0 || (biller.Strlength > 0 && reference.Length > biller.Strlength)) fail = "La referencia no es válida.";
                else if (biller.EntryMode == "Line" && bill == null) fail = "No encontramos un adeudo con esa referencia.";
                else if (biller.EntryMode == "Line" && pending <= 0) fail = "La referencia no tiene saldo pendiente.";
                var message = fail ?? (biller.EntryMode == "Line" ? "Adeudo encontrado." : "Referencia válida; captura el monto a pagar.");
                return Results.Ok(new
                {
                    Success = true,
                    Messages = "",
                    Result = new
                    {
                        CodigoRespuesta = fail == null,
                        MsgRespuesta = message,
                        Ref1 = reference,
                        Folio = 0L,
                        MsgResponse = message,
                        MsgTicket = "",
                        Authorization = "",
                        Saldo = new
                        {
                            Emisor = biller.Emisor.ToString(),
                            SaldoFactura = fail == null ? pending : 0,
                            SaldoActual = (float)(fail == null ? pending : 0),
                            SaldoTotal = (float)(fail == null ? pending + biller.Commision : 0),
                            Comision = (float)biller.Commision,
                            Cargo = 0L,
                            Contrato = bill?.Contract ?? "",
                            Cliente = bill?.Customer ?? ""
                        }
                    }
                });
            }).Secure(db);

            app.MapPost("/api/ServicePay/GetPaymentUrl", (PayReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.CustomerId)) return Db.Forbidden();
                var biller = db.Seed.Billers.FirstOrDefault(b => b.Id == r.ServicePayId && b.Emisor == r.Emisor);
                if (biller == null) return Db.Bad("El servicio no existe.");
                var reference = r.Ref1?.Trim() ?? "";
                if (r.Amount <= 0) return Db.Bad("El monto debe ser mayor a cero.");
                if (biller.Type == "Prepaid")
                {
                    if (Text.Digits(reference).Length != 10 || reference.Length != 10) return Db.Bad("El número telefónico debe tener 10 dígitos.");
                    if (!decimal.TryParse(biller.Description.Split('-').Last(), out var amount) || amount != r.Amount) return Db.Bad("El monto no corresponde a la recarga elegida.");
                }
                else
                {
                    if (reference.Length == 0 || (biller.Strlength > 0 && reference.Length > biller.Strlength)) return Db.Bad("La referencia no es válida.");
                    var bill = Bill(db, biller.Emisor, reference);
                    if (biller.EntryMode == "Line" && (bill == null || bill.Amount - bill.Paid != r.Amount)) return Db.Bad("El monto no corresponde al adeudo de la referencia.");
                }
                var charge = new GatewayCharge
                {
                    Id = Guid.NewGuid().ToString("N"),
                    Kind = "service",
                    Amount = r.Amount + biller.Commision,
                    Reference = $"{biller.Name} {reference}",
                    UserId = ctx.Me().Id,
                    Created = DateTime.Now
                };
                db.Charges.Add(charge);
                db.ServicePayments.Add(new ServicePayment { RequestId = charge.Id, UserId = charge.UserId, Biller = biller, Ref1 = reference, Amount = r.Amount });
                return Results.Ok(new { PaymentUrl = Db.Url(ctx, "gateway/checkout/" + charge.Id), RequestId = charge.Id });
            }).Secure(db);

            app.MapPost("/api/ServicePay/SendServicePay", (PayReq r, HttpContext ctx) =>
            {
                var (ok, message, result) = Record(db, ctx, r, "Service");
                return Results.Ok(new { Success = ok, Messages = new[] { message }, Result = result });
            }).Secure(db);

            app.MapPost("/api/ServicePay/SendServicePrePay", (PayReq r, HttpContext ctx) =>
            {
                var (ok, message, result) = Record(db, ctx, r, "Prepaid");
                return Results.Ok(new { Success = ok, Messages = message, Result = result });
            }).Secure(db);

            // ---- the payment gateway stand-in ----

            // The checkout page: what its script hands to the app. Rejected unless a test approved the charge.
            app.MapGet("/gateway/checkout/{id}", (string id) =>
            {
                var charge = db.Charges.FirstOrDefault(c => c.Id == id);
                if (charge == null)
                    return Results.Ok(new { success = false, nbResponse = "Liga de pago no válida", referencia = "error" });
                if (charge.Answer != "Aprobado")
                {
                    var approved = charge.Approve || db.ApproveAllCharges;
                    charge.Answer = approved ? "Aprobado" : "Rechazado";
                    if (approved)
                    {
                        charge.Authorization = db.NewCode(6);
                        // An order paid by card starts moving once the charge is approved.
                        foreach (var o in db.Orders.Where(o => o.GatewayId == charge.Id && o.StartAt == null)) o.StartAt = DateTime.Now;
                    }
                    Console.WriteLine($"[gateway] charge={charge.Id} amount={charge.Amount:0.00} answer={charge.Answer}");
                }
                var user = db.UserById(charge.UserId);
                return Results.Ok(new
                {
                    success = charge.Answer == "Aprobado",
                    nuAut = charge.Authorization ?? "",
                    operacion = charge.Id.Substring(0, 10),
                    fecha = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"),
                    marca = "VISA",
                    tpTdc = "C",
                    nbResponse = charge.Answer,
                    sucursal = "01",
                    empresa = "GALSA",
                    referencia = charge.Reference,
                    referenciaPayment = charge.Id,
                    nbMoneda = "MXN",
                    cdEmpresa = "GALSA01",
                    urlTokenId = "",
                    idLiga = charge.Id,
                    email = user?.Email ?? ""
                });
            });

            // For tests only: make the gateway approve one charge, or every charge from now on.
            app.MapPost("/gateway/test/approve/{id}", (string id) =>
            {
                if (id == "all")
                {
                    db.ApproveAllCharges = true;
                    return Results.Ok(new { Message = "Every charge is approved from now on." });
                }
                var charge = db.Charges.FirstOrDefault(c => c.Id == id);
                if (charge == null) return Db.NotFound("Charge not found.");
                charge.Approve = true;
                return Results.Ok(new { Message = "The charge is approved when its page is next opened." });
            });

            app.MapPost("/gateway/test/reset", () =>
            {
                db.ApproveAllCharges = false;
                return Results.Ok(new { Message = "Charges are rejected unless approved one by one." });
            });
        }
    }
}
