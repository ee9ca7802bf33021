// Replacement of the app's back end (no real server can be had): the order check (sum from the
// menu prices and modifiers, stop list, minimum sum, working hours, delivery zone), order creation
// with a number, order states that move on with time, and the customer's order list.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace DeliveryServer;

public static partial class Api
{
    /// <summary>
    /// Both the order check and order creation run through Check, which picks the terminal from the
    /// self-service flag, the address's city and the requested terminal, then rejects in turn on
    /// unknown dishes, stop-list balance, opening hours and minimum delivery sum. CreateOrder looks
    /// up the externalId first, so a repeated request returns the order already stored instead of
    /// making a new one. An order's state is not stored: it is worked out from the time since
    /// creation divided by OrderStepSeconds, and capped at the last state. Building any order reply
    /// first runs AdvanceOrders, so cashback is credited whenever a reply is built.
    /// </summary>
    const int Success = 0, RejectByMinSum = 1, RejectByWorkTime = 2, RejectByZone = 3, RejectByStopList = 4, RejectByPriceList = 5;

    class OrderCheck
    {
        public int ResultState;
        public string Problem;
        public JObject Terminal;
        public decimal Sum;
        public int Duration;
        public bool IsSelfService;
    }

    static JObject Field(JObject o, string name) => o?.GetValue(name, StringComparison.OrdinalIgnoreCase) as JObject;
    static JToken Value(JObject o, string name) => o?.GetValue(name, StringComparison.OrdinalIgnoreCase);

    static IEnumerable<JObject> Products(ServerState st) => ((JArray)st.Nomenclature["productList"]).OfType<JObject>();

    /// <summary>Sum of the order at the menu's prices: product price × amount, plus each modifier's
    /// price × (amount − its free quantity) per unit of the product.</summary>
    static decimal OrderSum(ServerState st, JObject orderRequest, out string unknownProduct)
    {
        unknownProduct = null;
        decimal sum = 0;
        foreach (var item in (Value(Field(orderRequest, "order"), "items") as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
        {
            var product = Products(st).FirstOrDefault(p => string.Equals((string)p["id"], (string)Value(item, "id"), StringComparison.OrdinalIgnoreCase));
            if (product == null || (bool?)product["isntIncludedInMenu"] == true)
            {
                if ((bool?)Value(item, "isDeliveryService") == true || (bool?)Value(item, "isServiceFee") == true) continue;
                unknownProduct ??= (string)Value(item, "name") ?? (string)Value(item, "id");
                continue;
            }
            var amount = (decimal?)Value(item, "amount") ?? 0;
            sum += (decimal)product["price"] * amount;
            foreach (var modifier in (Value(item, "modifiers") as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
            {
                var modifierId = (string)Value(modifier, "id");
                var modifierProduct = Products(st).FirstOrDefault(p => string.Equals((string)p["id"], modifierId, StringComparison.OrdinalIgnoreCase));
                if (modifierProduct == null)
                {
                    unknownProduct ??= (string)Value(modifier, "name") ?? modifierId;
                    continue;
                }
                var free = ModifierRules(product).FirstOrDefault(r => string.Equals((string)r["modifierId"], modifierId, StringComparison.OrdinalIgnoreCase)
                                                                     || string.Equals((string)r["modifierId"], (string)modifierProduct["groupId"], StringComparison.OrdinalIgnoreCase))?["freeQuantity"];
                var count = (decimal?)Value(modifier, "amount") ?? 0;
                sum += (decimal)modifierProduct["price"] * Math.Max(0, count - ((decimal?)free ?? 0)) * amount;
            }
        }
        return sum;
    }

    static IEnumerable<JObject> ModifierRules(JObject product) =>
        ((product["modifiers"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
        .Concat((product["groupModifiers"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>());

    static DateTime OrderTime(ServerState st, JObject order)
    {
        var text = (string)Value(order, "date");
        var now = st.Now;
        if (text != null && DateTimeOffset.TryParseExact(text, "yyyy-MM-dd HH:mm:ss zzz", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            return date.LocalDateTime > now ? date.DateTime : now; // the wall time the customer chose
        return now;
    }

    /// <summary>The time the customer chose, else as soon as the order is ready.</summary>
    static DateTime DeliveryDate(Order order, JObject orderJson) =>
        DateTimeOffset.TryParseExact((string)Value(orderJson, "date"), "yyyy-MM-dd HH:mm:ss zzz", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
            ? date.DateTime
            : order.Created.AddMinutes(order.DurationMinutes);

    static OrderCheck Check(ServerState st, JObject orderRequest)
    {
        var order = Field(orderRequest, "order");
        var address = Field(order, "address");
        var result = new OrderCheck { IsSelfService = (bool?)Value(order, "isSelfService") == true };
        var terminal = FindTerminal(st, (string)Value(orderRequest, "deliveryTerminalId"));

        if (!result.IsSelfService)
        {
            // The delivery zone: a known city of the address decides the terminal.
            var city = FindCity(st, address);
            if (city == null && !string.IsNullOrWhiteSpace((string)Value(address, "city")))
                return Reject(RejectByZone, "Доставка по этому адресу не выполняется");
            if (city != null)
            {
                var serving = DeliveryTerminals(st, city);
                if (serving.Count == 0) return Reject(RejectByZone, $"Доставка в город {city["name"]} не выполняется");
                if (terminal == null || !serving.Contains(terminal)) terminal = serving[0];
            }
            terminal ??= st.Terminals.OfType<JObject>().FirstOrDefault(t => HasOrderType(t, "delivery"));
        }
        else
        {
            terminal ??= st.Terminals.OfType<JObject>().FirstOrDefault(t => HasOrderType(t, "selfservice"));
        }
        result.Terminal = terminal;
        var when = OrderTime(st, order);
        var hour = OpeningHour(terminal, when);
        result.Duration = (int?)hour?[result.IsSelfService ? "selfServiceDurationInMinutes" : "deliveryDurationInMinutes"] ?? 60;

        // The address page asks only which terminal serves the address (its probe sends 1000 pcs).
        if (string.Equals((string)Value(orderRequest, "requestSource"), "Address", StringComparison.OrdinalIgnoreCase))
            return result;

        result.Sum = OrderSum(st, orderRequest, out var unknown);
        if (unknown != null) return Reject(RejectByPriceList, $"Блюдо «{unknown}» больше не продаётся. Удалите его из корзины");

        foreach (var item in (Value(order, "items") as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
        {
            var amount = (decimal?)Value(item, "amount") ?? 0;
            var ids = new[] { (string)Value(item, "id") }.Concat(((Value(item, "modifiers") as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>()).Select(m => (string)Value(m, "id")));
            foreach (var id in ids)
            {
                var stop = st.StopList.OfType<JObject>().FirstOrDefault(s =>
                    string.Equals((string)s["terminalId"], (string)terminal["id"], StringComparison.OrdinalIgnoreCase) &&
                    string.Equals((string)s["productId"], id, StringComparison.OrdinalIgnoreCase));
                if (stop != null && (decimal)stop["balance"] < amount)
                {
                    var name = (string)Products(st).First(p => string.Equals((string)p["id"], id, StringComparison.OrdinalIgnoreCase))["name"];
                    return Reject(RejectByStopList, (decimal)stop["balance"] <= 0
                        ? $"«{name}» закончился в ресторане «{terminal["name"]}»"
                        : $"«{name}» осталось только {(decimal)stop["balance"]:0.##} шт.");
                }
            }
        }

        if (!IsOpen(terminal, when, out var hoursText))
            return Reject(RejectByWorkTime, $"Ресторан «{terminal["name"]}» в это время не работает ({hoursText})");

        var minSum = (decimal?)hour?["minSum"] ?? 0;
        if (!result.IsSelfService && result.Sum < minSum)
            return Reject(RejectByMinSum, $"Минимальная сумма заказа на доставку {Money(minSum)} руб.");
        return result;

        OrderCheck Reject(int state, string problem)
        {
            result.ResultState = state;
            result.Problem = problem;
            return result;
        }
    }

    static JObject CheckCreateOrder(ServerState st, Call c)
    {
        var check = Check(st, c.Body);
        return Ok(new JObject
        {
            ["checkResult"] = new JObject
            {
                ["resultState"] = check.ResultState,
                ["problem"] = check.Problem,
                ["sum"] = check.Sum,
                ["deliveryRestriction"] = check.Terminal == null ? null : new JObject
                {
                    ["deliveryTerminalId"] = check.Terminal["id"],
                    ["deliveryDurationInMinutes"] = check.Duration,
                },
                ["deliveryServiceProductInfo"] = null,
                ["serviceFeeProductInfo"] = null,
                ["customer"] = null,
                ["orderTypeId"] = null,
                ["onlinePaySubtypeAvailableList"] = st.OnlinePaySubtypes,
                ["onlinePayTest"] = true,
            },
        });
    }

    static JObject CreateOrder(ServerState st, Call c, bool v2)
    {
        var request = c.Body;
        var orderJson = Field(request, "order");
        if (!Guid.TryParse((string)Value(orderJson, "externalId"), out var externalId)) return Err(1, "Не указан идентификатор заказа");
        var order = st.Orders.FirstOrDefault(o => o.ExternalId == externalId);
        if (order == null)
        {
            if ((Value(orderJson, "items") as JArray)?.Count is null or 0) return Err(1, "В заказе нет блюд");
            var check = Check(st, request);
            if (check.ResultState != Success) return Err(1, check.Problem);
            // The restaurant's till doesn't answer (its terminal's "isTillOffline"): the order is received, not confirmed;
            // an error without a message for the customer.
            if ((bool?)check.Terminal["isTillOffline"] == true)
                return new JObject { ["errorCode"] = 1, ["errorMessage"] = $"Касса ресторана «{check.Terminal["name"]}» не отвечает", ["state"] = "register", ["status"] = "Не подтверждён" };

            // Billing stays in force: an order paid online is taken only after its payment went through.
            var onlineCode = (string)st.Config["onlinePayTypeCode"];
            var online = (Value(orderJson, "paymentItems") as JArray)?.OfType<JObject>().Any(p =>
                (bool?)Value(p, "isProcessedExternally") == true ||
                string.Equals((string)Value(Field(p, "paymentType"), "code"), onlineCode, StringComparison.OrdinalIgnoreCase)) == true;
            var onlinePayOrderId = (string)Value(request, "onlinePayOrderId");
            if (online && !st.Payments.Any(p => p.Paid && (p.OrderId == externalId.ToString() || (onlinePayOrderId != null && p.PaymentId == onlinePayOrderId))))
                return Err(1, "Оплата заказа не получена");

            var phone = (string)Value(Field(request, "customer"), "phone") ?? (string)Value(orderJson, "phone");
            var digits = ServerState.Digits(phone);
            var customer = c.Token.IsConfirm && ServerState.Digits(c.Token.Phone) == digits ? st.Customers.GetValueOrDefault(digits) : null;
            var bonus = (Value(request, "bonusPaymentList") as JArray)?.Sum(b => (decimal?)b["sum"] ?? 0) ?? 0;
            if (bonus > 0)
            {
                if (customer == null) return Err(1, "Оплата бонусами доступна после входа по номеру телефона");
                if (bonus > customer.Balance) return Err(1, $"Недостаточно бонусов: на счёте {Money(customer.Balance)}");
                if (bonus > check.Sum) return Err(1, "Бонусами нельзя оплатить больше суммы заказа");
            }

            order = new Order
            {
                ExternalId = externalId,
                Number = st.NextOrderNumber(),
                ShortCode = st.NewShortCode(),
                Created = st.Now,
                Request = (JObject)request.DeepClone(),
                Sum = check.Sum,
                Discount = (decimal?)Value(request, "discount") ?? 0,
                BonusPaid = bonus,
                TerminalId = (string)check.Terminal["id"],
                TerminalName = (string)check.Terminal["name"],
                IsSelfService = check.IsSelfService,
                DurationMinutes = check.Duration,
                CustomerPhone = digits.Length > 0 ? digits : null,
            };
            st.Orders.Add(order);
            if (bonus > 0)
            {
                customer.Balance -= bonus;
                customer.Transactions.Add(new BonusTransaction { Date = st.Now, Name = "Оплата бонусами", Description = $"Заказ №{order.Number}", Sum = -bonus });
            }
            Console.WriteLine($"[order] №{order.Number} {Money(order.Sum)} руб., {(order.IsSelfService ? "самовывоз" : "доставка")}, {order.TerminalName}, {phone}");
        }

        var reply = OrderReply(st, order);
        reply["config"] = new JObject { ["timeoutOrderCreateFlow"] = 600, ["timeoutRequest"] = 40, ["delayGetOrderInfo"] = 2 };
        if (!v2)
        {
            reply["ownerMessage"] = null;
            reply["orderIsChanged"] = false;
            reply["onlinePayIsVoid"] = false;
        }
        return reply;
    }

    static JObject GetOrderInfo(ServerState st, Call c)
    {
        var id = c.Str("orderId");
        var order = Guid.TryParse(id, out var guid) ? st.Orders.FirstOrDefault(o => o.ExternalId == guid) : null;
        if (order == null) return Err(1, "Заказ не найден");
        var reply = OrderReply(st, order);
        reply["utstamp"] = (order.Created.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds + StateIndex(st, order);
        reply["config"] = new JObject { ["timeoutOrderCreateFlow"] = 600, ["timeoutRequest"] = 40, ["delayGetOrderInfo"] = 2 };
        return reply;
    }

    static JObject GetOrderList(ServerState st, Call c)
    {
        var digits = ServerState.Digits(c.Str("phone"));
        var customerId = c.Str("customerId");
        var customer = st.Customers.Values.FirstOrDefault(x => x.Id.ToString() == customerId) ?? st.Customers.GetValueOrDefault(digits);
        var phone = customer != null ? ServerState.Digits(customer.Phone) : digits;
        if (phone.Length == 0 || !c.Token.IsConfirm || ServerState.Digits(c.Token.Phone) != phone) return Err(2, "Необходимо войти по номеру телефона");
        return Ok(new JObject
        {
            ["orderList"] = new JArray(st.Orders.Where(o => o.CustomerPhone == phone).OrderByDescending(o => o.Created).Select(o =>
            {
                var r = OrderReply(st, o);
                return new JObject { ["state"] = r["state"], ["status"] = r["status"], ["orderInfo"] = r["orderInfo"] };
            })),
        });
    }

    // ---------------------------------------------------------------- states

    static readonly string[] DeliveryStates = { "new", "cooking", "onway", "completed" };
    static readonly string[] SelfServiceStates = { "new", "cooking", "completed" };

    static int StateIndex(ServerState st, Order order)
    {
        var states = order.IsSelfService ? SelfServiceStates : DeliveryStates;
        var step = Math.Max(1, st.OrderStepSeconds);
        return (int)Math.Min(states.Length - 1, Math.Max(0, (st.Now - order.Created).TotalSeconds) / step);
    }

    static string StateOf(ServerState st, Order order) => (order.IsSelfService ? SelfServiceStates : DeliveryStates)[StateIndex(st, order)];

    static string StatusText(string state, bool selfService) => state switch
    {
        "new" => "Принят",
        "cooking" => "Готовится",
        "onway" => "В пути",
        _ => selfService ? "Выдан" : "Доставлен",
    };

    /// <summary>Completed orders of known customers earn their cashback once.</summary>
    static void AdvanceOrders(ServerState st)
    {
        foreach (var order in st.Orders.Where(o => !o.CashbackDone && o.CustomerPhone != null && StateOf(st, o) == "completed"))
        {
            if (!st.Customers.TryGetValue(order.CustomerPhone, out var customer)) continue;
            order.CashbackDone = true;
            var bonus = Cashback(st, order.Sum - order.Discount - order.BonusPaid);
            if (bonus > 0) Accrue(st, customer, bonus, "Начисление", $"Заказ №{order.Number}");
        }
    }

    static JObject OrderReply(ServerState st, Order order)
    {
        AdvanceOrders(st);
        var state = StateOf(st, order);
        var request = order.Request;
        var orderJson = Field(request, "order");
        var customer = Field(request, "customer");
        return Ok(new JObject
        {
            ["state"] = state,
            ["status"] = StatusText(state, order.IsSelfService),
            ["orderInfo"] = new JObject
            {
                ["orderId"] = order.ExternalId,
                ["number"] = order.Number.ToString(),
                ["status"] = StatusText(state, order.IsSelfService),
                ["sum"] = order.Sum,
                ["discount"] = order.Discount,
                ["items"] = Value(orderJson, "items")?.DeepClone() ?? new JArray(),
                ["payments"] = Value(orderJson, "paymentItems")?.DeepClone() ?? new JArray(),
                ["organization"] = st.Organization["id"],
                ["deliveryTerminal"] = new JObject { ["deliveryTerminalId"] = order.TerminalId, ["restaurantName"] = order.TerminalName },
                ["customer"] = customer == null ? null : new JObject { ["id"] = Value(customer, "id"), ["name"] = Value(customer, "name"), ["phone"] = Value(customer, "phone") },
                ["address"] = order.IsSelfService ? null : Value(orderJson, "address")?.DeepClone(),
                ["createdTime"] = Iso(order.Created),
                ["deliveryDate"] = Iso(DeliveryDate(order, orderJson)),
                ["durationInMinutes"] = order.DurationMinutes,
                ["isSelfInside"] = Value(request, "isSelfInside") ?? false,
                ["noCall"] = Value(request, "noCall") ?? false,
                ["shortCode"] = order.ShortCode,
            },
        });
    }
}
