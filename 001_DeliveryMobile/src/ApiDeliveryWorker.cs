/*
 * Wraps the mobile app's calls to the delivery server's /api/1 methods. Each call gets a bearer
 * token through GetTokenAsync, stamps the JSON body with a Unix time, signs a string made of the
 * verb, the host-and-path and SignatureVersion together with that body, and passes the reply to a
 * factory that refuses a successful reply whose Signature header does not verify. Most methods go
 * through the generic PostAsync; BookTableAsync, GetAddressByLocation and SendErrorNoThrowEmail
 * build their requests by hand. The token, refresh token and request timeout are kept in
 * AppSettings.Delivery and AppDelegate.Sender and shared by every call, so a timeout sent by the
 * server changes all later requests. The nested classes are the JSON shapes of requests and
 * replies, and the list replies may carry their payload as zipped Base64 in a data field.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    public static partial class ApiDeliveryWorker
    {
        /// <summary>
        /// Sent both as the SignatureVersion header and as the third line of every signed string,
        /// so changing it changes the header and every signature together.
        /// </summary>
        public const string SignatureVersion = "2";
        /// <summary>
        /// Prefix for the source location written into the details of error reports, as in
        /// "ApiDeliveryWorker.PostAsync".
        /// </summary>
        private const string ClassName = nameof(ApiDeliveryWorker);

        /// <summary>
        /// Адрес сервера: переменная окружения DELIVERY_API_URL, иначе DeliveryAccount.ApiUrlDefault
        /// </summary>
        public static string BaseUrl => (Environment.GetEnvironmentVariable("DELIVERY_API_URL") is { Length: > 0 } url ? url : DeliveryAccount.ApiUrlDefault).TrimEnd('/');

        /// <summary>
        /// Токен доступа. true - можно взять из кэша, пока не истёк срок его жизни; false - всегда запросить новый
        /// (после AuthError). Null, если токен получить не удалось.
        /// </summary>
        public static async Task<string> GetTokenAsync(bool isForceUpdate = true)
        {
            // The cached token is reused only when isForceUpdate is true, a sender exists, the
            // token is non-empty, its expiry is later than the local clock, and it was issued for
            // the current AppSettings.VersionCode. An app update therefore forces a fresh token
            // even while the old one is still within its lifetime.
            var sender = AppDelegate.Sender;
            if (isForceUpdate && sender != null && sender.AccessToken.IsNotNull() && sender.AccessTokenExpired > DateTime.Now && sender.AccessTokenVersion == AppSettings.VersionCode)
                return sender.AccessToken;

            // BaseUrl has its trailing slashes trimmed, so joining "/api/1" never doubles a slash.
            // The query carries AppConfig.Login, while the body below carries the DeliveryAccount
            // credentials.
            var url = $"{BaseUrl}/api/1/getToken?login={AppConfig.Login}";
            var headers = $"POST\n{url.Replace("http://", "").Replace("https://", "")}\n{SignatureVersion}";
            AccessTokenResponse response;
            try
            {
                // Password and refresh token travel in the same body. The utstamp makes each
                // serialized body, and so each signature, differ from the previous request.
                var data = new AccessTokenRequest
                {
                    Login = DeliveryAccount.Login,
                    Password = DeliveryAccount.Pass,
                    RefreshToken = AppSettings.Delivery.RefreshToken,
                    Version = AppSettings.VersionCode,
                    Platform = AppConstant.PlatformName,
                    UtStamp = UtilShared.GetUnixTimeStamp()
                }.Serialized();
                // No Authorization header is set, because this is the request that obtains the
                // token; only the Signature header authenticates it. The timeout used is the
                // stored one, which the reply below may replace.
                using var client = new HttpClientCustom(AppSettings.Delivery.RequestTimeout);
                client.DefaultRequestHeaders.Add("SignatureVersion", SignatureVersion);
                // The signature covers exactly the data string posted on the next line, so the
                // body must not be serialized again between signing and sending.
                client.DefaultRequestHeaders.Add("Signature", UtilShared.SignRequest(headers, data));
                var httpResponse = await client.PostAsync(url, new StringContent(data, Encoding.UTF8, "application/json"));
                // Create returns null for empty content, JSON that does not parse or lacks
                // errorCode, and a Success reply whose Signature header is missing or does not
                // verify.
                response = AccessTokenResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
            }
            catch
            {
                // Network errors, timeouts and parse exceptions all end as a null token with
                // nothing logged. Callers such as PostAsync take null as the signal to give up.
                return null;
            }
            // A non-success code, or a success that carries no token, also gives null, and the
            // cached token is left unchanged.
            if (response is not {ErrorCode: ErrorCode.Success} || response.AccessToken.IsNull()) return null;

            // A positive requestTimeout from the server replaces the stored timeout that every
            // later request in this class uses. Zero, or a missing field, keeps the current value.
            if (response.RequestTimeout > 0) AppSettings.Delivery.RequestTimeout = response.RequestTimeout;
            // When the server sends no new refresh token the existing one is kept, so a reply
            // carrying only an access token does not erase the ability to refresh. The lifetime is
            // read from the token's own payload by GetLife.
            AppSettings.Delivery.UpdateCashAccessToken(response.AccessToken, response.RefreshToken.IsNotNull() ? response.RefreshToken : AppSettings.Delivery.RefreshToken, AccessTokenResponse.GetLife(response.AccessToken));
            return response.AccessToken;
        }

        /// <summary>
        /// Общий порядок запроса к API: токен, тело с utstamp, подпись, разбор ответа (create проверяет подпись).
        /// Один повтор (новый utstamp и подпись) после ошибки связи, нечитаемого/неподписанного ответа или
        /// AuthError (с новым токеном). Ответ с любым другим кодом возвращается как есть; таймаут - null.
        /// </summary>
        private static async Task<T> PostAsync<T>(string method, Request post, Func<string, string, HttpResponseHeaders, Task<T>> create, CancellationToken timeoutOuter = default, int timeout = 0, string idempotenceKey = null) where T : class
        {
            // Passing true allows a still-valid cached token. A forced refresh happens only after
            // an AuthError further down.
            var token = await GetTokenAsync(true);
            if (token.IsNull()) return null;

            // method goes straight into the path: "getCityList" gives
            // .../api/1/getCityList?login=.... The signed string built next depends on it, and
            // create receives that same string to verify the reply.
            var url = $"{BaseUrl}/api/1/{method}?login={AppConfig.Login}";
            var headers = $"POST\n{url.Replace("http://", "").Replace("https://", "")}\n{SignatureVersion}";
            // Zero or negative selects the stored default. The value is in milliseconds, as
            // CancelAfter expects, which is why GetOrderInfo2Async multiplies seconds by 1000 (15
            // s becomes 15000).
            if (timeout <= 0) timeout = AppSettings.Delivery.RequestTimeout;
            // One client serves both attempts. The Authorization and Signature headers change per
            // attempt, so they are set on each HttpRequestMessage and not on the client defaults.
            using var client = new HttpClientCustom(timeout);
            client.DefaultRequestHeaders.Add("SignatureVersion", SignatureVersion);
            // Placed on the client defaults, so both attempts send the same key.
            if (idempotenceKey != null) client.DefaultRequestHeaders.Add("Idempotence-Key", idempotenceKey);
            // The token variable lives across attempts: it is replaced only after an AuthError,
            // and a retry after a parse failure or a null reply reuses the same token.
            for (var attempt = 1; attempt <= 2; attempt++)
            {
                // The caller's request object is changed in place: its UtStamp is refreshed on
                // every attempt, so a retry sends a new body with a new signature rather than
                // repeating the first one.
                post.UtStamp = UtilShared.GetUnixTimeStamp();
                var data = post.Serialized();
                using var request = new HttpRequestMessage(HttpMethod.Post, url);
                request.Content = new StringContent(data, Encoding.UTF8, "application/json");
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                request.Headers.Add("Signature", UtilShared.SignRequest(headers, data));
                // Linked to the caller's token, so either the caller cancelling or this attempt's
                // own timer stops the send and the body read. A new source per attempt gives each
                // attempt the full timeout.
                using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(timeoutOuter);
                timeoutCts.CancelAfter(timeout);
                T result;
                bool isAuthError;
                try
                {
                    var httpResponse = await client.SendAsync(request, timeoutCts.Token);
                    var content = await httpResponse.Content.ReadAsStringAsync(timeoutCts.Token);
                    // create parses the reply and, for Success replies, checks the signature. It
                    // returns null instead of throwing on bad content, and null is handled below
                    // like a failed attempt.
                    result = await create(content, headers, httpResponse.Headers);
                    // The code is read again through DeliveryEncryptResponse so this generic
                    // method can detect AuthError whatever T is. The check is skipped when create
                    // already returned null, so unparsable content is not parsed a second time.
                    isAuthError = result != null && DeliveryEncryptResponse.Create(content).ErrorCode == ErrorCode.AuthError;
                }
                catch (Exception ex)
                {
                    // The linked source reports cancellation both for the local timer and for the
                    // outer token, so a cancellation by the caller is handled exactly like a
                    // timeout.
                    var isTimeout = timeoutCts.IsCancellationRequested;
                    // Only the second attempt is reported. A timeout is reported only when full
                    // logging is on, and because a timeout returns at once, a timeout on the first
                    // attempt is never reported.
                    if (attempt == 2 && (!isTimeout || AppConfig.External?.LoggingFullEnable == true))
                        SendError($"Ошибка при запросе {method}", $"{ClassName}.{nameof(PostAsync)}", url, $"ex: {ex.Message}");
                    // A timeout ends the call without a second attempt. Any other exception moves
                    // on to the next attempt with the same token.
                    if (isTimeout) return null;
                    continue;
                }
                // Callers choose their own filter: most accept only Success, while
                // CheckAddressAsync, CreateOrderAsync, CreateOrder2Async and GetOrderInfo2Async
                // pass every code through.
                if (result != null && !isAuthError) return result;
                // Повтор с новым токеном только после AuthError
                if (isAuthError && (token = await GetTokenAsync(false)).IsNull()) return null;
            }
            // Reached when both attempts failed, or when the second attempt also got AuthError. In
            // that last case a new token has still been fetched and cached before null is
            // returned.
            return null;
        }

        /// <summary>
        /// Sends AppSettings.RevisionClient in the body and returns Config only from a Success
        /// reply. Any other code, a timeout, a token failure or a rejected signature gives null.
        /// </summary>
        public static async Task<ConfigExternal> GetConfigAsync()
        {
            // GetConfigResponse.Create is synchronous, so it is wrapped in Task.FromResult to
            // match the asynchronous factory PostAsync expects.
            var response = await PostAsync("getConfig", new GetConfigRequest {RevisionClient = AppSettings.RevisionClient}, (c, h, r) => Task.FromResult(GetConfigResponse.Create(c, h, r)));
            return response is {ErrorCode: ErrorCode.Success} ? response.Config : null;
        }

        // Списки: только успешный ответ, иначе null
        public static async Task<GetCityListResponse> GetCityListAsync()
        {
            // The list methods send a bare Request whose only field is the utstamp that PostAsync
            // fills in. CreateAsync may unpack a zipped data field; if unpacking fails, the
            // reply's code becomes Error and is filtered out here.
            var response = await PostAsync("getCityList", new Request(), GetCityListResponse.CreateAsync);
            return response is {ErrorCode: ErrorCode.Success} ? response : null;
        }

        public static async Task<GetStreetListResponse> GetStreetListAsync()
        {
            // A null return means the request did not succeed; it never stands for an empty street
            // list.
            var response = await PostAsync("getStreetList", new Request(), GetStreetListResponse.CreateAsync);
            return response is {ErrorCode: ErrorCode.Success} ? response : null;
        }

        public static async Task<GetOrganizationInfoResponse> GetOrganizationInfoAsync()
        {
            // Same Success-only filter as the other list calls.
            var response = await PostAsync("getOrganizationInfo", new Request(), GetOrganizationInfoResponse.CreateAsync);
            return response is {ErrorCode: ErrorCode.Success} ? response : null;
        }

        public static async Task<GetTerminalListResponse> GetTerminalListAsync()
        {
            var response = await PostAsync("getTerminalList", new Request(), GetTerminalListResponse.CreateAsync);
            return response is {ErrorCode: ErrorCode.Success} ? response : null;
        }

        public static async Task<GetNomenclatureResponse> GetNomenclatureAsync()
        {
            // For the nomenclature, the zipped data is used only when the nomenclature field is
            // null. The list replies also unpack when their list is empty.
            var response = await PostAsync("getNomenclature", new Request(), GetNomenclatureResponse.CreateAsync);
            return response is {ErrorCode: ErrorCode.Success} ? response : null;
        }

        public static async Task<GetPaymentTypeListResponse> GetPaymentTypeListAsync()
        {
            var response = await PostAsync("getPaymentTypeList", new Request(), GetPaymentTypeListResponse.CreateAsync);
            return response is {ErrorCode: ErrorCode.Success} ? response : null;
        }

        public static async Task<GetActionListResponse> GetActionListAsync()
        {
            var response = await PostAsync("getActionList", new Request(), GetActionListResponse.CreateAsync);
            return response is {ErrorCode: ErrorCode.Success} ? response : null;
        }

        public static async Task<GetStopListResponse> GetStopListAsync()
        {
            var response = await PostAsync("getStopList", new Request(), GetStopListResponse.CreateAsync);
            return response is {ErrorCode: ErrorCode.Success} ? response : null;
        }

        public static async Task<GetWorkBreakListResponse> GetWorkBreakListAsync()
        {
            // This factory is synchronous, so it is wrapped in Task.FromResult, unlike the
            // CreateAsync factories of the other list calls.
            var response = await PostAsync("getWorkBreakList", new Request(), (c, h, r) => Task.FromResult(GetWorkBreakListResponse.Create(c, h, r)));
            return response is {ErrorCode: ErrorCode.Success} ? response : null;
        }

        /// <summary>
        /// Проверка адреса доставки; ответ с ошибкой возвращается вызывающему (DisplayMessage)
        /// </summary>
        public static Task<CheckAddressResponse> CheckAddressAsync(Address address)
        {
            // The Address itself is the request body, so PostAsync overwrites its UtStamp before
            // each attempt.
            return PostAsync("checkAddress", address, (c, h, r) => Task.FromResult(CheckAddressResponse.Create(c, h, r)));
        }

        /// <summary>
        /// Проверка заказа перед созданием; результат проверки только из успешного ответа
        /// </summary>
        public static async Task<CheckCreateOrderResult> CheckCreateOrderAsync(OrderRequest orderRequest, CancellationToken timeoutOuter = default)
        {
            // The outer token lets the caller abandon the check; cancellation gives null, as does
            // any code other than Success.
            var response = await PostAsync("checkCreateOrder", orderRequest, (c, h, r) => Task.FromResult(CheckCreateOrderResponse.Create(c, h, r)), timeoutOuter);
            return response is {ErrorCode: ErrorCode.Success} ? response.CheckResult : null;
        }

        public static Task<CreateOrderResponse> CreateOrderAsync(OrderRequest orderRequest)
        {
            // Returned unfiltered: Error and other codes reach the caller with their messages.
            // Null means a timeout, a network failure, a token failure or a rejected signature.
            return PostAsync("createOrder", orderRequest, (c, h, r) => Task.FromResult(CreateOrderResponse.Create(c, h, r)));
        }

        /// <summary>
        /// Постановка заказа в очередь создания; ответ без подписи
        /// </summary>
        public static Task<CreateOrder2Response> CreateOrder2Async(OrderRequest orderRequest)
        {
            // Only the content is handed to CreateOrder2Response.Create; the signed string and the
            // reply headers are dropped.
            return PostAsync("createOrder2", orderRequest, (c, h, r) => Task.FromResult(CreateOrder2Response.Create(c)));
        }

        /// <summary>
        /// Состояние заказа в процессе создания (timeoutSec - таймаут запроса из конфигурации процесса)
        /// </summary>
        public static Task<GetOrderInfoResponse> GetOrderInfo2Async(Guid orderId, int timeoutSec, CancellationToken timeoutOuter)
        {
            // Both the caller's token and a per-call timer apply. timeoutSec is converted to
            // milliseconds (10 becomes 10000), and the reply is not filtered by code.
            return PostAsync("getOrderInfo2", new OrderIdRequest {OrderId = orderId}, (c, h, r) => Task.FromResult(GetOrderInfoResponse.Create(c, h, r)), timeoutOuter, timeoutSec * 1000);
        }

        public static async Task<GetOrderInfoResponse> GetOrderInfoAsync(Guid orderId)
        {
            // Unlike GetOrderInfo2Async, this uses the stored timeout, takes no outer token and
            // returns only a Success reply.
            var response = await PostAsync("getOrderInfo", new OrderIdRequest {OrderId = orderId}, (c, h, r) => Task.FromResult(GetOrderInfoResponse.Create(c, h, r)));
            return response is {ErrorCode: ErrorCode.Success} ? response : null;
        }

        public static async Task<GetOrderListResponse> GetOrderListAsync(Guid customerId, string phone)
        {
            // The customer id and the phone are sent together in one body.
            var response = await PostAsync("getOrderList", new GetOrderListRequest {CustomerId = customerId, Phone = phone}, (c, h, r) => Task.FromResult(GetOrderListResponse.Create(c, h, r)));
            return response is {ErrorCode: ErrorCode.Success} ? response : null;
        }

        public static async Task<List<ReviewQuestionItem>> GetReviewQuestionListAsync()
        {
            var response = await PostAsync("getReviewQuestionList", new Request(), (c, h, r) => Task.FromResult(GetReviewListResponse.Create(c, h, r)));
            // A failed request and a successful reply with no question list both give null.
            return response is {ErrorCode: ErrorCode.Success} ? response.ReviewQuestionList : null;
        }

        public static async Task<bool> SendReviewOrderAsync(ReviewOrderOpinion opinion)
        {
            // The opinion object is the request body, so its UtStamp is overwritten by PostAsync.
            // The result is true only for a Success reply.
            var response = await PostAsync("sendReviewOrder", opinion, (c, h, r) => Task.FromResult(DeliveryResponse.Create(c, h, r)));
            return response is {ErrorCode: ErrorCode.Success};
        }

        public static async Task<bool> SendReviewAsync(string phone, string name, int rate, string text, List<string> imageList)
        {
            // imageList is put into the image64List field as given; no encoding happens here.
            var post = new SendReviewRequest {Phone = phone, Name = name, Rate = rate, Text = text, Image64List = imageList};
            var response = await PostAsync("sendReview", post, (c, h, r) => Task.FromResult(DeliveryResponse.Create(c, h, r)));
            return response is {ErrorCode: ErrorCode.Success};
        }

        public static async Task<bool> UpdatePushTokenAsync(string phone, string addToken, string removeToken)
        {
            // Adding one push token and removing another are combined in a single request tied to
            // the phone.
            var post = new UpdatePushTokenRequest {Phone = phone, AddToken = addToken, RemoveToken = removeToken};
            var response = await PostAsync("updatePushToken", post, (c, h, r) => Task.FromResult(DeliveryResponse.Create(c, h, r)));
            return response is {ErrorCode: ErrorCode.Success};
        }

        /// <summary>
        /// Сообщение об ошибке на сервер (без ожидания результата)
        /// </summary>
        public static void SendError(string message, params string[] details)
        {
            // SendErrorNoThrowEmail is async void, so this returns before the report is sent and
            // the caller cannot observe its outcome.
            SendErrorNoThrowEmail(message, details);
        }

        /// <summary>
        /// Сообщение об ошибке на сервер без письма: один запрос, ошибки отправки не выбрасываются
        /// </summary>
        public static async void SendErrorNoThrowEmail(string message, params string[] details)
        {
            // Everything, including the token lookup, sits inside the try, because an exception
            // escaping an async void method cannot be caught by any caller.
            try
            {
                // The cached token is used when still valid; without a token the report is dropped
                // silently.
                var token = await GetTokenAsync(true);
                if (token.IsNull()) return;
                var url = $"{BaseUrl}/api/1/sendError?login={AppConfig.Login}";
                var headers = $"POST\n{url.Replace("http://", "").Replace("https://", "")}\n{SignatureVersion}";
                // A null details array becomes a null list instead of throwing.
                var data = new SendErrorRequest {Message = message, Details = details?.ToList(), UtStamp = UtilShared.GetUnixTimeStamp()}.Serialized();
                using var client = new HttpClientCustom(AppSettings.Delivery.RequestTimeout);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                client.DefaultRequestHeaders.Add("SignatureVersion", SignatureVersion);
                // Authorization and Signature are set on the client defaults here, which works
                // because this client sends exactly one request and is then disposed.
                client.DefaultRequestHeaders.Add("Signature", UtilShared.SignRequest(headers, data));
                // The reply is neither read nor checked, and there is no second attempt.
                await client.PostAsync(url, new StringContent(data, Encoding.UTF8, "application/json"));
            }
            catch
            {
                // сообщение об ошибке не должно порождать новых ошибок
            }
        }

        /// <summary>
        /// Books a table with a hand-built request and at most two sends. A first reply of Error or
        /// Success is returned directly. No reply, an unreadable or unverified reply, AuthError or
        /// any other code leads to one rebuilt and re-signed retry, whose reply is returned only
        /// when it is Success.
        /// </summary>
        public static async Task<DeliveryResponse> BookTableAsync(string name, string phone, Guid terminalId, DateTime bookDateTime, int person, string table, string comment, CancellationToken timeoutOuter)
        {
            var token = await GetTokenAsync(true);
            if (token.IsNull()) return null;

            // The query value here is the fixed login shown, not AppConfig.Login. The signed
            // string below is built from this URL, so that value is part of the signature.
            var url = $"{BaseUrl}/api/1/bookTable?login=ixtatro";
            var post = new BookTableRequest
            {
                Phone = phone,
                Name = name,
                TerminalId = terminalId,
                Date = $"{bookDateTime:yyyy-MM-dd HH:mm:ss}",
                Person = person,
                Table = table,
                Comment = comment,
                UtStamp = UtilShared.GetUnixTimeStamp()
            };
            var data = post.Serialized();
            var headers = $"POST\n{url.Replace("http://", "").Replace("https://", "")}\n{SignatureVersion}";
            // Built once here and rebuilt before the retry, because the retry has a different
            // body.
            var content = new StringContent(data, Encoding.UTF8, "application/json");

            using var client = new HttpClientCustom(AppSettings.Delivery.RequestTimeout);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            client.DefaultRequestHeaders.Add("SignatureVersion", SignatureVersion);
            // The Signature header is on the client defaults, so the retry removes it before
            // adding the new one; Add on an existing header would send both values.
            client.DefaultRequestHeaders.Add("Signature", UtilShared.SignRequest(headers, data));
            DeliveryResponse deliveryResponse;
            using (var timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout))
            {
                HttpResponseMessage httpResponse;
                try
                {
                    httpResponse = await client.PostAsync(url, content);
                    deliveryResponse = DeliveryResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
                }
                catch
                {
                    // A cancelled timer or outer token ends the booking with null and no retry.
                    // Any other exception leaves the reply null, which leads to the retry below.
                    if (timeout.IsCancellationRequested || timeoutOuter.IsCancellationRequested == true) return null;
                    deliveryResponse = null;
                }
            }
            // An Error reply is returned to the caller with its messages and is not retried.
            if (deliveryResponse is {ErrorCode: ErrorCode.Error}) return deliveryResponse;
            if (deliveryResponse is {ErrorCode: ErrorCode.Success}) return deliveryResponse;

            var isAuthError = deliveryResponse is {ErrorCode: ErrorCode.AuthError};
            // After AuthError a fresh token is forced, and isAuthError is reused to mean "refresh
            // failed", which ends the call with null. For a null reply or another code the old
            // token is kept.
            if (isAuthError) isAuthError = (token = await GetTokenAsync(false)).IsNull();
            if (isAuthError) return null;

            // Формирование заново
            post.UtStamp = UtilShared.GetUnixTimeStamp();
            data = post.Serialized();
            // New utstamp, body and signature over the same signed string, so the retry is not a
            // byte-for-byte repeat of the first send.
            var signature = UtilShared.SignRequest(headers, data);
            content = new StringContent(data, Encoding.UTF8, "application/json");

            // Setting Authorization again covers the case where a new token was fetched; otherwise
            // it is reset to the same token.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            client.DefaultRequestHeaders.Remove("Signature");
            client.DefaultRequestHeaders.Add("Signature", signature);
            using (var timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout))
            {
                HttpResponseMessage httpResponse;
                try
                {
                    httpResponse = await client.PostAsync(url, content);
                    deliveryResponse = DeliveryResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
                }
                catch (Exception ex)
                {
                    // Cancellation returns silently unless full logging is on. Every other
                    // exception is reported with the method name and URL, and the result is null
                    // either way.
                    if ((timeout.IsCancellationRequested || timeoutOuter.IsCancellationRequested) && !AppConfig.External.LoggingFullEnable) return null;
                    SendError("Ошибка при бронировании стола", new []
                    {
                        $"{ClassName}.{nameof(BookTableAsync)}",
                        url,
                        $"ex: {ex.Message}"
                    });
                    return null;
                }
            }
            // On the retry, Error and AuthError replies are not returned; only Success gets
            // through.
            if (deliveryResponse is {ErrorCode: ErrorCode.Success}) return deliveryResponse;
            return null;
        }

        /// <summary>
        /// Looks up an address for a coordinate pair using the same two-send pattern as
        /// BookTableAsync, with two differences: an Error reply on the first send gives null rather
        /// than the reply, and the timer token is passed to the send and the body read so it can
        /// cancel them.
        /// </summary>
        public static async Task<GetAddressByLocationResponse> GetAddressByLocation(double longitude, double latitude)
        {
            var token = await GetTokenAsync(true);
            if (token.IsNull()) return null;

            // Same fixed login value as in BookTableAsync, and likewise part of the signed string.
            var url = $"{BaseUrl}/api/1/getAddressByLocation?login=ixtatro";
            var post = new GetAddressByLocationRequest
            {
                Longitude = longitude,
                Latitude = latitude,
                UtStamp = UtilShared.GetUnixTimeStamp()
            };
            var data = post.Serialized();
            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var headers = $"POST\n{url.Replace("http://", "").Replace("https://", "")}\n{SignatureVersion}";
            // Kept in its own variable because it is recomputed and replaced for the retry.
            var signature = UtilShared.SignRequest(headers, data);

            using var client = new HttpClientCustom(AppSettings.Delivery.RequestTimeout);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            client.DefaultRequestHeaders.Add("SignatureVersion", SignatureVersion);
            client.DefaultRequestHeaders.Add("Signature", signature);
            GetAddressByLocationResponse getAddressByLocationResponse;
            using (var timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout))
            {
                HttpResponseMessage httpResponse;
                try
                {
                    httpResponse = await client.PostAsync(url, content, timeout.Token);
                    getAddressByLocationResponse = GetAddressByLocationResponse.Create(await httpResponse.Content.ReadAsStringAsync(timeout.Token), headers, httpResponse.Headers);
                }
                catch
                {
                    // Only this method's timer is checked; there is no outer token. A non-timeout
                    // failure leaves the reply null and falls through to the retry.
                    if (timeout.IsCancellationRequested) return null;
                    getAddressByLocationResponse = null;
                }
            }
            // Error gives null and Success gives the reply. A null reply, AuthError or any other
            // code falls through to the retry.
            if (getAddressByLocationResponse is {ErrorCode: ErrorCode.Error}) return null;
            if (getAddressByLocationResponse is {ErrorCode: ErrorCode.Success}) return getAddressByLocationResponse;

            var isAuthError = getAddressByLocationResponse is {ErrorCode: ErrorCode.AuthError};
            // Same forced refresh as in BookTableAsync: a failed refresh ends the call with null.
            if (isAuthError) isAuthError = (token = await GetTokenAsync(false)).IsNull();
            if (isAuthError) return null;

            // Формирование заново
            post.UtStamp = UtilShared.GetUnixTimeStamp();
            data = post.Serialized();
            signature = UtilShared.SignRequest(headers, data);
            content = new StringContent(data, Encoding.UTF8, "application/json");

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // Remove before Add, so the retry carries one Signature value and not two.
            client.DefaultRequestHeaders.Remove("Signature");
            client.DefaultRequestHeaders.Add("Signature", signature);
            using (var timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout))
            {
                HttpResponseMessage httpResponse;
                try
                {
                    httpResponse = await client.PostAsync(url, content, timeout.Token);
                    getAddressByLocationResponse = GetAddressByLocationResponse.Create(await httpResponse.Content.ReadAsStringAsync(timeout.Token), headers, httpResponse.Headers);
                }
                catch (Exception ex)
                {
                    // The report is skipped only for a timeout while full logging is off; in every
                    // case the call returns null.
                    if (!timeout.IsCancellationRequested || AppConfig.External.LoggingFullEnable) SendError("Ошибка при отправке отзыва", new[]
                    {
                        $"{ClassName}.{nameof(SendReviewAsync)}",
                        url,
                        $"ex: {ex.Message}"
                    });
                    return null;
                }
            }
            // On the retry only a Success reply is returned; Error and AuthError both give null.
            return getAddressByLocationResponse is {ErrorCode: ErrorCode.Success} ? getAddressByLocationResponse : null;
        }

        /// <summary>
        /// Maps the server's textual order state to State, ignoring case: "OnWay" and "onway" both
        /// give State.OnWay, "pending" gives State.Processing, and null, empty or unknown text
        /// gives State.Fail.
        /// </summary>
        public static State GetState(string aState)
        {
            switch (aState?.ToLower())
            {
                case "register":
                    return State.Register;
                case "new":
                    return State.New;
                case "cooking":
                    return State.Cooking;
                case "onway":
                    return State.OnWay;
                case "completed":
                    return State.Completed;
                case "canceled":
                    return State.Canceled;
                case "pending":
                    return State.Processing;
                default:
                    return State.Fail;
            }
        }

        /// <summary>
        /// Shared reply shape. errorCode is required, so JSON without it fails to deserialize and
        /// Create returns null; the two message fields are optional.
        /// </summary>
        public class DeliveryResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }

            [JsonProperty("errorMessage", Required = Required.Default)]
            public string ErrorMessage { get; set; }

            [JsonProperty("displayMessage", Required = Required.Default)]
            public string DisplayMessage { get; set; }

            /// <summary>
            /// Returns null when the content, the signed string or the headers are missing, when
            /// the JSON does not parse or lacks errorCode, and when a Success reply has a missing
            /// or non-verifying Signature. Non-success replies are returned without any signature
            /// check.
            /// </summary>
            public static DeliveryResponse Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null) return null;
                try
                {
                    // Deserializing the text "null" yields null; dereferencing it on the next line
                    // throws into the catch, which also gives null.
                    var getResult = JsonConvert.DeserializeObject<DeliveryResponse>(content);
                    if (getResult.ErrorCode == ErrorCode.Success)
                    {
                        // GetValues throws when the header is absent; the catch turns that into
                        // null, so an unsigned Success reply is refused.
                        var signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature)) return null;
                    }
                    return getResult;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Adds the data field. Its Create hides the base one, takes only the content, verifies
        /// nothing, and lets JSON errors propagate to the caller.
        /// </summary>
        public class DeliveryEncryptResponse : DeliveryResponse
        {
            [JsonProperty("data", Required = Required.Default)]
            public string Data { get; set; }

            public new static DeliveryEncryptResponse Create(string content)
            {
                // In this class it is used only by PostAsync, to read the errorCode of a reply
                // that create has already accepted.
                return content.IsNotNull() ? JsonConvert.DeserializeObject<DeliveryEncryptResponse>(content) : null;
            }
        }

        /// <summary>
        /// Base of every request body. PostAsync, BookTableAsync and GetAddressByLocation write
        /// utstamp just before each serialization, so a value set beforehand is replaced.
        /// </summary>
        public class Request
        {
            /// <summary>
            /// Unix timestamp from UtilShared.GetUnixTimeStamp. Because it is part of the signed
            /// body, two otherwise identical requests carry different signatures.
            /// </summary>
            [JsonProperty("utstamp", Required = Required.Default)]
            public double UtStamp { get; set; }
        }

        public class OrderIdRequest : Request
        {
            [JsonProperty("orderId")]
            public Guid OrderId { get; set; }
        }

        public class GetOrderListRequest : Request
        {
            [JsonProperty("customerId")]
            public Guid CustomerId { get; set; }

            [JsonProperty("phone")]
            public string Phone { get; set; }
        }

        /// <summary>
        /// Body of sendError; details carry the params array given to SendErrorNoThrowEmail,
        /// converted to a list.
        /// </summary>
        public class SendErrorRequest : Request
        {
            [JsonProperty("message")]
            public string Message { get; set; }

            [JsonProperty("details")]
            public List<string> Details { get; set; }
        }

        /// <summary>
        /// Body of getToken: login, password and refresh token travel together with the app version
        /// and the platform name.
        /// </summary>
        public class AccessTokenRequest : Request
        {
            [JsonProperty("login", Required = Required.Default)]
            public string Login { get; set; }

            [JsonProperty("password", Required = Required.Default)]
            public string Password { get; set; }

            [JsonProperty("refreshToken", Required = Required.Default)]
            public string RefreshToken { get; set; }

            [JsonProperty("version", Required = Required.Default)]
            public int Version { get; set; }

            [JsonProperty("platform", Required = Required.Default)]
            public string Platform { get; set; }

            [JsonProperty("device", Required = Required.Default)]
            public string Device { get; set; }
        }

        /// <summary>
        /// Token reply. A positive RequestTimeout replaces the stored timeout, and a missing
        /// refreshToken keeps the old one.
        /// </summary>
        public class AccessTokenResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }

            [JsonProperty("errorMessage", Required = Required.Default)]
            public string ErrorMessage { get; set; }

            [JsonProperty("token", Required = Required.Default)]
            public string AccessToken { get; set; }

            [JsonProperty("refreshToken", Required = Required.Default)]
            public string RefreshToken { get; set; }

            [JsonProperty("requestTimeout", Required = Required.Default)]
            public int RequestTimeout { get; set; }

            /// <summary>
            /// Same null and signature rules as DeliveryResponse.Create.
            /// </summary>
            public static AccessTokenResponse Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null) return null;
                try
                {
                    var getResult = JsonConvert.DeserializeObject<AccessTokenResponse>(content);
                    if (getResult.ErrorCode == ErrorCode.Success)
                    {
                        var signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature)) return null;
                    }
                    return getResult;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Reads the lifetime from a JWT-style "header.payload.signature" token: the middle
            /// part is Base64-decoded and parsed as Payload. An empty token gives 0. Fewer than
            /// three dot-separated parts, a payload that fails to decode or parse, or a life of
            /// zero or less all give 30. A payload of {"life":600} gives 600.
            /// </summary>
            public static int GetLife(string token)
            {
                if (token.IsNull()) return 0;
                var frg = token.Split(".");
                if (frg.Length < 3) return 30;

                Payload getPayload;
                try
                {
                    getPayload = JsonConvert.DeserializeObject<Payload>(UtilShared.Base64Decode(frg[1]));
                }
                catch
                {
                    getPayload = null;
                }
                return getPayload != null && getPayload.Life > 0 ? getPayload.Life : 30;
            }

            /// <summary>
            /// True only when the token has three parts, its payload parses, its phone is non-empty
            /// and exactly equal to phone, and isConfirm is true; any failure gives false. With
            /// payload phone "A", argument "A" and isConfirm false, the result is still false.
            /// </summary>
            public static bool IsConfirm(string phone, string token)
            {
                if (token.IsNull()) return false;
                var frg = token.Split(".");
                if (frg.Length < 3) return false;

                Payload getPayload;
                try
                {
                    getPayload = JsonConvert.DeserializeObject<Payload>(UtilShared.Base64Decode(frg[1]));
                }
                catch
                {
                    return false;
                }
                return getPayload != null && getPayload.Phone.IsNotNull() && getPayload.Phone == phone && getPayload.IsConfirmPay;
            }

            /// <summary>
            /// Holds only the three claims read above; other payload fields are ignored by the
            /// deserializer.
            /// </summary>
            private class Payload
            {
                [JsonProperty("life")]
                public int Life { get; set; }

                [JsonProperty("phone")]
                public string Phone { get; set; }

                [JsonProperty("isConfirm")]
                public bool IsConfirmPay { get; set; }
            }
        }

        /// <summary>
        /// Carries the client's revision state to getConfig.
        /// </summary>
        public class GetConfigRequest : Request
        {
            [JsonProperty("revisionClient", Required = Required.Default)]
            public RevisionState RevisionClient { get; set; }
        }

        public class GetConfigResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }

            [JsonProperty("errorMessage", Required = Required.Default)]
            public string ErrorMessage { get; set; }

            [JsonProperty("config", Required = Required.Default)]
            public ConfigExternal Config { get; set; }

            /// <summary>
            /// Same null and signature rules as DeliveryResponse.Create; the config is returned
            /// inside the parsed object.
            /// </summary>
            public static GetConfigResponse Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null) return null;
                try
                {
                    var getResult = JsonConvert.DeserializeObject<GetConfigResponse>(content);
                    if (getResult.ErrorCode == ErrorCode.Success)
                    {
                        var signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature)) return null;
                    }
                    return getResult;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The city list arrives either in cityList or as zipped Base64 JSON in data. Json.NET
        /// fills the private setters and the private Data property because they carry JsonProperty.
        /// </summary>
        public class GetCityListResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; private set; }

            [JsonProperty("errorMessage", Required = Required.Default)]
            public string ErrorMessage { get; private set; }

            [JsonProperty("revision", Required = Required.Default)]
            public int Revision { get; private set; }

            [JsonProperty("cityList", Required = Required.Default)]
            public List<City> CityList { get; private set; }

            [JsonProperty("data", Required = Required.Default)]
            private string Data { get; set; }

            /// <summary>
            /// Gives null for missing input, bad JSON, or a Success reply that fails the signature
            /// check. The signature covers the raw content including data, so it is checked before
            /// anything is unpacked. A failure while unpacking keeps the object but sets Error and
            /// the exception message, so callers filtering on Success drop it.
            /// </summary>
            public static async Task<GetCityListResponse> CreateAsync(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null) return null;
                try
                {
                    var result = JsonConvert.DeserializeObject<GetCityListResponse>(content);
                    if (result.ErrorCode == ErrorCode.Success)
                    {
                        var signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature)) return null;
                    }
                    try
                    {
                        // Unpacking runs for both an empty and a missing list, so a reply with
                        // "cityList":[] plus a data field uses data.
                        if (result.CityList is {Count: 0} || result.CityList == null)
                        {
                            if (result.Data.IsNotNull())
                            {
                                var getDecompress = await UtilShared.ExtractJsonFromZipBase64Async(result.Data);
                                // When unpacking yields empty text, the list stays as the JSON
                                // left it.
                                if (getDecompress.IsNotNull()) result.CityList = getDecompress.DeserializeJson<List<City>>();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Possible here because the private setters are accessible inside the
                        // class.
                        result.ErrorCode = ErrorCode.Error;
                        result.ErrorMessage = ex.Message;
                    }
                    return result;
                }
                catch
                {
                    return null;
                }
            }
        }

        public class GetStreetListResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; private set; }

            [JsonProperty("errorMessage", Required = Required.Default)]
            public string ErrorMessage { get; private set; }

            [JsonProperty("revision", Required = Required.Default)]
            public int Revision { get; private set; }

            [JsonProperty("streetList", Required = Required.Default)]
            public List<CityStreet> StreetList { get; private set; }

            [JsonProperty("data", Required = Required.Default)]
            private string Data { get; set; }

            /// <summary>
            /// Follows the same steps as the city list: signature check on the raw content, then
            /// unpacking of data when streetList is null or empty.
            /// </summary>
            public static async Task<GetStreetListResponse> CreateAsync(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null) return null;
                try
                {
                    var result = JsonConvert.DeserializeObject<GetStreetListResponse>(content);
                    if (result.ErrorCode == ErrorCode.Success)
                    {
                        var signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature)) return null;
                    }
                    try
                    {
                        // An empty list and a missing list are treated alike.
                        if (result.StreetList is {Count: 0} || result.StreetList == null)
                        {
                            if (result.Data.IsNotNull())
                            {
                                var getDecompress = await UtilShared.ExtractJsonFromZipBase64Async(result.Data);
                                if (getDecompress.IsNotNull()) result.StreetList = getDecompress.DeserializeJson<List<CityStreet>>();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        result.ErrorCode = ErrorCode.Error;
                        result.ErrorMessage = ex.Message;
                    }
                    return result;
                }
                catch
                {
                    return null;
                }
            }
        }

        public class GetNomenclatureResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; private set; }

            [JsonProperty("errorMessage", Required = Required.Default)]
            public string ErrorMessage { get; private set; }

            [JsonProperty("revision", Required = Required.Default)]
            public int Revision { get; private set; }

            [JsonProperty("nomenclature", Required = Required.Default)]
            public DeliveryMobile.Nomenclature Nomenclature { get; private set; }

            [JsonProperty("data", Required = Required.Default)]
            private string Data { get; set; }

            /// <summary>
            /// Same signature check and error conversion as the lists, applied to a single
            /// nomenclature object.
            /// </summary>
            public static async Task<GetNomenclatureResponse> CreateAsync(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null) return null;
                try
                {
                    var result = JsonConvert.DeserializeObject<GetNomenclatureResponse>(content);
                    if (result.ErrorCode == ErrorCode.Success)
                    {
                        var signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature)) return null;
                    }
                    try
                    {
                        // Only a null nomenclature triggers unpacking; an object that is present
                        // but empty is kept as sent.
                        if (result.Nomenclature == null)
                        {
                            if (result.Data.IsNotNull())
                            {
                                var getDecompress = await UtilShared.ExtractJsonFromZipBase64Async(result.Data);
                                if (getDecompress.IsNotNull()) result.Nomenclature = getDecompress.DeserializeJson<DeliveryMobile.Nomenclature>();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        result.ErrorCode = ErrorCode.Error;
                        result.ErrorMessage = ex.Message;
                    }
                    return result;
                }
                catch
                {
                    return null;
                }
            }
        }

        public class GetTerminalListResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; private set; }

            [JsonProperty("errorMessage", Required = Required.Default)]
            public string ErrorMessage { get; private set; }

            [JsonProperty("revision", Required = Required.Default)]
            public int Revision { get; private set; }

            [JsonProperty("terminalList", Required = Required.Default)]
            public List<DeliveryTerminal> TerminalList { get; private set; }

            [JsonProperty("data", Required = Required.Default)]
            private string Data { get; set; }

            /// <summary>
            /// Same steps as the city list, for terminals.
            /// </summary>
            public static async Task<GetTerminalListResponse> CreateAsync(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null) return null;
                try
                {
                    var result = JsonConvert.DeserializeObject<GetTerminalListResponse>(content);
                    if (result.ErrorCode == ErrorCode.Success)
                    {
                        var signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature)) return null;
                    }
                    try
                    {
                        if (result.TerminalList is {Count: 0} || result.TerminalList == null)
                        {
                            if (result.Data.IsNotNull())
                            {
                                var getDecompress = await UtilShared.ExtractJsonFromZipBase64Async(result.Data);
                                if (getDecompress.IsNotNull()) result.TerminalList = getDecompress.DeserializeJson<List<DeliveryTerminal>>();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        result.ErrorCode = ErrorCode.Error;
                        result.ErrorMessage = ex.Message;
                    }
                    return result;
                }
                catch
                {
                    return null;
                }
            }
        }

        public class GetActionListResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; private set; }

            [JsonProperty("errorMessage", Required = Required.Default)]
            public string ErrorMessage { get; private set; }

            [JsonProperty("revision", Required = Required.Default)]
            public int Revision { get; private set; }

            [JsonProperty("actionList", Required = Required.Default)]
            public List<MarketingAction> ActionList { get; private set; }

            [JsonProperty("data", Required = Required.Default)]
            private string Data { get; set; }

            /// <summary>
            /// Same steps as the city list, for marketing actions.
            /// </summary>
            public static async Task<GetActionListResponse> CreateAsync(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null) return null;
                try
                {
                    var result = JsonConvert.DeserializeObject<GetActionListResponse>(content);
                    if (result.ErrorCode == ErrorCode.Success)
                    {
                        var signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature)) return null;
                    }
                    try
                    {
                        if (result.ActionList is {Count: 0} || result.ActionList == null)
                        {
                            if (result.Data.IsNotNull())
                            {
                                var getDecompress = await UtilShared.ExtractJsonFromZipBase64Async(result.Data);
                                if (getDecompress.IsNotNull()) result.ActionList = getDecompress.DeserializeJson<List<MarketingAction>>();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        result.ErrorCode = ErrorCode.Error;
                        result.ErrorMessage = ex.Message;
                    }
                    return result;
                }
                catch
                {
                    return null;
                }
            }
        }

        public partial class GetOrganizationInfoResponse
        {
            /// <summary>
            /// Same layout as the list replies: a required errorCode, a revision, the parsed
            /// organization info and a private zipped data field.
            /// </summary>
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; private set; }

            [JsonProperty("errorMessage", Required = Required.Default)]
            public string ErrorMessage { get; private set; }

            [JsonProperty("revision", Required = Required.Default)]
            public int Revision { get; private set; }

            [JsonProperty("organizationInfo", Required = Required.Default)]
            public OrganizationInfo OrganizationInfo { get; private set; }

            [JsonProperty("data", Required = Required.Default)]
            private string Data { get; set; }
        }
    }
}
