// Stand-in for the shop's back-end store and its sign-in service (not reachable here): the in-memory state, the JWT
// it issues and checks, and the helpers every area uses (errors, languages, product shapes, image URLs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Http;

namespace ShopApi
{
    public class Db
    {
        public const string SidClaim = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/sid";
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };

        public Seed Seed;
        public List<User> Users;
        public List<Order> Orders = new List<Order>();
        public List<Address> Addresses = new List<Address>();
        public List<Billing> Billings = new List<Billing>();
        public List<BankCard> BankCards = new List<BankCard>();
        public List<GatewayCharge> Charges = new List<GatewayCharge>();
        public List<ServicePayment> ServicePayments = new List<ServicePayment>();
        public bool ApproveAllCharges;
        public Random Random = new Random();
        readonly byte[] _key = RandomNumberGenerator.GetBytes(32);
        long _nextUserId;

        public static Db Load(string path)
        {
            var db = new Db { Seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), Json) };
            db.Users = db.Seed.Users;
            foreach (var u in db.Users)
            {
                u.PasswordHash = Hash(u.Password);
                u.Password = null;
            }
            db._nextUserId = db.Users.Select(u => u.Id).DefaultIfEmpty(1000).Max() + 1;
            return db;
        }

        public string Config(string name, string fallback = null) =>
            Seed.Config.TryGetValue(name, out var v) ? v : fallback;

        public decimal ConfigNumber(string name, decimal fallback) =>
            decimal.TryParse(Config(name), NumberStyles.Number, CultureInfo.InvariantCulture, out var v) ? v : fallback;

        public long NewUserId() => _nextUserId++;

        public string NewCode(int digits) => Random.Next((int)Math.Pow(10, digits)).ToString(new string('0', digits));

        // ---- users, passwords, tokens ----

        /// <summary>The account of an e-mail; a deleted one only when no live account uses the e-mail again.</summary>
        public User UserByEmail(string email) =>
            Users.Where(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase)).OrderBy(u => u.Deleted).FirstOrDefault();

        public User UserById(long id) => Users.FirstOrDefault(u => u.Id == id);

        public static string Hash(string password)
        {
            var salt = RandomNumberGenerator.GetBytes(16);
            var hash = Rfc2898DeriveBytes.Pbkdf2(password ?? "", salt, 10000, HashAlgorithmName.SHA256, 32);
            return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash);
        }

        public static bool CheckPassword(User user, string password)
        {
            var parts = user.PasswordHash.Split(':');
            var hash = Rfc2898DeriveBytes.Pbkdf2(password ?? "", Convert.FromBase64String(parts[0]), 10000, HashAlgorithmName.SHA256, 32);
            return CryptographicOperations.FixedTimeEquals(hash, Convert.FromBase64String(parts[1]));
        }

        /// <summary>The app states: at least 8 characters, one lower-case letter, one upper-case letter, one number.</summary>
        public static string PasswordProblem(string password)
        {
            if (string.IsNullOrEmpty(password) || password.Length < 8) return "La contraseña debe tener mínimo 8 caracteres.";
            if (!password.Any(char.IsLower)) return "La contraseña debe tener una letra minúscula.";
            if (!password.Any(char.IsUpper)) return "La contraseña debe tener una letra mayúscula.";
            if (!password.Any(char.IsDigit)) return "La contraseña debe tener un número.";
            return null;
        }

        /// <summary>A signed (HS256) JWT with the claims the app reads; the app only parses it, this server checks it.</summary>
        public string Token(User u)
        {
            var now = DateTime.Now;
            var minutes = (double)ConfigNumber("TokenMinutes", 1440);
            var claims = new Dictionary<string, object>
            {
                [SidClaim] = u.Id.ToString(),
                ["role"] = u.Role,
                ["unique_name"] = u.FullName,
                ["email"] = u.Email,
                ["Language"] = u.Language ?? "es",
                ["IsOtpValid"] = "true",
                ["IsOtpVerified"] = u.OtpVerified ? "true" : "false",
                // The window the app checks against its own clock: half an hour either side of now, within today.
                ["OtpStartTime"] = (now.TimeOfDay > TimeSpan.FromMinutes(30) ? now.AddMinutes(-30).TimeOfDay : TimeSpan.Zero).ToString(@"hh\:mm"),
                ["OtpEndTime"] = (now.TimeOfDay < new TimeSpan(23, 29, 0) ? now.AddMinutes(30).TimeOfDay : new TimeSpan(23, 59, 0)).ToString(@"hh\:mm"),
                ["nbf"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["exp"] = DateTimeOffset.UtcNow.AddMinutes(minutes).ToUnixTimeSeconds(),
                ["iat"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
            };
            if (!string.IsNullOrEmpty(u.LoyaltyCard)) claims["GalnoVia"] = u.LoyaltyCard;
            if (!string.IsNullOrEmpty(u.CdsoCard)) claims["BRIVERENCard"] = u.CdsoCard;
            var head = B64(JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, string> { ["alg"] = "HS256", ["typ"] = "JWT" }));
            var body = B64(JsonSerializer.SerializeToUtf8Bytes(claims));
            return head + "." + body + "." + B64(HMACSHA256.HashData(_key, Encoding.ASCII.GetBytes(head + "." + body)));
        }

        /// <summary>The user of a valid, unexpired token of this server run whose account still exists; else null.</summary>
        public User Authenticate(HttpContext ctx)
        {
            var header = ctx.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return null;
            var parts = header.Substring(7).Trim().Split('.');
            if (parts.Length != 3) return null;
            try
            {
                var sign = B64(HMACSHA256.HashData(_key, Encoding.ASCII.GetBytes(parts[0] + "." + parts[1])));
                if (!CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(sign), Encoding.ASCII.GetBytes(parts[2]))) return null;
                using var payload = JsonDocument.Parse(FromB64(parts[1]));
                if (payload.RootElement.GetProperty("exp").GetInt64() < DateTimeOffset.UtcNow.ToUnixTimeSeconds()) return null;
                var user = UserById(long.Parse(payload.RootElement.GetProperty(SidClaim).GetString()));
                return user == null || user.Deleted ? null : user;
            }
            catch (Exception)
            {
                return null;
            }
        }

        static string B64(byte[] data) => Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        static byte[] FromB64(string s)
        {
            s = s.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }

        // ---- catalogue helpers ----

        public ProductRec Product(string barcode) => Seed.Products.FirstOrDefault(p => p.BarCode == barcode?.Trim());

        public CategoryRec Category(long id) => Seed.Categories.FirstOrDefault(c => c.Id == id);

        public string CategoryName(long id, string lang)
        {
            var c = Category(id);
            return c == null ? "" : lang == "en" ? c.En : c.Es;
        }

        /// <summary>Units sold per barcode: the seeded store sales plus the units of every app order.</summary>
        public int Sold(ProductRec p) => p.Sold + Orders.SelectMany(o => o.Lines).Where(l => l.Barcode == p.BarCode).Sum(l => l.Units);

        /// <summary>Distinct products of the user's orders, newest first.</summary>
        public List<ProductRec> Bought(long userId) => Orders.Where(o => o.UserId == userId).OrderByDescending(o => o.Created)
            .SelectMany(o => o.Lines).Select(l => Product(l.Barcode)).Where(p => p != null).Distinct().ToList();

        public static string Lang(HttpContext ctx) => ctx.Request.Headers["Language"].ToString().StartsWith("en") ? "en" : "es";

        public static string Url(HttpContext ctx, string path) => $"{ctx.Request.Scheme}://{ctx.Request.Host}/{path.TrimStart('/')}";

        public static string ImageUrl(HttpContext ctx, string name) => Url(ctx, "images/" + name + (name.EndsWith(".png") ? "" : ".png"));

        public object ProductJson(ProductRec p, HttpContext ctx, int units = 0)
        {
            var empPercent = ConfigNumber("EmployeeDiscountPercent", 10);
            var trPercent = ConfigNumber("PointsPercent", 3);
            var empDiscount = Math.Round(p.GeneralPrice * empPercent / 100, 2);
            var category = Category(p.CategoryId);
            var substitute = p.IsGeneric || string.IsNullOrEmpty(p.ActiveSubstance) || p.ActiveSubstance == "N/A" ? null
                : Seed.Products.FirstOrDefault(o => o.IsGeneric && Text.Same(o.ActiveSubstance, p.ActiveSubstance))?.BarCode;
            return new
            {
                p.BarCode,
                Category = CategoryName(p.CategoryId, Lang(ctx)),
                ProductCategory = category?.Code,
                p.ShortDescription,
                p.LongDescription,
                p.Name,
                p.Description,
                p.Antibiotic,
                p.Alcoholic,
                p.Cigarette,
                ActiveSubstance = string.IsNullOrEmpty(p.ActiveSubstance) ? "N/A" : p.ActiveSubstance,
                GrossPrice = p.Price,
                GeneralDiscount = p.Price - p.GeneralPrice,
                p.GeneralPrice,
                p.TaxAmount,
                Image = ImageUrl(ctx, "products/" + p.BarCode),
                p.Status,
                p.Subcategory,
                p.Prescription,
                p.IsPromotion,
                p.IsCDSO,
                p.SATCode,
                EmployeeDiscount = empDiscount,
                EmployeePrice = p.GeneralPrice - empDiscount,
                TRPercent = trPercent,
                p.IvaPercent,
                IvaCve = p.IvaPercent > 0 ? 2 : 1,
                IepsPercent = 0m,
                IepsCve = 0,
                EmployeeNetPrice = p.GeneralPrice - empDiscount,
                TRCustomerPoints = Math.Round(p.GeneralPrice * trPercent / 100, 2),
                TREmployeePoints = (long)Math.Floor(p.GeneralPrice * trPercent / 100),
                Icon = (string)null,
                Image2 = ImageUrl(ctx, "products/" + p.BarCode + "-2"),
                Image3 = (string)null,
                p.Brand,
                MediaKit = (string)null,
                Substitute = substitute,
                p.IsGeneric,
                OutOfStock = p.TotalStock <= 0,
                Units = units
            };
        }

        public List<object> ProductsJson(IEnumerable<ProductRec> products, HttpContext ctx) =>
            products.Select(p => ProductJson(p, ctx)).ToList();

        // ---- answers ----

        /// <summary>400 in the ASP.NET Web API error shape the app reads: Message plus ModelState field messages.</summary>
        public static IResult Bad(string message, Dictionary<string, string[]> modelState = null) =>
            Results.Json(new { Message = message, ModelState = modelState }, statusCode: 400);

        public static IResult Unauthorized() =>
            Results.Json(new { Message = "Authorization has been denied for this request." }, statusCode: 401);

        public static IResult Forbidden() =>
            Results.Json(new { Message = "El usuario no corresponde a la sesión." }, statusCode: 403);

        public static IResult NotFound(string message) => Results.Json(new { Message = message }, statusCode: 404);
    }

    public static class Text
    {
        /// <summary>Lower case without accents, for matching what users type.</summary>
        public static string Norm(string s)
        {
            if (string.IsNullOrEmpty(s)) return "";
            var sb = new StringBuilder();
            foreach (var c in s.Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) sb.Append(char.ToLowerInvariant(c));
            return sb.ToString().Normalize(NormalizationForm.FormC).Trim();
        }

        public static bool Same(string a, string b) => Norm(a) == Norm(b);

        public static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());

        /// <summary>True when every word of the query is found in one of the texts.</summary>
        public static bool Matches(string query, params string[] texts)
        {
            var words = Norm(query).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var all = Norm(string.Join(" ", texts));
            return words.Length > 0 && words.All(w => all.Contains(w));
        }

        public static DateTime? ParseDate(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            var formats = new[] { "yyyyMMdd", "yyyy-MM-dd", "dd/MM/yyyy", "d/M/yyyy", "MM/dd/yyyy", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.fff" };
            if (DateTime.TryParseExact(s.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return d.Date;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d.Date : null;
        }

        public static double Km(double lat1, double lng1, double lat2, double lng2)
        {
            double R = 6371, dLat = (lat2 - lat1) * Math.PI / 180, dLng = (lng2 - lng1) * Math.PI / 180;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * R * Math.Asin(Math.Sqrt(a));
        }
    }
}
