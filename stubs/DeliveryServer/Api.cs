// Replacement of the app's back end (no real server can be had): token, config and the reference
// lists (each answered with its revision), addresses, reviews, table booking, push tokens, errors.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DeliveryServer;

public static partial class Api
{
    public static readonly Dictionary<string, Func<ServerState, Call, JObject>> Handlers = new(StringComparer.OrdinalIgnoreCase)
    {
        ["getToken"] = GetToken,
        ["getConfig"] = (st, c) => Ok(new JObject { ["config"] = ConfigWithRevisions(st) }),
        ["getCityList"] = (st, c) => List(st, "cityList", st.Cities),
        ["getStreetList"] = (st, c) => List(st, "streetList", StreetsByCity(st)),
        ["getOrganizationInfo"] = (st, c) => List(st, "organizationInfo", st.Organization),
        ["getTerminalList"] = (st, c) => List(st, "terminalList", st.Terminals),
        ["getNomenclature"] = (st, c) => List(st, "nomenclature", st.Nomenclature),
        ["getPaymentTypeList"] = (st, c) => List(st, "paymentTypeList", st.PaymentTypes),
        ["getActionList"] = (st, c) => List(st, "actionList", st.Actions),
        ["getStopList"] = (st, c) => List(st, "stopList", st.StopList),
        ["getWorkBreakList"] = (st, c) =>
        {
            var reply = List(st, "workBreakList", new JArray());
            reply["serverTime"] = st.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return reply;
        },
        ["checkAddress"] = CheckAddress,
        ["getAddressByLocation"] = GetAddressByLocation,
        ["bookTable"] = BookTable,
        ["getReviewQuestionList"] = (st, c) => Ok(new JObject { ["reviewQuestionList"] = st.ReviewQuestions }),
        ["sendReviewOrder"] = SaveReview,
        ["sendReview"] = SaveReview,
        ["updatePushToken"] = UpdatePushToken,
        ["sendError"] = SendError,
        ["emailVerificationSend"] = EmailVerificationSend,
        ["emailVerificationCheck"] = EmailVerificationCheck,
        ["checkCreateOrder"] = CheckCreateOrder,
        ["createOrder"] = (st, c) => CreateOrder(st, c, false),
        ["createOrder2"] = (st, c) => CreateOrder(st, c, true),
        ["getOrderInfo"] = GetOrderInfo,
        ["getOrderInfo2"] = GetOrderInfo,
        ["getOrderList"] = GetOrderList,
        ["bonus/activation"] = Activation,
        ["bonus/checkCode"] = CheckCode,
        ["bonus/getCustomer"] = GetCustomer,
        ["bonus/customerUpdate"] = CustomerUpdate,
        ["bonus/addCustomerCard"] = AddCustomerCard,
        ["bonus/calculateCheckinResult"] = CalculateCheckinResult,
        ["bonus/checkinOrder"] = CheckinOrder,
        ["bonus/getBonusTransaction"] = GetBonusTransaction,
        ["onlinepay/register"] = OnlinePayRegister,
        ["onlinepay/getPaymentInfo"] = OnlinePayGetPaymentInfo,
        ["onlinepay/cancel"] = OnlinePayCancel,
        ["cloudpayments/register"] = (st, c) => ProxyRegister(st, c, "cloudpayments"),
        ["cloudpayments/finishAuthorize"] = ProxyFinishAuthorize,
        ["cloudpayments/orderStatus"] = ProxyOrderStatus,
        ["tinkoff/register"] = (st, c) => ProxyRegister(st, c, "tinkoff"),
        ["tinkoff/finishAuthorize"] = ProxyFinishAuthorize,
        ["tinkoff/orderStatus"] = ProxyOrderStatus,
        ["bepaid/register"] = (st, c) => ProxyRegister(st, c, "bepaid"),
        ["bepaid/finishAuthorize"] = ProxyFinishAuthorize,
        ["bepaid/orderStatus"] = ProxyOrderStatus,
        ["sberbank/register"] = (st, c) => ProxyRegister(st, c, "sberbank"),
        ["sberbank/finishAuthorize"] = ProxyFinishAuthorize,
        ["sberbank/orderStatus"] = ProxyOrderStatus,
        ["paysera/register"] = (st, c) => ProxyRegister(st, c, "paysera"),
        ["paysera/finishAuthorize"] = ProxyFinishAuthorize,
        ["paysera/orderStatus"] = ProxyOrderStatus,
        ["yandexkassa/register"] = (st, c) => ProxyRegister(st, c, "yandexkassa"),
        ["yandexkassa/finishAuthorize"] = ProxyFinishAuthorize,
        ["yandexkassa/orderStatus"] = ProxyOrderStatus,
        ["ecommpay/register"] = (st, c) => ProxyRegister(st, c, "ecommpay"),
        ["ecommpay/finishAuthorize"] = ProxyFinishAuthorize,
        ["ecommpay/orderStatus"] = ProxyOrderStatus,
    };

    public static JObject Ok(JObject fields = null)
    {
        var reply = new JObject { ["errorCode"] = 0, ["errorMessage"] = null, ["displayMessage"] = null };
        if (fields != null)
            foreach (var p in fields.Properties())
                reply[p.Name] = p.Value;
        return reply;
    }

    public static JObject Err(int code, string display) =>
        new() { ["errorCode"] = code, ["errorMessage"] = display, ["displayMessage"] = display };

    static JObject List(ServerState st, string name, JToken value) =>
        Ok(new JObject { ["revision"] = st.Revisions.GetValueOrDefault(name), [name] = value });

    static JObject ConfigWithRevisions(ServerState st)
    {
        var config = (JObject)st.Config.DeepClone();
        config["revisionServer"] = JObject.FromObject(st.Revisions);
        if (st.Smtp != null) config["emailOrderFromEncrypt"] = st.Smtp.ConfigValue();
        return config;
    }

    // ---------------------------------------------------------------- token

    const string AccountLogin = "YOUR_LOGIN";
    const string AccountPassword = "YOUR_PASSWORD";

    public static TokenInfo CheckToken(ServerState st, string authorization)
    {
        const string bearer = "Bearer ";
        if (authorization == null || !authorization.StartsWith(bearer, StringComparison.OrdinalIgnoreCase)) return null;
        var token = st.Tokens.GetValueOrDefault(authorization[bearer.Length..].Trim());
        if (token == null || token.Expires <= st.Now) return null;
        return token;
    }

    static JObject GetToken(ServerState st, Call c)
    {
        var refresh = c.Str("refreshToken");
        var known = refresh == null ? null : st.RefreshTokens.GetValueOrDefault(refresh);
        if (known == null)
        {
            if (c.Str("login") != AccountLogin || c.Str("password") != AccountPassword)
                return Err(2, "Неверный логин или пароль приложения");
            refresh = NewRefreshToken(st, null, false);
            known = st.RefreshTokens[refresh];
        }
        return Ok(new JObject
        {
            ["token"] = IssueToken(st, known.Phone, known.IsConfirm),
            ["refreshToken"] = refresh,
            ["requestTimeout"] = 60,
        });
    }

    static string IssueToken(ServerState st, string phone, bool isConfirm)
    {
        var token = Protocol.MakeToken(st.TokenLifeMinutes, phone, isConfirm);
        st.Tokens[token] = new TokenInfo { Token = token, Phone = phone, IsConfirm = isConfirm, Expires = st.Now.AddMinutes(st.TokenLifeMinutes) };
        return token;
    }

    static string NewRefreshToken(ServerState st, string phone, bool isConfirm)
    {
        var refresh = "r-" + Guid.NewGuid().ToString("N");
        st.RefreshTokens[refresh] = new TokenInfo { Token = refresh, Phone = phone, IsConfirm = isConfirm, Expires = DateTime.MaxValue };
        return refresh;
    }

    // ---------------------------------------------------------------- lists and addresses

    static JArray StreetsByCity(ServerState st) => new(st.Streets.GroupBy(s => (string)s["cityId"]).Select(g => new JObject
    {
        ["cityId"] = g.Key,
        ["streetList"] = new JArray(g.Select(s => new JObject { ["cityId"] = s["cityId"], ["id"] = s["id"], ["name"] = s["name"] })),
    }));

    static JObject FindCity(ServerState st, JObject address)
    {
        if (address == null) return null;
        var cityId = (string)address.GetValue("cityId", StringComparison.OrdinalIgnoreCase);
        var name = ((string)address.GetValue("city", StringComparison.OrdinalIgnoreCase))?.Trim();
        var alias = ((string)address.GetValue("cityAlias", StringComparison.OrdinalIgnoreCase))?.Trim();
        return st.Cities.OfType<JObject>().FirstOrDefault(x =>
            (cityId != null && string.Equals((string)x["id"], cityId, StringComparison.OrdinalIgnoreCase)) ||
            (!string.IsNullOrEmpty(name) && string.Equals((string)x["name"], name, StringComparison.OrdinalIgnoreCase)) ||
            (!string.IsNullOrEmpty(alias) && string.Equals((string)x["alias"], alias, StringComparison.OrdinalIgnoreCase)));
    }

    static bool HasOrderType(JObject terminal, string type) =>
        terminal["orderTypeList"] is not JArray list || list.Count == 0 || list.Any(t => string.Equals((string)t, type, StringComparison.OrdinalIgnoreCase));

    /// <summary>Terminals that deliver to the city: by city id, else by the city's region.</summary>
    static List<JObject> DeliveryTerminals(ServerState st, JObject city) =>
        st.Terminals.OfType<JObject>().Where(t =>
            (bool?)t["isHide"] != true && (bool?)t["isOrderProhibited"] != true && HasOrderType(t, "delivery") &&
            ((t["cityIdList"] as JArray)?.Any(id => string.Equals((string)id, (string)city["id"], StringComparison.OrdinalIgnoreCase)) == true ||
             (t["regionList"] as JArray)?.Any(r => string.Equals((string)r, (string)city["region"], StringComparison.OrdinalIgnoreCase)) == true)).ToList();

    static JObject CheckAddress(ServerState st, Call c)
    {
        var city = FindCity(st, c.Body);
        var terminals = city == null ? new List<JObject>() : DeliveryTerminals(st, city);
        var reply = Ok(new JObject { ["allowedItems"] = new JArray(terminals.Select(t => new JObject { ["terminalId"] = t["id"] })) });
        if (terminals.Count == 0) reply["displayMessage"] = "Заказ не может быть доставлен по указанному адресу";
        return reply;
    }

    static JObject GetAddressByLocation(ServerState st, Call c)
    {
        var lat = (double?)c.Get("latitude") ?? 0;
        var lon = (double?)c.Get("longitude") ?? 0;
        // Nearest street of the data, on a flat approximation (km); none within 30 km: no address.
        var nearest = st.Streets.OfType<JObject>()
            .Select(s => (street: s, km: Math.Sqrt(Math.Pow(((double)s["latitude"] - lat) * 111.3, 2) +
                                                 Math.Pow(((double)s["longitude"] - lon) * 111.3 * Math.Cos(lat * Math.PI / 180), 2))))
            .OrderBy(x => x.km).FirstOrDefault();
        if (nearest.street == null || nearest.km > 30) return Err(1, "Адрес не найден");
        var city = st.Cities.OfType<JObject>().First(x => (string)x["id"] == (string)nearest.street["cityId"]);
        return Ok(new JObject
        {
            ["address"] = new JObject
            {
                ["city"] = city["name"], ["cityAlias"] = city["alias"], ["cityId"] = city["id"],
                ["street"] = nearest.street["name"], ["streetId"] = nearest.street["id"],
                ["home"] = null, ["housing"] = null,
                ["location"] = new JObject { ["latitude"] = lat, ["longitude"] = lon },
            },
        });
    }

    // ---------------------------------------------------------------- table, reviews, push, errors

    static JObject BookTable(ServerState st, Call c)
    {
        var terminal = FindTerminal(st, c.Str("terminalId"));
        if (terminal == null) return Err(1, "Ресторан не найден");
        if ((bool?)terminal["isBookProhibited"] == true) return Err(1, "В этом ресторане бронирование столов недоступно");
        if (string.IsNullOrWhiteSpace(c.Str("phone")) || string.IsNullOrWhiteSpace(c.Str("name"))) return Err(1, "Укажите имя и телефон");
        if (((int?)c.Get("person") ?? 0) < 1) return Err(1, "Укажите количество гостей");
        if (!DateTime.TryParseExact(c.Str("date"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            return Err(1, "Не указаны дата и время брони");
        var gapMin = (int?)terminal["bookTableGapMinInMinute"] ?? 0;
        var gapMax = (int?)terminal["bookTableGapMaxInMinute"] ?? 0;
        // The app books in whole minutes: the earliest minute counts as in time.
        var earliest = st.Now.AddMinutes(gapMin);
        if (date < earliest.Date.AddHours(earliest.Hour).AddMinutes(earliest.Minute)) return Err(1, $"Стол можно забронировать не раньше чем через {gapMin} мин.");
        if (gapMax > 0 && date > st.Now.AddMinutes(gapMax)) return Err(1, $"Стол можно забронировать не позже чем за {gapMax / 1440} дн.");
        if (!IsOpen(terminal, date, out var hours)) return Err(1, $"В это время ресторан не работает ({hours})");
        var booking = (JObject)c.Body.DeepClone();
        st.Bookings.Add(booking);
        Console.WriteLine($"[bookTable] {terminal["name"]}: {c.Str("date")}, {c.Get("person")} чел., {c.Str("name")} {c.Str("phone")}");
        return Ok(new JObject { ["displayMessage"] = "Спасибо! Ваша заявка на бронь стола принята" });
    }

    static JObject SaveReview(ServerState st, Call c)
    {
        var rate = (int?)c.Get("rate") ?? 0;
        // 0: no stars chosen (the app sends that and reads it back as "no rating")
        if (rate < 0 || rate > 5) return Err(1, "Оценка должна быть от 0 до 5");
        var review = (JObject)c.Body.DeepClone();
        review["date"] = st.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        st.Reviews.Add(review);
        Console.WriteLine($"[{c.Name}] {rate}/5 {c.Str("name")} {c.Str("phone")}");
        return Ok();
    }

    static JObject UpdatePushToken(ServerState st, Call c)
    {
        var phone = ServerState.Digits(c.Str("phone"));
        if (!st.PushTokens.TryGetValue(phone, out var set)) st.PushTokens[phone] = set = new HashSet<string>();
        if (c.Str("removeToken") is { Length: > 0 } remove) set.Remove(remove);
        if (c.Str("addToken") is { Length: > 0 } add) set.Add(add);
        return Ok();
    }

    static JObject SendError(ServerState st, Call c)
    {
        var text = $"{c.Str("message")} | {string.Join(" | ", (c.Get("details") as JArray)?.Select(d => (string)d) ?? Array.Empty<string>())}";
        st.Errors.Add(text);
        Console.WriteLine("[sendError] " + text);
        return Ok();
    }

    // ---------------------------------------------------------------- helpers

    static JObject FindTerminal(ServerState st, string id) =>
        id == null ? null : st.Terminals.OfType<JObject>().FirstOrDefault(t => string.Equals((string)t["id"], id, StringComparison.OrdinalIgnoreCase));

    /// <summary>Opening hours are listed Monday first; from/to are minutes from midnight.</summary>
    static JObject OpeningHour(JObject terminal, DateTime at) =>
        (terminal["openingHours"] as JArray)?.ElementAtOrDefault(((int)at.DayOfWeek + 6) % 7) as JObject;

    static bool IsOpen(JObject terminal, DateTime at, out string hoursText)
    {
        var hour = OpeningHour(terminal, at);
        hoursText = (string)terminal["openingHoursStr"] ?? "";
        if (hour == null || (bool?)hour["allDay"] == true) return (bool?)hour?["closed"] != true;
        if ((bool?)hour["closed"] == true) return false;
        var minute = at.Hour * 60 + at.Minute;
        return minute >= (int)hour["from"] && minute < (int)hour["to"];
    }

    static string Money(decimal sum) => sum.ToString("0.00", CultureInfo.InvariantCulture);

    static string Iso(DateTime date) => date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
}
