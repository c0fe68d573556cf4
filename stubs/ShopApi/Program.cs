// Replacement of the shop's servers, which cannot be reached here:
//   /            the REST API (the app's Configuration.BaseUrl, env GALSAVO_API_URL=http://127.0.0.1:5080/)
//   /search/     the search host (Configuration.McProductsUrl, env GALSAVO_SEARCH_URL=http://127.0.0.1:5080/search/)
//   /maps/       the maps geocoding calls of AddressService (env GALSAVO_MAPS_URL=http://127.0.0.1:5080/)
//   /gateway/    the payment-gateway stand-in; /images/ blank PNG images for every image URL handed out.
// State is kept in memory, seeded at start from seed.json (env SHOPAPI_SEED names another file).
// Start: dotnet run --project stubs/ShopApi --urls http://127.0.0.1:5080
// Demo accounts (seed.json): cliente@example.com / Cliente123 (Customer, id 1001),
//                            empleado@example.com / Empleado123 (Employee no. 5001, id 1002).
// Codes the shop would e-mail or text are printed as "[otp] to=EMAIL code=NNNN" / "[password-reset] to=EMAIL code=NNNNNN".
// Settings: SHOPAPI_ORDER_STEP_SECONDS (order status pace, default 300, 0 = never moves), SHOPAPI_SERVICE_HOURS
// ("00:00-23:59" overrides the seeded service hours). Tests make the gateway approve with POST /gateway/test/approve/{id|all}.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ShopApi;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning).AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
builder.Services.ConfigureHttpJsonOptions(o =>
{
    // Property names exactly as written (the app's [JsonProperty] names); reading is lenient like Newtonsoft's.
    o.SerializerOptions.PropertyNamingPolicy = null;
    o.SerializerOptions.PropertyNameCaseInsensitive = true;
    o.SerializerOptions.NumberHandling = JsonNumberHandling.AllowReadingFromString;
});
// Bad request bodies or parameters reach the middleware below, which answers them in the error shape the app reads.
builder.Services.Configure<RouteHandlerOptions>(o => o.ThrowOnBadRequest = true);
var app = builder.Build();

var seedPath = Environment.GetEnvironmentVariable("SHOPAPI_SEED") ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
var db = Db.Load(seedPath);
var gate = new SemaphoreSlim(1);
// A 16x16 light grey PNG (RGB, 8 bits).
var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAFElEQVR42mN4RyJgGNUwqmH4agAAkxvKH09ekeIAAAAASUVORK5CYII=");

app.Use(async (ctx, next) =>
{
    // A base URL with a path ("/search/") plus a method path ("/products") may arrive as "//products".
    ctx.Request.Path = new PathString(Regex.Replace(ctx.Request.Path.Value ?? "/", "/{2,}", "/"));
    // One request at a time: the in-memory state needs no further locking.
    await gate.WaitAsync();
    try
    {
        await next();
    }
    catch (Microsoft.AspNetCore.Http.BadHttpRequestException e)
    {
        await Db.Bad(e.InnerException?.Message ?? e.Message).ExecuteAsync(ctx);
    }
    catch (Exception e) when (!ctx.Response.HasStarted)
    {
        // Errors are always JSON: the app cannot read any other error body.
        Console.Error.WriteLine(e);
        await Results.Json(new { Message = "Error interno del servidor: " + e.Message }, statusCode: 500).ExecuteAsync(ctx);
    }
    finally
    {
        gate.Release();
    }
});

app.MapGet("/images/{**name}", () => Results.File(png, "image/png"));

// Every endpoint: a request body (a *Req class) that is missing or JSON null is a bad request.
var api = app.MapGroup("").AddEndpointFilterFactory((factory, next) =>
{
    var bodies = factory.MethodInfo.GetParameters().Where(p => p.ParameterType.Name.EndsWith("Req")).Select(p => p.Position).ToList();
    return ctx => bodies.Any(i => ctx.Arguments[i] == null) ? ValueTask.FromResult<object>(Db.Bad("La solicitud no trae datos.")) : next(ctx);
});
api.MapAccounts(db);
api.MapCatalogue(db);
api.MapOrders(db);
api.MapAddresses(db);
api.MapLoyalty(db);
api.MapPayments(db);

app.Run();
