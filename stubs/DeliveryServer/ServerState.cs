// Replacement of the app's back end (no real server can be had): everything the server knows,
// kept in memory. The reference data comes from data/*.json; tokens, customers, codes, orders,
// payments, bookings and reviews live here while the server runs. Tests reach this object to read
// the codes the "gateway" sent and to mark a payment paid (the payment endpoints never pay).
using Newtonsoft.Json.Linq;

namespace DeliveryServer;

public class ServerState
{
    /// <summary>One lock for every request: handlers run one at a time.</summary>
    public readonly object Sync = new();

    public ServerState(string dataDir)
    {
        DataDir = dataDir;
        // Each data file opens with a comment line naming it as this replacement's data.
        JToken Load(string name) => JToken.Parse(File.ReadAllText(Path.Combine(dataDir, name)), new JsonLoadSettings { CommentHandling = CommentHandling.Ignore });
        Config = (JObject)Load("config.json");
        Cities = (JArray)Load("cities.json");
        Streets = (JArray)Load("streets.json");
        Organization = (JObject)Load("organization.json");
        Terminals = (JArray)Load("terminals.json");
        Nomenclature = (JObject)Load("nomenclature.json");
        StopList = (JArray)Load("stoplist.json");
        PaymentTypes = (JArray)Load("paymenttypes.json");
        Actions = (JArray)Load("actions.json");
        ReviewQuestions = (JArray)Load("reviewquestions.json");
        News = (JArray)Load("news.json");
        Loyalty = (JObject)Load("loyalty.json");
        foreach (var p in ((JObject)Config["revisionServer"]).Properties())
            Revisions[p.Name] = (int)p.Value;
    }

    public string DataDir { get; }
    public JObject Config { get; }
    public JArray Cities { get; }
    public JArray Streets { get; }
    public JObject Organization { get; }
    public JArray Terminals { get; }
    public JObject Nomenclature { get; }
    public JArray StopList { get; }
    public JArray PaymentTypes { get; }
    public JArray Actions { get; }
    public JArray ReviewQuestions { get; }
    public JArray News { get; }
    /// <summary>The check-in order's sum at start and the gift rule (data/loyalty.json).</summary>
    public JObject Loyalty { get; }

    /// <summary>Revision of each list (config "revisionServer" names); BumpRevision after changing a list.</summary>
    public Dictionary<string, int> Revisions { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The server's clock (terminal hours, order states, codes); a test may replace it.</summary>
    public Func<DateTime> Clock { get; set; } = () => DateTime.Now;
    public DateTime Now => Clock();

    /// <summary>
    /// Key of the bonus replies' "data", as the app's string.Encrypt() takes it:
    /// UtilShared.ReverseString("=81Xf91XfJVREx0TIV0QBxEUflVRL9lTPlEVQllUD5UR"), the placeholder key
    /// the app's source holds (Base64 of its placeholder text).
    /// </summary>
    public string DataKey { get; set; } = Protocol.DataKeyDefault;

    public int TokenLifeMinutes { get; set; } = 60;
    /// <summary>Seconds an order spends in each state (new, cooking, onway) before it moves on.</summary>
    public int OrderStepSeconds { get; set; } = 60;
    public int LoginCodeLifeSeconds { get; set; } = 300;
    public int CodeTriesMax { get; set; } = 5;
    public decimal WelcomeBonus { get; set; } = 100m;
    public decimal CashbackPercent { get; set; } = 5m;
    // The online-pay subtypes the order check offers (0 bank card, 2 Google Pay, 3 SBP).
    public JArray OnlinePaySubtypes { get; set; } = new JArray { 0 };
    /// <summary>Promo codes the loyalty calculation knows: code → percent off the order.</summary>
    public Dictionary<string, decimal> PromoCodes { get; } = new(StringComparer.OrdinalIgnoreCase) { ["START10"] = 10m };

    public Dictionary<string, TokenInfo> Tokens { get; } = new();
    public Dictionary<string, TokenInfo> RefreshTokens { get; } = new();
    /// <summary>Customers by phone digits.</summary>
    public Dictionary<string, Customer> Customers { get; } = new();
    /// <summary>Login codes by phone digits.</summary>
    public Dictionary<string, SentCode> LoginCodes { get; } = new();
    /// <summary>E-mail codes by "phone digits|e-mail".</summary>
    public Dictionary<string, SentCode> EmailCodes { get; } = new();
    /// <summary>Every message the SMS/e-mail gateway stand-in "sent" (also printed).</summary>
    public List<string> Outbox { get; } = new();
    public List<Order> Orders { get; } = new();
    public List<Payment> Payments { get; } = new();
    /// <summary>The order e-mail's mail server, when one was started (SmtpReceiver.Start); the config then names it.</summary>
    public SmtpReceiver Smtp { get; set; }
    public List<JObject> Bookings { get; } = new();
    public List<JObject> Reviews { get; } = new();
    public List<string> Errors { get; } = new();
    /// <summary>Push tokens by phone digits.</summary>
    public Dictionary<string, HashSet<string>> PushTokens { get; } = new();

    int _orderNumber = 100;
    int _cardNumber = 0;
    public int NextOrderNumber() => ++_orderNumber;
    public string NextCardNumber() => $"7700{++_cardNumber:D6}";

    public static string Digits(string phone) => new string((phone ?? "").Where(char.IsDigit).ToArray());

    public void Send(string message)
    {
        Outbox.Add(message);
        Console.WriteLine(message);
    }

    public void BumpRevision(string list)
    {
        lock (Sync) Revisions[list] = Revisions.GetValueOrDefault(list) + 1;
    }

    /// <summary>The last login code sent to this phone, or null.</summary>
    public string LastLoginCode(string phone)
    {
        lock (Sync) return LoginCodes.GetValueOrDefault(Digits(phone))?.Code;
    }

    /// <summary>The last verification code sent to this e-mail, or null.</summary>
    public string LastEmailCode(string email)
    {
        lock (Sync) return EmailCodes.Where(x => x.Key.EndsWith("|" + email?.Trim().ToLowerInvariant())).Select(x => x.Value.Code).LastOrDefault();
    }

    /// <summary>
    /// Billing is outside the server: the payment endpoints only register and report. A test marks
    /// a payment paid here, by the app's order id (ExternalId) or the provider's invoice/payment id.
    /// </summary>
    public bool MarkPaid(string orderOrPaymentId)
    {
        lock (Sync)
        {
            var found = Payments.Where(p => p.State != "payment.canceled" &&
                (string.Equals(p.OrderId, orderOrPaymentId, StringComparison.OrdinalIgnoreCase) || p.Key == orderOrPaymentId)).ToList();
            foreach (var p in found)
            {
                p.Paid = true;
                p.State = "payment.succeeded";
                p.PaymentId ??= "PAY-" + Guid.NewGuid().ToString("N")[..12].ToUpperInvariant();
                p.Utstamp = UnixNow();
            }
            return found.Count > 0;
        }
    }

    /// <summary>An eat-in order made by a waiter (no customer yet); returns its short code for bonus/checkinOrder.</summary>
    public string CreateCheckinOrder(decimal sum)
    {
        lock (Sync)
        {
            var terminal = Terminals.First();
            var order = new Order
            {
                ExternalId = Guid.NewGuid(),
                Number = NextOrderNumber(),
                ShortCode = NewShortCode(),
                Created = Now,
                Sum = sum,
                TerminalId = (string)terminal["id"],
                TerminalName = (string)terminal["name"],
                IsSelfService = true,
                Request = new JObject { ["order"] = new JObject { ["items"] = new JArray(), ["paymentItems"] = new JArray() } },
            };
            Orders.Add(order);
            return order.ShortCode;
        }
    }

    public string NewShortCode()
    {
        string code;
        do code = $"{Random.Shared.Next(1000, 10000)}-{Random.Shared.Next(1000, 10000)}";
        while (Orders.Any(o => o.ShortCode == code));
        return code;
    }

    /// <summary>Drops every issued access token, as after their lifetime ran out.</summary>
    public void ExpireTokens()
    {
        lock (Sync) Tokens.Clear();
    }

    public double UnixNow() => (Now.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds;
}

public class TokenInfo
{
    public string Token;
    public string Phone;
    public bool IsConfirm;
    public DateTime Expires;
}

public class SentCode
{
    public string Code;
    public DateTime Sent;
    public int Tries;
    public List<DateTime> SendTimes = new();
}

public class Customer
{
    public Guid Id = Guid.NewGuid();
    public string Phone;
    public string Name;
    public string Email;
    public bool IsEmailConfirmed;
    public int Sex;
    public string Birthday;
    public bool ShouldReceivePromoActionsInfo = true;
    public Guid CardId = Guid.NewGuid();
    public string CardNumber;
    public Guid WalletId = Guid.NewGuid();
    public decimal Balance;
    public List<BonusTransaction> Transactions = new();
}

public class BonusTransaction
{
    public DateTime Date;
    public string Name;
    public string Description;
    public decimal Sum;
}

public class Order
{
    public Guid ExternalId;
    public int Number;
    public string ShortCode;
    public DateTime Created;
    public JObject Request;
    public decimal Sum;
    public decimal Discount;
    public decimal BonusPaid;
    public string TerminalId;
    public string TerminalName;
    public bool IsSelfService;
    public int DurationMinutes;
    /// <summary>Phone digits of the customer the order belongs to (null until a check-in for waiter orders).</summary>
    public string CustomerPhone;
    public bool CashbackDone;
}

public class Payment
{
    /// <summary>The provider's id: the order id for onlinepay, the invoice/payment id for the proxies.</summary>
    public string Key;
    /// <summary>The app's order id (Order.ExternalId).</summary>
    public string OrderId;
    public string Provider;
    public string State;
    public double Utstamp;
    public bool Paid;
    public string PaymentId;
    public bool SaveCard;
    public decimal Sum;
    public string Message;
    /// <summary>onlinepay: the order registered with the payment; the server creates it once paid.</summary>
    public Newtonsoft.Json.Linq.JObject OrderRequest;
}
