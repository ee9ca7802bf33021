// Replacement of the app's back end (no real server can be had): login by phone and code (the
// code is printed: the SMS gateway's stand-in), the customer's profile, card, wallet and bonus
// transactions, e-mail verification, the loyalty calculation and check-in by short code.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DeliveryServer;

public static partial class Api
{
    /// <summary>The bonus replies carry their fields in "data", encrypted with the app's AesCrypt scheme.</summary>
    static JObject Encrypted(ServerState st, JObject fields)
    {
        string data;
        try
        {
            data = Protocol.Encrypt(Ok(fields).ToString(Formatting.None), st.DataKey);
        }
        catch (Exception ex) when (ex is FormatException or System.Security.Cryptography.CryptographicException)
        {
            Console.WriteLine($"[aes] the data key \"{st.DataKey}\" is not a Base64 AES key: {ex.Message}");
            return Err(1, "Ключ шифрования данных не является ключом AES в Base64");
        }
        return Ok(new JObject { ["data"] = data });
    }

    /// <summary>The customer whose phone the call names, if the caller's token is confirmed for that phone.</summary>
    static Customer Authorized(ServerState st, Call c, string phone, out JObject error)
    {
        var digits = ServerState.Digits(phone ?? c.Token.Phone);
        error = null;
        if (!c.Token.IsConfirm || digits.Length == 0 || ServerState.Digits(c.Token.Phone) != digits)
        {
            error = Err(2, "Необходимо войти по номеру телефона");
            return null;
        }
        var customer = st.Customers.GetValueOrDefault(digits);
        if (customer == null) error = Err(2, "Гость не найден");
        return customer;
    }

    // ---------------------------------------------------------------- login

    static JObject Activation(ServerState st, Call c)
    {
        var phone = c.Str("phone");
        var digits = ServerState.Digits(phone);
        if (digits.Length < 9) return Err(1, "Неверный номер телефона");
        if (!st.LoginCodes.TryGetValue(digits, out var code)) st.LoginCodes[digits] = code = new SentCode();
        code.SendTimes.RemoveAll(t => t < st.Now.AddMinutes(-10));
        if (code.SendTimes.Count >= 5) return Err(429, "Слишком много запросов кода. Повторите позже");
        code.Code = Random.Shared.Next(0, 10000).ToString("D4");
        code.Sent = st.Now;
        code.Tries = 0;
        code.SendTimes.Add(st.Now);
        st.Send($"[SMS] {phone}: код для входа {code.Code}");
        // Calls, push and Telegram cannot be made from here: the code always goes by SMS, and the
        // app's confirm screen follows the type answered.
        return Ok(new JObject { ["type"] = "sms", ["phoneWaitCall"] = null, ["token"] = null, ["timeoutFlow"] = st.LoginCodeLifeSeconds });
    }

    static JObject CheckCode(ServerState st, Call c)
    {
        var phone = c.Str("phone");
        var digits = ServerState.Digits(phone);
        var code = st.LoginCodes.GetValueOrDefault(digits);
        JObject Abort(string text)
        {
            var reply = Err(1, text);
            reply["isAbort"] = true;
            return reply;
        }
        if (code?.Code == null) return Abort("Код не запрашивался. Запросите код ещё раз");
        if (code.Sent.AddSeconds(st.LoginCodeLifeSeconds) < st.Now)
        {
            code.Code = null;
            return Abort("Срок действия кода истёк. Запросите код ещё раз");
        }
        if (c.Str("password") != code.Code)
        {
            if (++code.Tries >= st.CodeTriesMax)
            {
                code.Code = null;
                return Abort("Превышено количество попыток. Запросите код ещё раз");
            }
            var wrong = Err(1, "Неверный код");
            wrong["isAbort"] = false;
            return wrong;
        }
        code.Code = null;

        if (!st.Customers.TryGetValue(digits, out var customer))
        {
            st.Customers[digits] = customer = new Customer { Phone = phone };
            if (st.WelcomeBonus > 0) Accrue(st, customer, st.WelcomeBonus, "Приветственные бонусы", "Регистрация в программе лояльности");
        }
        // The token carries the phone exactly as the app sent it: the app compares it with its own.
        var reply = Encrypted(st, new JObject
        {
            ["bonusSystem"] = "local",
            ["isWaitCall"] = false,
            ["isAbort"] = false,
            ["token"] = IssueToken(st, phone, true),
            ["refreshToken"] = NewRefreshToken(st, phone, true),
        });
        reply["isAbort"] = false;
        return reply;
    }

    // ---------------------------------------------------------------- profile

    static JArray Wallets(Customer customer) => new()
    {
        new JObject
        {
            ["programType"] = 0, ["code"] = "BONUS", ["holdCode"] = null, ["name"] = "Бонусы", ["sum"] = customer.Balance,
            ["walletList"] = new JArray { new JObject { ["walletId"] = customer.WalletId.ToString(), ["sum"] = customer.Balance } },
        },
    };

    static JObject GetCustomer(ServerState st, Call c)
    {
        var customer = Authorized(st, c, c.Str("phone"), out var error);
        if (customer == null) return error;
        AdvanceOrders(st);
        return Encrypted(st, new JObject
        {
            ["id"] = customer.Id,
            ["name"] = customer.Name,
            ["phone"] = customer.Phone,
            ["email"] = customer.Email,
            ["isEmailConfirmed"] = customer.IsEmailConfirmed,
            ["sex"] = customer.Sex,
            ["birthday"] = customer.Birthday,
            ["card"] = customer.CardNumber == null ? null : new JObject
            {
                ["Id"] = customer.CardId, ["Track"] = customer.CardNumber, ["Number"] = customer.CardNumber,
                ["IsActivated"] = true, ["OrganizationId"] = st.Organization["id"],
            },
            ["balance"] = customer.Balance,
            ["bonusRankName"] = "Базовый",
            ["bonusRankPercent"] = st.CashbackPercent,
            ["shouldReceivePromoActionsInfo"] = customer.ShouldReceivePromoActionsInfo,
            ["walletBalanceList"] = Wallets(customer),
            ["fcmTokenList"] = new JArray(st.PushTokens.GetValueOrDefault(ServerState.Digits(customer.Phone)) ?? new HashSet<string>()),
            ["referralCode"] = null,
            ["referrerId"] = null,
        });
    }

    static JObject CustomerUpdate(ServerState st, Call c)
    {
        var customer = Authorized(st, c, c.Str("phone"), out var error);
        if (customer == null) return error;
        if ((bool?)c.Get("isDelete") == true)
        {
            var digits = ServerState.Digits(customer.Phone);
            st.Customers.Remove(digits);
            foreach (var dict in new[] { st.Tokens, st.RefreshTokens })
                foreach (var key in dict.Where(t => ServerState.Digits(t.Value.Phone) == digits && digits.Length > 0).Select(t => t.Key).ToList())
                    dict.Remove(key);
            Console.WriteLine($"[customerUpdate] гость {customer.Phone} удалён");
            return Encrypted(st, new JObject { ["customerId"] = customer.Id, ["walletBalanceList"] = new JArray() });
        }
        if (c.Str("name") is { } name) customer.Name = name;
        if (c.Str("email") is { } email && !string.Equals(email, customer.Email, StringComparison.OrdinalIgnoreCase))
        {
            customer.Email = email;
            customer.IsEmailConfirmed = false;
        }
        if (c.Str("birthday") is { } birthday)
        {
            if (!DateTime.TryParseExact(birthday, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) || date > st.Now)
                return Err(1, "Неверная дата рождения");
            customer.Birthday = birthday;
        }
        if ((int?)c.Get("sex") is { } sex) customer.Sex = sex is 1 or 2 ? sex : 0;
        if ((bool?)c.Get("shouldReceivePromoActionsInfo") is { } promo) customer.ShouldReceivePromoActionsInfo = promo;
        return Encrypted(st, new JObject { ["customerId"] = customer.Id, ["walletBalanceList"] = Wallets(customer) });
    }

    static JObject AddCustomerCard(ServerState st, Call c)
    {
        var customer = Authorized(st, c, c.Str("phone"), out var error);
        if (customer == null) return error;
        customer.CardNumber ??= st.NextCardNumber();
        return Encrypted(st, new JObject { ["problem"] = null, ["cardNumber"] = customer.CardNumber, ["cardTrack"] = customer.CardNumber });
    }

    // ---------------------------------------------------------------- e-mail verification

    static JObject EmailVerificationSend(ServerState st, Call c)
    {
        var email = c.Str("email")?.Trim().ToLowerInvariant();
        if (string.IsNullOrEmpty(email) || !email.Contains('@') || email.EndsWith('@')) return Err(1, "Неверный адрес e-mail");
        var key = ServerState.Digits(c.Str("phone")) + "|" + email;
        if (!st.EmailCodes.TryGetValue(key, out var code)) st.EmailCodes[key] = code = new SentCode();
        code.SendTimes.RemoveAll(t => t < st.Now.AddMinutes(-10));
        if (code.SendTimes.Count >= 3) return Err(429, "Слишком много попыток. Повторите позже");
        code.Code = Random.Shared.Next(0, 1000000).ToString("D6");
        code.Sent = st.Now;
        code.Tries = 0;
        code.SendTimes.Add(st.Now);
        st.Send($"[e-mail] {email}: код подтверждения {code.Code}");
        return Ok();
    }

    static JObject EmailVerificationCheck(ServerState st, Call c)
    {
        var email = c.Str("email")?.Trim().ToLowerInvariant();
        var digits = ServerState.Digits(c.Str("phone"));
        var code = st.EmailCodes.GetValueOrDefault(digits + "|" + email);
        if (code?.Code == null || code.Sent.AddMinutes(15) < st.Now) return Err(4, "Код не запрашивался или устарел");
        if (code.Tries >= st.CodeTriesMax) return Err(429, "Слишком много попыток. Запросите новый код");
        if (((int?)c.Get("code"))?.ToString("D6") != code.Code)
        {
            code.Tries++;
            return Err(4, "Неверный код");
        }
        code.Code = null;
        if (st.Customers.GetValueOrDefault(digits) is { } customer)
        {
            customer.Email = c.Str("email").Trim();
            customer.IsEmailConfirmed = true;
        }
        return Ok();
    }

    // ---------------------------------------------------------------- loyalty

    static void Accrue(ServerState st, Customer customer, decimal sum, string name, string description)
    {
        customer.Balance += sum;
        customer.Transactions.Add(new BonusTransaction { Date = st.Now, Name = name, Description = description, Sum = sum });
    }

    static decimal Cashback(ServerState st, decimal paidSum) => Math.Round(Math.Max(0, paidSum) * st.CashbackPercent / 100m, 2, MidpointRounding.ToZero);

    /// <summary>A plain rule: a percentage of the order comes back as bonuses; bonuses pay up to the balance.</summary>
    static JObject CalculateCheckinResult(ServerState st, Call c)
    {
        var customer = Authorized(st, c, c.Str("phone") ?? (string)c.Get("customer")?["phone"], out var error);
        if (customer == null) return error;
        var sum = OrderSum(st, c.Body, out _);
        var maxPayment = Math.Min(customer.Balance, sum);
        var bonusPaid = (c.Get("bonusPaymentList") as JArray)?.Sum(b => (decimal?)b["sum"] ?? 0) ?? 0;
        // The gift rule (data/loyalty.json): an order from its sum (the gift not counted) may add the gift product, one of it free.
        var gift = (JObject)st.Loyalty["gift"];
        var giftProduct = Products(st).First(p => (string)p["code"] == (string)gift["productCode"]);
        var items = (Value(Field(c.Body, "order"), "items") as JArray)?.OfType<JObject>().ToList() ?? new List<JObject>();
        var giftLine = items.FirstOrDefault(i => string.Equals((string)Value(i, "id"), (string)giftProduct["id"], StringComparison.OrdinalIgnoreCase));
        var isGift = OrderSum(st, new JObject { ["order"] = new JObject { ["items"] = new JArray(items.Where(i => i != giftLine)) } }, out _) >= (decimal)gift["fromSum"];
        var giftItems = new JArray();
        if (isGift && giftLine != null)
        {
            var free = (JObject)giftLine.DeepClone();
            free["discount"] = giftProduct["price"];
            giftItems.Add(free);
        }
        // A known promo code takes its percent off each line of the order; an unknown one comes back as no code.
        var promoCode = c.Str("promoCode")?.Trim();
        var promoItems = new JArray();
        if (promoCode != null && st.PromoCodes.TryGetValue(promoCode, out var percent))
            foreach (var item in items.Where(i => !isGift || i != giftLine))
            {
                var line = OrderSum(st, new JObject { ["order"] = new JObject { ["items"] = new JArray { item } } }, out _);
                var itemDiscount = Math.Round(line * percent / 100m, 2, MidpointRounding.ToZero);
                if (itemDiscount <= 0) continue;
                var discounted = (JObject)item.DeepClone();
                discounted["discount"] = itemDiscount;
                promoItems.Add(discounted);
            }
        var promoDiscount = promoItems.Sum(i => (decimal)i["discount"]);
        if (promoDiscount == 0) promoCode = null;
        var discount = promoDiscount + giftItems.Sum(i => (decimal)i["discount"]);
        var wallet = (JObject)Wallets(customer)[0];
        // The wallet offers what this order can take: the balance, but no more than the order's sum.
        wallet["sum"] = maxPayment;
        wallet["walletList"][0]["sum"] = maxPayment;
        return Encrypted(st, new JObject
        {
            ["availablePaymentList"] = new JArray { wallet },
            ["loyatyResult"] = new JObject
            {
                ["programResults"] = new JArray
                {
                    new JObject
                    {
                        ["programId"] = "eeeeeeee-0000-0000-0000-000000000001",
                        ["name"] = $"Кешбэк {st.CashbackPercent:0.##}%",
                        ["discounts"] = new JArray(), ["upsales"] = new JArray(), ["freeProducts"] = new JArray(),
                    },
                    new JObject
                    {
                        ["name"] = "Промокод " + promoCode,
                        ["discounts"] = new JArray(promoItems.Select(i => new JObject { ["orderItemId"] = Value((JObject)i, "orderItemId"), ["productName"] = Value((JObject)i, "name"), ["discountSum"] = i["discount"] })),
                    },
                    new JObject
                    {
                        ["programId"] = "eeeeeeee-0000-0000-0000-000000000002",
                        ["name"] = gift["name"],
                        ["discounts"] = new JArray(giftItems.Select(i => new JObject { ["orderItemId"] = Value((JObject)i, "orderItemId"), ["productCode"] = giftProduct["code"], ["productName"] = giftProduct["name"], ["discountSum"] = i["discount"] })),
                        ["upsales"] = new JArray(),
                        ["freeProducts"] = !isGift ? new JArray() : new JArray { new JObject { ["descriptionForUser"] = gift["name"], ["productCodes"] = new JArray(giftProduct["code"]) } },
                    },
                },
            },
            ["maxPaymentSum"] = maxPayment,
            ["discountSum"] = discount,
            ["discountSumByPromoCode"] = promoDiscount,
            ["orderItemList"] = new JArray(promoItems.Concat(giftItems)),
            ["promoCode"] = promoCode,
            ["hintList"] = new JArray { $"За заказ будет начислено {Money(Cashback(st, sum - discount - bonusPaid))} бонусов" },
        });
    }

    static JObject CheckinOrder(ServerState st, Call c)
    {
        var customer = Authorized(st, c, c.Str("phone"), out var error);
        if (customer == null) return error;
        var shortCode = new string((c.Str("shortCode") ?? "").Where(char.IsDigit).ToArray());
        var order = st.Orders.FirstOrDefault(o => o.ShortCode != null && o.ShortCode.Replace("-", "") == shortCode && shortCode.Length > 0);
        if (order == null) return Err(1, "Заказ с таким кодом не найден");
        var digits = ServerState.Digits(customer.Phone);
        if (order.CustomerPhone != null && order.CustomerPhone != digits) return Err(1, "Заказ уже привязан к другому гостю");
        order.CustomerPhone = digits;
        AdvanceOrders(st);
        return Ok(new JObject { ["number"] = order.Number.ToString(), ["displayMessage"] = $"Вы успешно авторизовались в заказе №{order.Number}" });
    }

    static JObject GetBonusTransaction(ServerState st, Call c)
    {
        // The app puts the phone in the query un-encoded, so a "+" arrives as a space.
        var customer = Authorized(st, c, c.Str("phone")?.Replace(' ', '+'), out var error);
        if (customer == null) return error;
        AdvanceOrders(st);
        DateTime Day(string name, DateTime fallback) =>
            DateTime.TryParseExact(c.Str(name), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : fallback;
        var from = Day("dateFrom", DateTime.MinValue);
        var to = Day("dateTo", DateTime.MaxValue.Date).AddDays(1);
        return Encrypted(st, new JObject
        {
            ["bonusTransactionList"] = new JArray(customer.Transactions.Where(t => t.Date >= from && t.Date < to).OrderByDescending(t => t.Date).Select(t => new JObject
            {
                ["date"] = Iso(t.Date), ["name"] = t.Name, ["description"] = t.Description,
                ["measure"] = "б", ["sum"] = t.Sum, ["walletName"] = "Бонусы",
            })),
        });
    }
}
