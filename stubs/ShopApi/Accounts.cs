// Stand-in for the shop's account and configuration services (not reachable here): registration, sign-in (JWT),
// password reset, one-time codes, profile, language, device tokens, account deletion, app launch settings, server
// clock and delivery slots. The codes the shop would e-mail or text are written to standard output instead.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ShopApi
{
    public class RegisterReq
    {
        public string Name { get; set; }
        public string PaternalSurname { get; set; }
        public string MotherSurname { get; set; }
        public string Sex { get; set; }
        public string BirthDate { get; set; }
        public string Phone { get; set; }
        public bool Is_Phone360 { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public bool IsEmployee { get; set; }
        public string EmployeeNumber { get; set; }
    }

    public class ProfileReq
    {
        public long User_Id { get; set; }
        public string Firts_Name { get; set; }
        public string Paternal_Surname { get; set; }
        public string Mother_Surname { get; set; }
        public string Birth_Date { get; set; }
        public string Phone_Number { get; set; }
        public string Phone_Number_360 { get; set; }
        public string Sex { get; set; }
        public string Language { get; set; }
        public bool IsEmployee { get; set; }
        public string EmployeeNumber { get; set; }
    }

    public class PasswordReq
    {
        public long User_Id { get; set; }
        public string Email { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
        public string Code { get; set; }
    }

    public class OtpReq
    {
        public string email { get; set; }
        public string otpcode { get; set; }
    }

    public class LanguageReq
    {
        public long User_Id { get; set; }
        public string Language { get; set; }
    }

    public class DeviceTokenReq
    {
        public string ClientId { get; set; }
        public string Token { get; set; }
    }

    public class LaunchReq
    {
        public int BuildVersion { get; set; }
        public string UserEmail { get; set; }
    }

    public static class Accounts
    {
        internal const string EmailPattern = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";
        static readonly TimeSpan OtpLifetime = TimeSpan.FromMinutes(15);

        /// <summary>Endpoints that send a token: 401 when it is missing or not valid; the user is in Items["user"].</summary>
        public static RouteHandlerBuilder Secure(this RouteHandlerBuilder b, Db db) =>
            b.AddEndpointFilter(async (ctx, next) =>
            {
                var user = db.Authenticate(ctx.HttpContext);
                if (user == null) return Db.Unauthorized();
                ctx.HttpContext.Items["user"] = user;
                return await next(ctx);
            });

        public static User Me(this HttpContext ctx) => (User)ctx.Items["user"];

        /// <summary>An id sent in a query or body must be the signed-in user's own.</summary>
        public static bool Owns(this HttpContext ctx, long id) => ctx.Me().Id == id;

        /// <summary>The stand-in for the mail and SMS senders.</summary>
        public static void Send(string kind, string to, string code) => Console.WriteLine($"[{kind}] to={to} code={code}");

        public static void MapAccounts(this IEndpointRouteBuilder app, Db db)
        {
            app.MapPost("/api/Account/Register", (RegisterReq r, HttpContext ctx) =>
            {
                var errors = new Dictionary<string, string[]>();
                void Check(bool ok, string field, string message) { if (!ok) errors[field] = new[] { message }; }
                Check(!string.IsNullOrWhiteSpace(r.Name), "Name", "El nombre es obligatorio.");
                Check(!string.IsNullOrWhiteSpace(r.PaternalSurname), "PaternalSurname", "El apellido paterno es obligatorio.");
                Check(!string.IsNullOrWhiteSpace(r.Email) && Regex.IsMatch(r.Email.Trim(), EmailPattern), "Email", "El correo electrónico no es válido.");
                Check(Text.Digits(r.Phone).Length == 10, "Phone", "El número telefónico debe tener 10 dígitos.");
                Check(Db.PasswordProblem(r.Password) == null, "Password", Db.PasswordProblem(r.Password));
                Check(r.Password == r.ConfirmPassword, "ConfirmPassword", "Las contraseñas no coinciden.");
                Check(string.IsNullOrWhiteSpace(r.BirthDate) || Text.ParseDate(r.BirthDate) != null, "BirthDate", "La fecha de nacimiento no es válida.");
                int? employee = null;
                if (r.IsEmployee)
                {
                    employee = EmployeeNumber(db, r.EmployeeNumber, 0);
                    Check(employee != null, "EmployeeNumber", "El número de empleado no es válido.");
                }
                if (errors.Count > 0) return Db.Bad("La solicitud no es válida.", errors);
                if (db.UserByEmail(r.Email)?.Deleted == false) return Db.Bad("El correo electrónico ya está registrado.");

                var user = new User
                {
                    Id = db.NewUserId(),
                    Email = r.Email.Trim(),
                    PasswordHash = Db.Hash(r.Password),
                    Name = r.Name.Trim(),
                    PaternalSurname = r.PaternalSurname.Trim(),
                    MotherSurname = r.MotherSurname?.Trim(),
                    BirthDate = Text.ParseDate(r.BirthDate),
                    Phone = Text.Digits(r.Phone),
                    Phone360 = r.Is_Phone360 ? Text.Digits(r.Phone) : null,
                    Sex = r.Sex,
                    Role = employee != null ? "Employee" : "Customer",
                    EmployeeNumber = employee,
                    Language = Db.Lang(ctx),
                    OtpCode = db.NewCode(4),
                    OtpIssued = DateTime.Now
                };
                db.Users.Add(user);
                Send("otp", user.Email, user.OtpCode);
                return Results.Ok(true);
            });

            app.MapGet("/api/Account/GetToken", (string email, string password) =>
            {
                var user = db.UserByEmail(email);
                if (user == null || !Db.CheckPassword(user, password)) return Db.Bad("Usuario y/o contraseña no válidos");
                if (user.Deleted) return Db.Bad("La cuenta fue eliminada o está bloqueada.");
                return Results.Text(db.Token(user), "text/plain");
            });

            app.MapPost("/api/Account/GetPasswordResetEmail", (PasswordReq r) =>
            {
                var user = db.UserByEmail(r.Email);
                if (user == null || user.Deleted) return Db.Bad("El correo electrónico no está registrado.");
                user.ResetCode = db.NewCode(6);
                Send("password-reset", user.Email, user.ResetCode);
                // The shape of a serialised .NET Task<string>, as the shop's server answers.
                return Results.Ok(new
                {
                    Result = "Te enviamos un código a tu correo electrónico.",
                    Id = db.Random.Next(1, 100000),
                    Exception = (object)null,
                    Status = 5,
                    IsCanceled = false,
                    IsCompleted = true,
                    CreationOptions = 0,
                    AsyncState = (object)null,
                    IsFaulted = false
                });
            });

            app.MapPost("/api/Account/ResetPassword", (PasswordReq r) =>
            {
                var user = db.UserByEmail(r.Email);
                if (user == null || user.Deleted) return Db.Bad("El correo electrónico no está registrado.");
                if (string.IsNullOrEmpty(user.ResetCode) || user.ResetCode != r.Code?.Trim()) return Db.Bad("El código no es válido.");
                var problem = Db.PasswordProblem(r.NewPassword);
                if (problem != null) return Db.Bad(problem);
                if (r.NewPassword != r.ConfirmPassword) return Db.Bad("Las contraseñas no coinciden.");
                user.PasswordHash = Db.Hash(r.NewPassword);
                user.ResetCode = null;
                return Results.Ok("Tu contraseña se restableció correctamente.");
            });

            app.MapPut("/api/Account/VerifyOtp", (OtpReq r) =>
            {
                var user = db.UserByEmail(r.email);
                string fail = null;
                if (user == null || user.Deleted) fail = "El correo electrónico no está registrado.";
                else if (user.OtpVerified) return Results.Ok(new { Success = true, Messages = new[] { "La cuenta ya está verificada." }, Result = true });
                else if (string.IsNullOrEmpty(user.OtpCode) || user.OtpCode != r.otpcode?.Trim()) fail = "El código no es correcto.";
                else if (DateTime.Now - user.OtpIssued > OtpLifetime) fail = "El código expiró; solicita uno nuevo.";
                if (fail != null) return Results.Ok(new { Success = false, Messages = new[] { fail }, Result = false });
                user.OtpVerified = true;
                user.OtpCode = null;
                return Results.Ok(new { Success = true, Messages = new string[0], Result = true });
            });

            app.MapGet("/api/Account/ResendOtp", (string email) =>
            {
                var user = db.UserByEmail(email);
                if (user == null || user.Deleted) return Results.Ok(new { Success = false, Messages = "El correo electrónico no está registrado.", Result = false });
                if (user.OtpVerified) return Results.Ok(new { Success = false, Messages = "La cuenta ya está verificada.", Result = false });
                user.OtpCode = db.NewCode(4);
                user.OtpIssued = DateTime.Now;
                Send("otp", user.Email, user.OtpCode);
                return Results.Ok(new { Success = true, Messages = "Te enviamos un nuevo código.", Result = true });
            });

            app.MapGet("/api/UserProfile/GetUserProfile", (long usrId, HttpContext ctx) =>
            {
                if (!ctx.Owns(usrId)) return Db.Forbidden();
                var u = ctx.Me();
                return Results.Ok(new
                {
                    Result = new
                    {
                        IdProfile = u.Id,
                        u.Name,
                        Paternal_Surname = u.PaternalSurname,
                        Mother_Surname = u.MotherSurname,
                        u.BirthDate,
                        PhoneNumber = u.Phone,
                        PhoneNumber360 = u.Phone360,
                        u.Sex,
                        CustomerType = u.Role,
                        u.EmployeeNumber
                    },
                    Success = true,
                    Messages = ""
                });
            }).Secure(db);

            app.MapPost("/api/UserProfile/UpdateUserProfile", (ProfileReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.User_Id)) return Db.Forbidden();
                var u = ctx.Me();
                var errors = new Dictionary<string, string[]>();
                if (string.IsNullOrWhiteSpace(r.Firts_Name)) errors["Firts_Name"] = new[] { "El nombre es obligatorio." };
                if (string.IsNullOrWhiteSpace(r.Paternal_Surname)) errors["Paternal_Surname"] = new[] { "El apellido paterno es obligatorio." };
                if (Text.Digits(r.Phone_Number).Length != 10) errors["Phone_Number"] = new[] { "El número telefónico debe tener 10 dígitos." };
                if (!string.IsNullOrWhiteSpace(r.Birth_Date) && Text.ParseDate(r.Birth_Date) == null) errors["Birth_Date"] = new[] { "La fecha de nacimiento no es válida." };
                int? employee = null;
                if (r.IsEmployee)
                {
                    employee = EmployeeNumber(db, r.EmployeeNumber, u.Id);
                    if (employee == null) errors["EmployeeNumber"] = new[] { "El número de empleado no es válido." };
                }
                if (errors.Count > 0) return Db.Bad("La solicitud no es válida.", errors);
                u.Name = r.Firts_Name.Trim();
                u.PaternalSurname = r.Paternal_Surname.Trim();
                u.MotherSurname = r.Mother_Surname?.Trim();
                u.BirthDate = Text.ParseDate(r.Birth_Date) ?? u.BirthDate;
                u.Phone = Text.Digits(r.Phone_Number);
                u.Phone360 = string.IsNullOrEmpty(r.Phone_Number_360) ? u.Phone360 : Text.Digits(r.Phone_Number_360);
                u.Sex = r.Sex ?? u.Sex;
                if (r.Language == "es" || r.Language == "en") u.Language = r.Language;
                if (employee != null)
                {
                    u.Role = "Employee";
                    u.EmployeeNumber = employee;
                }
                return Results.Ok(true);
            }).Secure(db);

            app.MapPost("/api/Account/UpdatePassword", (PasswordReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.User_Id)) return Db.Forbidden();
                var problem = Db.PasswordProblem(r.NewPassword);
                if (problem != null) return Db.Bad(problem);
                if (r.NewPassword != r.ConfirmPassword) return Db.Bad("Las contraseñas no coinciden.");
                ctx.Me().PasswordHash = Db.Hash(r.NewPassword);
                return Results.Ok(true);
            }).Secure(db);

            app.MapPost("/api/UserProfile/UpdateLanguage", (LanguageReq r, HttpContext ctx) =>
            {
                if (!ctx.Owns(r.User_Id)) return Db.Forbidden();
                if (r.Language != "es" && r.Language != "en") return Db.Bad("El idioma debe ser es o en.");
                ctx.Me().Language = r.Language;
                return Results.Ok(true);
            }).Secure(db);

            app.MapPost("/api/Account/devicetoken", (DeviceTokenReq r, HttpContext ctx) =>
            {
                if (!long.TryParse(r.ClientId, out var id) || !ctx.Owns(id)) return Db.Forbidden();
                if (string.IsNullOrWhiteSpace(r.Token)) return Db.Bad("El token del dispositivo es obligatorio.");
                var tokens = ctx.Me().DeviceTokens;
                if (!tokens.Contains(r.Token)) tokens.Add(r.Token);
                return Results.Ok(new { Success = true, Messages = "", Result = r.Token });
            }).Secure(db);

            app.MapDelete("/api/User/DeleteEmployee", (long id, HttpContext ctx) =>
            {
                if (!ctx.Owns(id)) return Db.Forbidden();
                var u = ctx.Me();
                u.Deleted = true;
                u.DeviceTokens.Clear();
                return Results.Ok(new { Result = "Tu cuenta fue eliminada.", Success = true, Messages = new[] { "Tu cuenta fue eliminada." } });
            }).Secure(db);

            // ---- configuration ----

            app.MapPost("/api/AppConfiguration/LaunchApp", (LaunchReq r, HttpContext ctx) =>
            {
                var user = string.IsNullOrWhiteSpace(r.UserEmail) ? null : db.UserByEmail(r.UserEmail);
                return Results.Ok(new
                {
                    Success = true,
                    Messages = "",
                    Result = new
                    {
                        ShowOnBoarding = db.Config("ShowOnBoarding") == "true",
                        IsUpdateRequired = r.BuildVersion < (int)db.ConfigNumber("MinBuildVersion", 0),
                        IsClearCacheNeeded = false,
                        UserIsDeletedOrBlocked = user?.Deleted == true,
                        ServiceHours = ServiceHours(db),
                        Activecampaign = Campaign(db, ctx),
                        Ads = Catalogue.Ads(db, ctx),
                        Actions = Catalogue.Actions(db, ctx)
                    }
                });
            });

            app.MapGet("/api/ServerDateTime/GetTijuanaDateTime", () =>
                Results.Ok(DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified)));

            app.MapGet("/api/DeliveryTime", () => Results.Ok(new
            {
                Success = true,
                Messages = "",
                Result = db.Seed.DeliverySlots.Select(s => new { s.Id, s.StartTime, s.EndTime })
            }));

            app.MapGet("/api/AppConfiguration/GetAppConfigByName", (string ConfigName) =>
            {
                var value = db.Config(ConfigName ?? "");
                if (value == null) return Results.Ok(new object[0]);
                var index = db.Seed.Config.Keys.ToList().IndexOf(ConfigName);
                return Results.Ok(new[] { new { Configuration = (long)index + 1, Name = ConfigName, Description = ConfigName, Value = value, Hide = false } });
            }).Secure(db);
        }

        /// <summary>A number of the seeded staff roster not taken by another account; null when not valid.</summary>
        static int? EmployeeNumber(Db db, string text, long userId)
        {
            if (!int.TryParse(text?.Trim(), out var number)) return null;
            if (db.Seed.Employees.All(e => e.Number != number)) return null;
            if (db.Users.Any(u => u.EmployeeNumber == number && u.Id != userId && !u.Deleted)) return null;
            return number;
        }

        /// <summary>Service hours from the seed; SHOPAPI_SERVICE_HOURS (e.g. "00:00-23:59") overrides them.</summary>
        public static (TimeSpan Begin, TimeSpan End) Hours(Db db)
        {
            var env = Environment.GetEnvironmentVariable("SHOPAPI_SERVICE_HOURS")?.Split('-');
            var text = env?.Length == 2 ? env : new[] { db.Config("ServiceBegin", "07:00"), db.Config("ServiceEnd", "23:00") };
            return (TimeSpan.Parse(text[0].Trim()), TimeSpan.Parse(text[1].Trim()));
        }

        public static object ServiceHours(Db db)
        {
            var hours = Hours(db);
            return new { Begining = hours.Begin.ToString(@"hh\:mm"), Ending = hours.End.ToString(@"hh\:mm") };
        }

        public static object Campaign(Db db, HttpContext ctx)
        {
            var product = db.Product(db.Config("CampaignBarcode"));
            return new { IsActive = product != null, Product = product == null ? null : db.ProductJson(product, ctx) };
        }
    }
}
