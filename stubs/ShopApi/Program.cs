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
using System.IO.Compression;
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
var png = Png.Blank(16, 16, 0xEE, 0xEE, 0xEE);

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

static class Png
{
    /// <summary>A valid PNG of one flat colour (RGB, 8 bits), built by hand: signature, IHDR, IDAT (zlib), IEND.</summary>
    public static byte[] Blank(int width, int height, byte r, byte g, byte b)
    {
        var raw = new byte[height * (1 + width * 3)];
        for (int y = 0, i = 0; y < height; y++)
        {
            raw[i++] = 0;
            for (int x = 0; x < width; x++) { raw[i++] = r; raw[i++] = g; raw[i++] = b; }
        }
        var packed = new MemoryStream();
        using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(raw);
        var header = new byte[13];
        BigEndian(header, 0, (uint)width);
        BigEndian(header, 4, (uint)height);
        header[8] = 8;
        header[9] = 2;
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", packed.ToArray());
        Chunk(png, "IEND", Array.Empty<byte>());
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        var buf = new byte[12 + data.Length];
        BigEndian(buf, 0, (uint)data.Length);
        for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
        data.CopyTo(buf, 8);
        uint crc = 0xFFFFFFFF;
        for (int i = 4; i < 8 + data.Length; i++)
        {
            crc ^= buf[i];
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
        }
        BigEndian(buf, 8 + data.Length, ~crc);
        s.Write(buf);
    }

    static void BigEndian(byte[] buf, int at, uint v)
    {
        buf[at] = (byte)(v >> 24); buf[at + 1] = (byte)(v >> 16); buf[at + 2] = (byte)(v >> 8); buf[at + 3] = (byte)v;
    }
}
