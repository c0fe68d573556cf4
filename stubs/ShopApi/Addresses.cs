// Stand-in for the shop's address, invoicing-data and bank-card services, and for the maps geocoding web service
// that AddressService calls (none reachable here): per-user records with server-assigned ids, and place search /
// reverse geocoding answered from the table of places in seed.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ShopApi
{
    public class AddressReq
    {
        public int Id { get; set; }
        public long User_Id { get; set; }
        public string Street { get; set; }
        public string Exterior_Number { get; set; }
        public string Interior_Number { get; set; }
        public string Suburb { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Reference { get; set; }
        public string Alias { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public bool Default_Address { get; set; }
    }

    public class BillingReq
    {
        public int Billing_Id { get; set; }
        public long User_Id { get; set; }
        public string Name { get; set; }
        public string Business_Name { get; set; }
        public string Rfc { get; set; }
        public string Street { get; set; }
        public string Exterior_Number { get; set; }
        public string Interior_Number { get; set; }
        public string Suburb { get; set; }
        public string Between_Street1 { get; set; }
        public string Between_Street2 { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Email { get; set; }
        public bool Default_Address { get; set; }
        public string RfcType { get; set; }
    }

    public class BankCardReq
    {
        public long User_Id { get; set; }
        public string Card_Number { get; set; }
        public string Name_Card { get; set; }
        public string Phone_Number { get; set; }
        public string Expiration_Month { get; set; }
        public string Expiration_Year { get; set; }
        public string Street { get; set; }
        public string Exterior_Number { get; set; }
        public string Interior_Number { get; set; }
        public string Suburb { get; set; }
        public string Zip_Code { get; set; }
        public string City { get; set; }
        public string State { get; set; }
    }

    public static class Addresses
    {
        static Dictionary<string, string[]> Required(params (string Field, string Value)[] fields) =>
            fields.Where(f => string.IsNullOrWhiteSpace(f.Value)).ToDictionary(f => f.Field, f => new[] { $"El campo {f.Field} es obligatorio." });

        static bool Luhn(string digits)
        {
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                var d = digits[digits.Length - 1 - i] - '0';
                if (i % 2 == 1) d = d * 2 > 9 ? d * 2 - 9 : d * 2;
                sum += d;
            }
            return sum % 10 == 0;
        }

        /// <summary>The place whose street, number, suburb, zip code and city best appear in the text (at least two of them).</summary>
        static PlaceRec Find(Db db, string text)
        {
            var query = " " + Regex.Replace(Text.Norm(text), @"[^\w]+", " ") + " ";
            return db.Seed.Places
                .Select(p => (p, score: new[] { p.Street, p.Number, p.Suburb, p.ZipCode, p.City }
                    .Count(f => !string.IsNullOrEmpty(f) && query.Contains(" " + Regex.Replace(Text.Norm(f), @"[^\w]+", " ").Trim() + " "))))
                .Where(x => x.score >= 2).OrderByDescending(x => x.score).Select(x => x.p).FirstOrDefault();
        }

        /// <summary>
        /// Google sizes the viewport to fit each result. Here it is always a fixed box reaching
        /// 0.0013 degrees of latitude and longitude on each side of the point.
        /// </summary>
        static object Geometry(double lat, double lng) => new
        {
            location = new { lat, lng },
            viewport = new { northeast = new { lat = lat + 0.0013, lng = lng + 0.0013 }, southwest = new { lat = lat - 0.0013, lng = lng - 0.0013 } }
        };

        static object AddressJson(Address a) => new
        {
            a.Id, IdClient = a.UserId, a.Street, a.Number, a.Interior, a.Suburb, a.ZipCode, a.City, a.State,
            a.Latitude, a.Longitude, a.Reference, a.Alias, a.DefaultAddress
        };

        static IResult SaveAddress(Db db, HttpContext ctx, AddressReq r, bool update)
        {
            if (!ctx.Owns(r.User_Id)) return Db.Forbidden();
            var errors = Required(("Street", r.Street), ("Exterior_Number", r.Exterior_Number), ("Suburb", r.Suburb),
                ("ZipCode", r.ZipCode), ("City", r.City), ("State", r.State));
            if (!errors.ContainsKey("ZipCode") && !Regex.IsMatch(r.ZipCode.Trim(), @"^\d{5}$")) errors["ZipCode"] = new[] { "El código postal debe tener 5 dígitos." };
            if (errors.Count > 0) return Db.Bad("La solicitud no es válida.", errors);
            var mine = db.Addresses.Where(a => a.UserId == r.User_Id).ToList();
            var address = update ? mine.FirstOrDefault(a => a.Id == r.Id) : new Address { Id = db.Addresses.Select(a => a.Id).DefaultIfEmpty(0).Max() + 1, UserId = r.User_Id };
            if (address == null) return Db.Bad("La dirección no existe.");
            // Without coordinates the address is placed through the maps table, as the app would have done.
            var place = r.Latitude.HasValue && r.Longitude.HasValue ? null : Find(db, $"{r.Street} {r.Exterior_Number} {r.Suburb} {r.City} {r.State} {r.ZipCode}");
            address.Street = r.Street.Trim();
            address.Number = r.Exterior_Number.Trim();
            address.Interior = r.Interior_Number?.Trim();
            address.Suburb = r.Suburb.Trim();
            address.ZipCode = r.ZipCode.Trim();
            address.City = r.City.Trim();
            address.State = r.State.Trim();
            address.Latitude = r.Latitude ?? place?.Lat ?? 0;
            address.Longitude = r.Longitude ?? place?.Lng ?? 0;
            address.Reference = r.Reference;
            address.Alias = r.Alias;
            if (!update) db.Addresses.Add(address);
            if (r.Default_Address || mine.Count == 0 || !mine.Any(a => a.DefaultAddress && a != address))
            {
                mine.ForEach(a => a.DefaultAddress = false);
                address.DefaultAddress = true;
            }
            else address.DefaultAddress = false;
            return Results.Ok(true);
        }

        static IResult SaveBilling(Db db, HttpContext ctx, BillingReq r, bool update)
        {
            if (!ctx.Owns(r.User_Id)) return Db.Forbidden();
            var errors = Required(("Name", r.Name), ("Business_Name", r.Business_Name), ("Rfc", r.Rfc), ("Street", r.Street),
                ("Exterior_Number", r.Exterior_Number), ("Suburb", r.Suburb), ("ZipCode", r.ZipCode), ("City", r.City), ("State", r.State),
                ("Email", r.Email), ("RfcType", r.RfcType));
            var type = r.RfcType?.Trim().ToUpperInvariant();
            if (!errors.ContainsKey("RfcType") && type != "MORAL" && type != "FISICA") errors["RfcType"] = new[] { "El tipo de persona debe ser MORAL o FISICA." };
            // RFC: 3 letters (company) or 4 (person), the date yymmdd, and a 3-character check code.
            var rfc = r.Rfc?.Trim().ToUpperInvariant() ?? "";
            if (!errors.ContainsKey("Rfc") && !Regex.IsMatch(rfc, type == "MORAL" ? @"^[A-ZÑ&]{3}\d{6}[A-Z0-9]{3}$" : @"^[A-ZÑ&]{4}\d{6}[A-Z0-9]{3}$"))
                errors["Rfc"] = new[] { "El RFC no es válido." };
            if (!errors.ContainsKey("Email") && !Regex.IsMatch(r.Email.Trim(), Accounts.EmailPattern)) errors["Email"] = new[] { "El correo electrónico no es válido." };
            if (!errors.ContainsKey("ZipCode") && !Regex.IsMatch(r.ZipCode.Trim(), @"^\d{5}$")) errors["ZipCode"] = new[] { "El código postal debe tener 5 dígitos." };
            if (errors.Count > 0) return Db.Bad("La solicitud no es válida.", errors);
            var mine = db.Billings.Where(b => b.IdClient == r.User_Id).ToList();
            var billing = update ? mine.FirstOrDefault(b => b.Id == r.Billing_Id) : new Billing { Id = db.Billings.Select(b => b.Id).DefaultIfEmpty(0).Max() + 1, IdClient = r.User_Id };
            if (billing == null) return Db.Bad("Los datos de facturación no existen.");
            billing.Name = r.Name.Trim();
            billing.BusinessName = r.Business_Name.Trim();
            billing.Rfc = rfc;
            billing.Street = r.Street.Trim();
            billing.Number = r.Exterior_Number.Trim();
            billing.Interior = r.Interior_Number?.Trim();
            billing.Suburb = r.Suburb.Trim();
            billing.BetweenStreet1 = r.Between_Street1?.Trim();
            billing.BetweenStreet2 = r.Between_Street2?.Trim();
            billing.ZipCode = r.ZipCode.Trim();
            billing.City = r.City.Trim();
            billing.State = r.State.Trim();
            billing.Email = r.Email.Trim();
            billing.RfcType = type;
            if (!update) db.Billings.Add(billing);
            if (r.Default_Address || !mine.Any(b => b.DefaultAddress && b != billing))
            {
                mine.ForEach(b => b.DefaultAddress = false);
                billing.DefaultAddress = true;
            }
            else billing.DefaultAddress = false;
            return Results.Ok(true);
        }

        public static void MapAddresses(this IEndpointRouteBuilder app, Db db)
        {
            app.MapGet("/GetStates", () => Results.Ok(db.Seed.States.OrderBy(s => s.Description)));

            app.MapGet("/GetCities", (int State) => Results.Ok(db.Seed.Cities.Where(c => c.IdState == State).OrderBy(c => c.Description)));

            // ---- delivery addresses ----

            app.MapPost("/api/Address/RegisterAddres", (AddressReq r, HttpContext ctx) => SaveAddress(db, ctx, r, false)).Secure(db);

            app.MapPost("/api/Address/UpdateAddress", (AddressReq r, HttpContext ctx) => SaveAddress(db, ctx, r, true)).Secure(db);

            app.MapDelete("/api/Address/DeleteAddress", (long User_Id, int Id, HttpContext ctx) =>
            {
                if (!ctx.Owns(User_Id)) return Db.Forbidden();
                var address = db.Addresses.FirstOrDefault(a => a.Id == Id && a.UserId == User_Id);
                if (address == null) return Db.Bad("La dirección no existe.");
                db.Addresses.Remove(address);
                var next = db.Addresses.FirstOrDefault(a => a.UserId == User_Id);
                if (address.DefaultAddress && next != null) next.DefaultAddress = true;
                return Results.Ok(new { Result = "Dirección eliminada.", Success = true, Messages = new[] { "Dirección eliminada." } });
            }).Secure(db);

            app.MapGet("/api/Address/GetAllAddress", (long User_Id, HttpContext ctx) =>
                !ctx.Owns(User_Id) ? Db.Forbidden()
                : Results.Ok(db.Addresses.Where(a => a.UserId == User_Id).OrderByDescending(a => a.DefaultAddress).ThenBy(a => a.Id).Select(AddressJson))).Secure(db);

            // ---- invoicing (tax) data ----

            app.MapPost("/api/BillingData/RegisterBillingDate", (BillingReq r, HttpContext ctx) => SaveBilling(db, ctx, r, false)).Secure(db);

            app.MapPost("/api/BillingData/UpdateBillingDate", (BillingReq r, HttpContext ctx) => SaveBilling(db, ctx, r, true)).Secure(db);

            app.MapGet("/api/BillingData/GetAllBillingDate", (long User_Id, HttpContext ctx) =>
                !ctx.Owns(User_Id) ? Db.Forbidden()
                : Results.Ok(db.Billings.Where(b => b.IdClient == User_Id).OrderByDescending(b => b.DefaultAddress).ThenBy(b => b.Id))).Secure(db);

            app.MapGet("/api/BillingData/DeleteBillingDate", (int Billing_Id, long User_Id, HttpContext ctx) =>
            {
                if (!ctx.Owns(User_Id)) return Db.Forbidden();
                var billing = db.Billings.FirstOrDefault(b => b.Id == Billing_Id && b.IdClient == User_Id);
                if (billing == null) return Db.Bad("Los datos de facturación no existen.");
                db.Billings.Remove(billing);
                return Results.Ok(new { Result = "Datos de facturación eliminados.", Success = true, Messages = new[] { "Datos de facturación eliminados." } });
            }).Secure(db);

            // ---- bank cards: only the last four digits are kept ----

            app.MapPost("/api/BankCard/RegisterBankCard", (BankCardReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.User_Id)) return Db.Forbidden();
                var errors = Required(("Card_Number", r.Card_Number), ("Name_Card", r.Name_Card), ("Phone_Number", r.Phone_Number),
                    ("Expiration_Month", r.Expiration_Month), ("Expiration_Year", r.Expiration_Year), ("Street", r.Street),
                    ("Exterior_Number", r.Exterior_Number), ("Suburb", r.Suburb), ("Zip_Code", r.Zip_Code), ("City", r.City), ("State", r.State));
                var number = Text.Digits(r.Card_Number);
                if (!errors.ContainsKey("Card_Number") && (number.Length < 15 || number.Length > 16 || !Luhn(number)))
                    errors["Card_Number"] = new[] { "El número de tarjeta no es válido." };
                if (!errors.ContainsKey("Phone_Number") && Text.Digits(r.Phone_Number).Length != 10)
                    errors["Phone_Number"] = new[] { "El número telefónico debe tener 10 dígitos." };
                if (!errors.ContainsKey("Expiration_Month") && !errors.ContainsKey("Expiration_Year"))
                {
                    int.TryParse(r.Expiration_Month, out var month);
                    int.TryParse(r.Expiration_Year, out var year);
                    if (year < 100) year += 2000;
                    var valid = month >= 1 && month <= 12 && year <= 9999;
                    if (!valid || new DateTime(year, month, 1).AddMonths(1) <= DateTime.Today)
                        errors["Expiration_Month"] = new[] { "La fecha de vencimiento no es válida." };
                }
                if (errors.Count > 0) return Db.Bad("La solicitud no es válida.", errors);
                db.BankCards.Add(new BankCard
                {
                    IdCard = db.BankCards.Select(c => c.IdCard).DefaultIfEmpty(0).Max() + 1,
                    UserId = r.User_Id,
                    LastFour = number.Substring(number.Length - 4),
                    NameCard = r.Name_Card.Trim(),
                    Phone = Text.Digits(r.Phone_Number),
                    ExpirationMonth = r.Expiration_Month,
                    ExpirationYear = r.Expiration_Year,
                    Street = r.Street,
                    Number = r.Exterior_Number,
                    Interior = r.Interior_Number,
                    Suburb = r.Suburb,
                    ZipCode = r.Zip_Code,
                    City = r.City,
                    State = r.State
                });
                return Results.Ok(true);
            }).Secure(db);

            // ---- maps geocoding (AddressService): place search by text and reverse geocoding ----

            app.MapGet("/maps/api/place/findplacefromtext/json", (string input) =>
            {
                // Unlike the Places API, which searches its own worldwide data and rejects a
                // request lacking a key or inputtype with an error status, this endpoint reads
                // only input and ignores every other query parameter. It finds a place only when
                // the text names at least two of a seeded place's street, number, suburb, zip code
                // or city as whole words; any other text gives ZERO_RESULTS.
                var place = Find(db, input ?? "");
                return place == null
                    ? Results.Ok(new { candidates = new object[0], status = "ZERO_RESULTS" })
                    : Results.Ok(new { candidates = new[] { new { geometry = Geometry(place.Lat, place.Lng) } }, status = "OK" });
            });

            app.MapGet("/maps/api/geocode/json", (string latlng) =>
            {
                // No key parameter is read, so a request without one is answered, whereas Google
                // answers REQUEST_DENIED. Only a latlng of two comma-separated invariant-culture
                // numbers gets past this check; anything else gives INVALID_REQUEST, the status
                // Google also uses for a malformed request.
                var parts = (latlng ?? "").Split(',');
                if (parts.Length != 2 || !double.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lat)
                    || !double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lng))
                    return Results.Ok(new { results = new object[0], status = "INVALID_REQUEST" });
                // Google reverse geocoding answers from its own map data and usually returns
                // several results, from street address up to country. Here only the single nearest
                // seeded place is used. A point more than 100 km from every seeded place, or an
                // empty place table, gives ZERO_RESULTS.
                var place = db.Seed.Places.OrderBy(p => Text.Km(lat, lng, p.Lat, p.Lng)).FirstOrDefault();
                if (place == null || Text.Km(lat, lng, place.Lat, place.Lng) > 100)
                    return Results.Ok(new { results = new object[0], status = "ZERO_RESULTS" });
                var state = db.Seed.States.FirstOrDefault(s => Text.Same(s.Description, place.State));
                // The country component is México for any coordinates. The state's short name
                // comes from the seeded states table and falls back to the full name. Google fills
                // these fields from the location itself.
                var components = new[]
                {
                    new { long_name = place.Number, short_name = place.Number, types = new[] { "street_number" } },
                    new { long_name = place.Street, short_name = place.Street, types = new[] { "route" } },
                    new { long_name = place.Suburb, short_name = place.Suburb, types = new[] { "neighborhood", "political" } },
                    new { long_name = place.Suburb, short_name = place.Suburb, types = new[] { "sublocality_level_1", "sublocality", "political" } },
                    new { long_name = place.City, short_name = place.City, types = new[] { "locality", "political" } },
                    new { long_name = place.State, short_name = state?.ShortDescription ?? place.State, types = new[] { "administrative_area_level_1", "political" } },
                    new { long_name = "México", short_name = "MX", types = new[] { "country", "political" } },
                    new { long_name = place.ZipCode, short_name = place.ZipCode, types = new[] { "postal_code" } }
                };
                return Results.Ok(new
                {
                    results = new[]
                    {
                        new
                        {
                            // Google gives an opaque place_id and real plus codes. Here place_id
                            // is built from the place's position in the seed table, so reordering
                            // that table changes it, and both plus codes are empty strings.
                            address_components = components,
                            formatted_address = $"{place.Street} {place.Number}, {place.Suburb}, {place.ZipCode} {place.City}, {state?.ShortDescription ?? place.State}, México",
                            geometry = Geometry(place.Lat, place.Lng),
                            place_id = "place-" + (db.Seed.Places.IndexOf(place) + 1),
                            plus_code = new { compound_code = "", global_code = "" },
                            types = new[] { "street_address" }
                        }
                    },
                    status = "OK"
                });
            });
        }
    }
}
