// Stand-in for the loyalty services behind the shop's API (ORBIS loyalty card, CDSO medicine programmes,
// alliances), not reachable here: seeded cards linked to a user when number, phone and birth date match; balances
// and movements that orders paid with points lower; short-lived digital codes; new virtual cards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ShopApi
{
    public class CardValidateReq
    {
        public string Card { get; set; }
        public string Phone { get; set; }
        public string Birthdate { get; set; }
        public string Email { get; set; }
        public long IdClient { get; set; }
    }

    public class CardReq
    {
        public string Card { get; set; }
        public string CardNumber { get; set; }
        public string Number => string.IsNullOrWhiteSpace(Card) ? CardNumber?.Trim() : Card.Trim();
    }

    public class AffiliationReq
    {
        public string cardName { get; set; }
        public string cardLastName { get; set; }
        public string cardBirthDate { get; set; }
        public int cardGender { get; set; }
        public string cardEmail { get; set; }
        public string cardPhone { get; set; }
        public string cardCellPhone { get; set; }
        public string cardZipCode { get; set; }
        public long idClient { get; set; }
    }

    public static class Loyalty
    {
        static readonly TimeSpan CodeLifetime = TimeSpan.FromMinutes(5);

        public static LoyaltyCardRec Card(Db db, string number) =>
            db.Seed.LoyaltyCards.FirstOrDefault(c => c.Card == number?.Trim());

        static object Balance(LoyaltyCardRec c) => new
        {
            Transactionid = Guid.NewGuid().ToString("N").Substring(0, 12),
            c.Card,
            CardBalance = c.Balance,
            Cardbalancesheet = c.Movements.OrderByDescending(m => m.Date).Select(m => new
            {
                Transactiondate = m.Date,
                Storename = m.Store,
                m.Invoice,
                Pointearned = (float)m.Earned,
                Pointsredeem = (float)m.Redeemed
            }),
            Errorid = 0L,
            Message = "",
            Operationdate = DateTime.Now
        };

        /// <summary>An order of a card holder: the points it pays with are taken off, the points it earns are added.</summary>
        public static void Record(Db db, User u, Order o, string store)
        {
            var card = Card(db, u.LoyaltyCard);
            if (card == null) return;
            var redeemed = o.Payments.Where(p => p.IdPaymentType == Orders.LoyaltyPoints).Sum(p => p.TotalAmount);
            var earned = Math.Round((o.Total - redeemed) * db.ConfigNumber("PointsPercent", 3) / 100, 2);
            card.Balance += earned - redeemed;
            card.Movements.Add(new MovementRec { Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm"), Store = store, Invoice = "P" + o.Number, Earned = earned, Redeemed = redeemed });
        }

        public static void MapLoyalty(this IEndpointRouteBuilder app, Db db)
        {
            app.MapPost("/api/ORBIS/GetCardValidate", (CardValidateReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.IdClient)) return Db.Forbidden();
                var u = ctx.Me();
                var card = Card(db, r.Card);
                string fail = null;
                var phone = Text.Digits(r.Phone);
                if (card == null) fail = "La tarjeta no existe.";
                else if (phone.Length < 10 || !Text.Digits(card.Phone).EndsWith(phone.Substring(phone.Length - 10))
                         || Text.ParseDate(card.BirthDate) != Text.ParseDate(r.Birthdate))
                    fail = "El teléfono o la fecha de nacimiento no coinciden con la tarjeta.";
                else if (db.Users.Any(x => x.LoyaltyCard == card.Card && x.Id != u.Id && !x.Deleted)) fail = "La tarjeta ya está vinculada a otra cuenta.";
                // A refused card is a 400 {"Message"}: the app lets GetCardValidate's 400 through and shows its Message.
                if (fail != null)
                    return Db.Bad(fail);
                // The next token carries the card in its GalnoVia claim.
                u.LoyaltyCard = card.Card;
                return Results.Ok(new
                {
                    Success = true,
                    Messages = "",
                    Result = new { Transactionid = Guid.NewGuid().ToString("N").Substring(0, 12), card.Card, Cardbalance = (float)card.Balance, Errorid = 0, Message = "Tarjeta vinculada.", Operationdate = DateTime.Now }
                });
            }).Secure(db);

            app.MapPost("/api/ORBIS/GetCardBalanceSheet", (CardReq r, HttpContext ctx) =>
            {
                var card = Card(db, r.Number);
                if (card == null || ctx.Me().LoyaltyCard != card.Card)
                    return Results.Ok(new { Success = false, Messages = "La tarjeta no está vinculada a tu cuenta.", Result = (object)null });
                return Results.Ok(new { Success = true, Messages = "", Result = Balance(card) });
            }).Secure(db);

            app.MapPost("/api/ORBIS/GetDigitalCardCode", (CardReq r, HttpContext ctx) =>
            {
                var card = Card(db, r.Number);
                if (card == null || ctx.Me().LoyaltyCard != card.Card)
                    return Results.Ok(new { Result = (string)null, Success = false, Messages = "La tarjeta no está vinculada a tu cuenta." });
                if (card.Code == null || card.CodeUntil < DateTime.Now)
                {
                    card.Code = db.NewCode(6);
                    card.CodeUntil = DateTime.Now + CodeLifetime;
                }
                return Results.Ok(new { Result = card.Code, Success = true, Messages = $"Código válido hasta las {card.CodeUntil:HH:mm}." });
            }).Secure(db);

            // No token is sent here (the app declares none); the new card is linked to idClient when that account has none.
            app.MapPost("/api/ORBIS/GetCardAffiliationVirtual", (AffiliationReq r) =>
            {
                var problems = new List<string>();
                if (string.IsNullOrWhiteSpace(r.cardName)) problems.Add("El nombre es obligatorio.");
                if (string.IsNullOrWhiteSpace(r.cardLastName)) problems.Add("El apellido es obligatorio.");
                var birth = Text.ParseDate(r.cardBirthDate);
                if (birth == null || birth.Value.Year <= 1900) problems.Add("La fecha de nacimiento no es válida.");
                if (string.IsNullOrWhiteSpace(r.cardEmail) || !Regex.IsMatch(r.cardEmail.Trim(), Accounts.EmailPattern)) problems.Add("El correo electrónico no es válido.");
                var phone = Text.Digits(string.IsNullOrEmpty(r.cardCellPhone) ? r.cardPhone : r.cardCellPhone);
                if (phone.Length < 10) problems.Add("El teléfono debe tener 10 dígitos.");
                if (problems.Count > 0)
                    return Results.Ok(new { Success = false, Messages = problems, Result = new { Transactionid = "", Card = (string)null, Errorid = 1, Message = problems[0], Operationdate = DateTime.Now, Xml = "", IsLinked = false } });
                string number;
                do number = "7000" + db.NewCode(6) + db.NewCode(6); while (Card(db, number) != null);
                db.Seed.LoyaltyCards.Add(new LoyaltyCardRec
                {
                    Card = number,
                    Phone = phone,
                    BirthDate = birth.Value.ToString("yyyyMMdd"),
                    Name = $"{r.cardName.Trim()} {r.cardLastName.Trim()}"
                });
                var user = db.UserById(r.idClient);
                var linked = user != null && !user.Deleted && string.IsNullOrEmpty(user.LoyaltyCard);
                if (linked) user.LoyaltyCard = number;
                return Results.Ok(new
                {
                    Success = true,
                    Messages = new[] { "Tu Tarjeta Cliente virtual fue creada." },
                    Result = new { Transactionid = Guid.NewGuid().ToString("N").Substring(0, 12), Card = number, Errorid = 0, Message = "Tarjeta creada.", Operationdate = DateTime.Now, Xml = "", IsLinked = linked }
                });
            });

            app.MapGet("/api/CDSO/GetCDSO", (HttpContext ctx) => Results.Ok(db.Seed.Programmes.OrderBy(p => p.Order)
                .Select(p => new { p.Id, p.Name, p.Description, ImageLink = Db.ImageUrl(ctx, "programmes/" + p.Id), p.Order, p.Place }))).Secure(db);

            app.MapPost("/api/CDSO/GetStatementByCard", (CardReq r, HttpContext ctx) =>
            {
                var mine = !string.IsNullOrEmpty(r.Number) && ctx.Me().CdsoCard == r.Number;
                return Results.Ok(new
                {
                    Success = mine,
                    Messages = mine ? "" : "La tarjeta no corresponde a tu cuenta.",
                    Result = new
                    {
                        Details = mine ? db.Seed.Statements.Where(s => s.Card == r.Number).OrderByDescending(s => s.Date)
                            .Select(s => new { s.Date, s.Pharmacy, s.Code, s.Presentation, s.PurchasedParts, s.GiftsGiven, s.DiscountsAmount, s.DiscountsPercentage, s.GiftsEarrings })
                            .ToList<object>() : new List<object>(),
                        IsError = !mine,
                        Message = mine ? "" : "La tarjeta no corresponde a tu cuenta."
                    }
                });
            }).Secure(db);

            app.MapGet("/api/Alliances/GetAlliances", (HttpContext ctx) => Results.Ok(Catalogue.Alliances(db, ctx))).Secure(db);
        }
    }
}
