// Replacement of the app's back end (no real server can be had): the host. It listens on
// 127.0.0.1 only and serves {BaseUrl}/api/1/<method>?login=<login> as the app's workers call it,
// plus the images, pages and "other account" lists the app follows by URL.
using System.Text;
using Microsoft.AspNetCore.Http.Features;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DeliveryServer;

public static class Program
{
    public static void Main(string[] args)
    {
        var app = DeliveryServerApp.Create(args);
        // As a restaurant's till would give the guest the code, a waiter's eat-in order is open from the start.
        var state = app.State();
        var sum = (decimal)state.Loyalty["checkinOrderSum"];
        state.Send($"[касса] заказ в зале на {sum:0.##} руб.: код с чека {state.CreateCheckinOrder(sum)}");
        app.Run();
    }
}

public static class DeliveryServerApp
{
    public const string UrlDefault = "http://127.0.0.1:5080";

    /// <summary>
    /// Builds the server. Arguments as for any ASP.NET Core app: --urls (127.0.0.1 only; default
    /// http://127.0.0.1:5080), --data (folder of the data/*.json; default data/ beside the assembly),
    /// --dataKey (Base64 AES key of the bonus replies' data; default the app's placeholder expression),
    /// --smtp (port of the order e-mail's SMTP receiver on 127.0.0.1, 0 for a free one; none by default).
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        var urls = (builder.Configuration["urls"] ?? UrlDefault).Split(';', StringSplitOptions.RemoveEmptyEntries);
        foreach (var url in urls)
            if (new Uri(url.Replace("*", "any").Replace("+", "any")).Host != "127.0.0.1")
                throw new ArgumentException($"The server listens on 127.0.0.1 only: {url}");
        builder.WebHost.UseUrls(urls);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);

        var state = new ServerState(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data"));
        if (builder.Configuration["dataKey"] is { Length: > 0 } dataKey) state.DataKey = dataKey;
        if (builder.Configuration["smtp"] is { Length: > 0 } smtp) SmtpReceiver.Start(state, int.Parse(smtp));
        Setup?.Invoke(state);
        builder.Services.AddSingleton(state);

        var app = builder.Build();
        app.Lifetime.ApplicationStopped.Register(() => state.Smtp?.Dispose());
        app.MapMethods("/api/1/{**method}", new[] { "GET", "POST" }, (HttpContext ctx, string method) => HandleApiAsync(ctx, state, method));
        app.MapGet("/img/{name}", () => Results.Bytes(Pixel, "image/png"));
        app.MapGet("/pay/{id}", (string id) => PayPage(state, id));
        app.MapGet("/pages/{**page}", (string page) => Results.Content($"<html><body><h1>{page}</h1><p>FOODHALL</p></body></html>", "text/html; charset=utf-8"));
        app.MapGet("/other/news", (HttpContext ctx) => Results.Content(WithServer(state.News.ToString(Formatting.None), ctx), "application/json; charset=utf-8"));
        app.MapGet("/other/reviews", () =>
        {
            lock (state.Sync)
                return Results.Content(new JArray(state.Reviews.Where(r => r["text"] != null).Select(r => new JObject
                {
                    ["name"] = r["name"], ["date"] = r["date"], ["rate"] = r["rate"], ["text"] = r["text"],
                })).ToString(Formatting.None), "application/json; charset=utf-8");
        });
        return app;
    }

    /// <summary>Test hook: runs on each new server's state before it serves (e.g. config, SmtpReceiver.Start).</summary>
    public static Action<ServerState> Setup { get; set; }

    /// <summary>Creates and starts the server (e.g. "http://127.0.0.1:0" for a free port; app.Urls gives the bound one).</summary>
    public static WebApplication Start(string url)
    {
        var app = Create(new[] { "--urls", url });
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    public static ServerState State(this WebApplication app) => app.Services.GetRequiredService<ServerState>();

    static readonly byte[] Pixel = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

    static string BaseUrl(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host.Value}";

    /// <summary>Data URLs are written "{server}/..." and point back at the address the app used.</summary>
    static string WithServer(string json, HttpContext ctx) => json.Replace("{server}", BaseUrl(ctx));

    /// <summary>Payment proxies sign the body alone with their own key (ApiTinkoffWorker, ApiCloudPaymentsWorker); the
    /// Tinkoff-shaped proxies (Bepaid, Sberbank, Paysera, YandexKassa, Ecommpay) go through ApiTinkoffWorker.</summary>
    static readonly Dictionary<string, string> ProxyKeys = new()
    {
        ["tinkoff/"] = Protocol.Reverse("YOUR_TINKOFF_API_KEY"),
        ["bepaid/"] = Protocol.Reverse("YOUR_TINKOFF_API_KEY"),
        ["sberbank/"] = Protocol.Reverse("YOUR_TINKOFF_API_KEY"),
        ["paysera/"] = Protocol.Reverse("YOUR_TINKOFF_API_KEY"),
        ["yandexkassa/"] = Protocol.Reverse("YOUR_TINKOFF_API_KEY"),
        ["ecommpay/"] = Protocol.Reverse("YOUR_TINKOFF_API_KEY"),
        ["cloudpayments/"] = Protocol.Reverse("YOUR_API_PUBLIC_KEY"),
    };

    static async Task HandleApiAsync(HttpContext ctx, ServerState state, string method)
    {
        var request = ctx.Request;
        var rawTarget = ctx.Features.Get<IHttpRequestFeature>()?.RawTarget ?? (request.Path + request.QueryString).ToString();
        string body;
        using (var reader = new StreamReader(request.Body, Encoding.UTF8))
            body = await reader.ReadToEndAsync();

        var signString = $"{request.Method}\n{request.Host.Value}{rawTarget}\n{Protocol.SignatureVersion}";
        JObject reply;
        var proxyKey = ProxyKeys.FirstOrDefault(k => method.StartsWith(k.Key, StringComparison.OrdinalIgnoreCase)).Value;
        var signature = request.Headers["Signature"].ToString();
        bool isSigned;
        if (proxyKey != null)
            isSigned = signature == Protocol.SignWithKey(proxyKey, body);
        else if (request.Headers["SignatureVersion"].ToString() != Protocol.SignatureVersion)
            isSigned = false;
        else
        {
            var matched = Protocol.MatchSignString(request.Method, request.Host.Value, rawTarget, body, signature);
            isSigned = matched != null;
            signString = matched ?? signString;
        }
        if (!isSigned)
        {
            reply = Api.Err(1, "Неверная подпись запроса");
        }
        else
        {
            JObject json;
            try
            {
                json = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            }
            catch (JsonException)
            {
                json = null;
            }
            var call = new Call { Name = method, Body = json ?? new JObject(), Query = request.Query, Headers = request.Headers };
            lock (state.Sync)
            {
                if (json == null) reply = Api.Err(1, "Тело запроса не JSON");
                else if (!Api.Handlers.TryGetValue(method, out var handler)) reply = Api.Err(1, "Метод не найден: " + method);
                else if (!string.Equals(method, "getToken", StringComparison.OrdinalIgnoreCase) && (call.Token = Api.CheckToken(state, request.Headers.Authorization)) == null)
                    reply = Api.Err(9999, "Токен не действителен");
                else reply = handler(state, call);
            }
        }

        var text = WithServer(reply.ToString(Formatting.None), ctx);
        if ((int?)reply["errorCode"] == 0)
            ctx.Response.Headers["Signature"] = Protocol.Sign(signString, text);
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync(text, Encoding.UTF8);
    }

    static IResult PayPage(ServerState state, string id)
    {
        Payment payment;
        lock (state.Sync)
            payment = state.Payments.LastOrDefault(p => p.Key == id || p.OrderId == id);
        var text = payment == null
            ? "Платёж не найден"
            : $"Оплата заказа на сумму {payment.Sum:0.00}. Состояние: {payment.State}. Платёжный шлюз в этой сборке не подключён: оплата здесь не проводится.";
        return Results.Content($"<html><body><h1>Оплата</h1><p>{System.Net.WebUtility.HtmlEncode(text)}</p></body></html>", "text/html; charset=utf-8");
    }
}

/// <summary>One API call: its method name, JSON body (empty for a GET), query and the caller's token.</summary>
public class Call
{
    public string Name;
    public JObject Body;
    public IQueryCollection Query;
    public IHeaderDictionary Headers;
    public TokenInfo Token;

    /// <summary>A body field (names matched ignoring case), else a query parameter.</summary>
    public JToken Get(string name, JObject from = null)
    {
        var value = (from ?? Body).GetValue(name, StringComparison.OrdinalIgnoreCase);
        if (value != null && value.Type != JTokenType.Null) return value;
        return from == null && Query.TryGetValue(name, out var q) ? new JValue(q.ToString()) : null;
    }

    public string Str(string name) => (string)Get(name);
}
