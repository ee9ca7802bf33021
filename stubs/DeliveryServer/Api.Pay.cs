// Replacement of the app's back end (no real server can be had): the payment endpoints
// (onlinepay, CloudPayments proxy, Tinkoff and the Tinkoff-shaped proxies). Payment is billing: they register a payment and
// report its state, and never pay by themselves; only ServerState.MarkPaid (a test) pays one.
using Newtonsoft.Json.Linq;

namespace DeliveryServer;

public static partial class Api
{
    static JObject PayConfig() => new()
    {
        ["timeoutOnlinePayFlow"] = 600, ["timeoutRequest"] = 40, ["delayGetPaymentInfo"] = 2,
        ["hiddenUrlList"] = new JArray(), ["appUrlList"] = new JArray(),
    };

    static decimal PaymentSum(ServerState st, JObject orderRequest)
    {
        var items = (Value(Field(orderRequest, "order"), "paymentItems") as JArray)?.OfType<JObject>().ToList();
        if (items is { Count: > 0 }) return items.Sum(p => (decimal?)Value(p, "sum") ?? 0);
        // Binding a card charges the binding amount: the app's one line of the "order".
        if ((string)Value(orderRequest, "requestSource") == "AddBankCard")
            return (Value(Field(orderRequest, "order"), "items") as JArray)?.Sum(i => (decimal?)Value((JObject)i, "sum") ?? 0) ?? 0;
        return OrderSum(st, orderRequest, out _);
    }

    static JObject OnlinePayRegister(ServerState st, Call c)
    {
        var orderId = c.Str("orderId");
        if (!Guid.TryParse(orderId, out _)) return Err(1, "Не указан заказ");
        var orderRequest = c.Get("orderRequest") as JObject;
        if (orderRequest == null) return Err(1, "Нет данных заказа");
        var payment = st.Payments.LastOrDefault(p => p.Provider == "onlinepay" && p.Key == orderId);
        if (payment?.Paid == true) return Err(1, "Заказ уже оплачен");
        var subtype = c.Str("paymentSubtype") ?? "bankcard";
        if (subtype is not ("bankcard" or "googlepay" or "sbp")) return Err(1, "Способ оплаты недоступен");
        if (payment == null) st.Payments.Add(payment = new Payment { Key = orderId, OrderId = orderId, Provider = "onlinepay" });
        payment.SaveCard = (bool?)c.Get("isSaveCard") == true;
        payment.OrderRequest = (JObject)orderRequest.DeepClone();
        payment.Sum = PaymentSum(st, orderRequest);
        // A saved card or a Google Pay token is charged by the bank in the background; a new card
        // is entered on the provider's page.
        payment.State = c.Str("paymentKey") != null || c.Str("encryptedPaymentData") != null ? "payment.pending" : "payment.webview";
        payment.Utstamp = st.UnixNow();
        Console.WriteLine($"[onlinepay] заказ {orderId}: {Money(payment.Sum)} руб., {subtype}, {payment.State}");
        return Ok(new JObject { ["config"] = PayConfig() });
    }

    static JObject OnlinePayGetPaymentInfo(ServerState st, Call c)
    {
        var orderId = c.Str("orderId");
        var payment = st.Payments.LastOrDefault(p => p.Provider == "onlinepay" && p.Key == orderId);
        if (payment == null) return Err(1, "Платёж не найден");
        CreatePaidOrder(st, c, payment);
        var info = new JObject();
        if (payment.State == "payment.webview") info["url"] = "{server}/pay/" + orderId;
        if (payment.Paid && payment.SaveCard)
        {
            info["paymentKey"] = "card-" + payment.PaymentId;
            info["pan"] = "4111 11** **** 1111";
            info["cardType"] = "visa";
            info["bankName"] = "Тестовый банк";
        }
        return Ok(new JObject
        {
            ["state"] = payment.State,
            ["displayMessage"] = payment.Message,
            ["utstamp"] = payment.Utstamp,
            ["paymentId"] = payment.PaymentId,
            ["info"] = info,
            ["config"] = PayConfig(),
        });
    }

    /// <summary>
    /// The server-side flow: once paid, the order registered with the payment is created here (the
    /// app then follows it by getOrderInfo2); if it can't be, the payment is refunded.
    /// </summary>
    static void CreatePaidOrder(ServerState st, Call c, Payment payment)
    {
        if (!payment.Paid || payment.OrderRequest == null || (string)Value(payment.OrderRequest, "requestSource") == "AddBankCard") return;
        if (!Guid.TryParse(payment.OrderId, out var externalId) || st.Orders.Any(o => o.ExternalId == externalId) || payment.State != "payment.succeeded") return;
        var request = (JObject)payment.OrderRequest.DeepClone();
        request["onlinePayOrderId"] = payment.PaymentId;
        var created = CreateOrder(st, new Call { Name = "createOrder2", Body = request, Query = c.Query, Headers = c.Headers, Token = c.Token }, true);
        if ((int?)created["errorCode"] == 0) return;
        payment.State = "refund.succeeded";
        payment.Message = $"{created["displayMessage"]}. Оплата возвращена на карту";
        payment.Utstamp = st.UnixNow();
    }

    static JObject OnlinePayCancel(ServerState st, Call c)
    {
        var payment = st.Payments.LastOrDefault(p => p.Provider == "onlinepay" && p.Key == c.Str("orderId"));
        if (payment == null) return Err(1, "Платёж не найден");
        if (payment.Paid) return Err(1, "Платёж уже проведён");
        payment.State = "payment.canceled";
        payment.Utstamp = st.UnixNow();
        return Ok();
    }

    /// <summary>CloudPayments/Tinkoff(-shaped) register: an invoice and the provider's page for it.</summary>
    static JObject ProxyRegister(ServerState st, Call c, string provider)
    {
        var orderRequest = c.Get("orderRequest") as JObject;
        if (orderRequest == null) return Err(1, "Нет данных заказа");
        var key = Guid.NewGuid().ToString("N");
        var payment = new Payment
        {
            Key = key, Provider = provider, State = "payment.webview", Utstamp = st.UnixNow(),
            OrderId = (string)Value(Field(orderRequest, "order"), "externalId"),
            Sum = (decimal?)c.Get("sum") ?? PaymentSum(st, orderRequest),
        };
        st.Payments.Add(payment);
        Console.WriteLine($"[{provider}] счёт {key}: {Money(payment.Sum)} руб.");
        var config = new JObject
        {
            ["checkPaymentUrlList"] = new JArray("{server}/pay/"),
            ["hiddenUrlList"] = new JArray(),
            ["returnUrlDM"] = "{server}/pay/" + key + "/success",
            ["failUrlDM"] = "{server}/pay/" + key + "/fail",
            ["timeoutPaymentFlow"] = 300,
        };
        return provider != "cloudpayments"
            ? Ok(new JObject { ["paymentId"] = key, ["paymentUrl"] = "{server}/pay/" + key, ["config"] = config })
            : Ok(new JObject { ["invoiceId"] = key, ["formUrl"] = "{server}/pay/" + key, ["postData"] = null, ["config"] = config });
    }

    static JObject ProxyFinishAuthorize(ServerState st, Call c) => Err(1, "Оплата через Google Pay недоступна");

    static JObject ProxyOrderStatus(ServerState st, Call c)
    {
        var ids = new[] { c.Str("orderExId"), c.Str("paymentId"), c.Str("orderId") }.Where(x => x != null).ToList();
        var payment = st.Payments.LastOrDefault(p => p.Provider != "onlinepay" && (ids.Contains(p.Key) || ids.Contains(p.OrderId)));
        if (payment == null) return Err(1, "Платёж не найден");
        if (!payment.Paid)
        {
            var unpaid = Err(1, "Оплата не поступила");
            unpaid["actionCode"] = 1;
            return unpaid;
        }
        return Ok(new JObject { ["paymentId"] = payment.Key, ["transactionId"] = payment.PaymentId, ["rebillId"] = null, ["pan"] = "4111 11** **** 1111", ["actionCode"] = 0 });
    }
}
