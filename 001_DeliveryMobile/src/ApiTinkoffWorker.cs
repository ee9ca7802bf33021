/*
 * Sends three signed payment calls to the app's delivery backend and defines the JSON shapes they
 * return: registering a card payment, finishing authorization with encrypted payment data, and
 * querying order status. Each call gets a bearer token from ApiDeliveryWorker.GetTokenAsync and
 * serializes an anonymous object. It signs that exact string into a Signature header and posts it
 * to a provider-specific path under ApiDeliveryWorker.BaseUrl. Each method makes at most two
 * posts. The second follows when the first throws before its timeout span has elapsed, or when the
 * reply carries ErrorCode.AuthError, in which case a new token is fetched first.
 */
using DeliveryMobile.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DeliveryMobile
{
    public static class ApiTinkoffWorker
    {
        /// <summary>
        /// Prefix for the method names reported through ApiDeliveryWorker.SendError.
        /// </summary>
        const string ClassName = "ApiTinkoffWorker";

        /// <summary>
        /// Asks the backend to register a payment for orderRequest and returns the reply, which
        /// carries paymentUrl, paymentId and Config; rebillId and isRecurrent are passed through
        /// for the server. Returns null when no token is available, when the first post throws
        /// after its timeout span, when the retry throws, or when the retry still answers
        /// AuthError. Any other error code is returned to the caller, which compares it against
        /// Success.
        /// </summary>
        public static async Task<RegisterResponse> RegisterAsync(string phone, string email, string rebillId, bool isRecurrent, OrderRequest orderRequest, string provider = "tinkoff")
        {
            string token = await ApiDeliveryWorker.GetTokenAsync();

            // When token.IsNull() holds, nothing is sent at all and the caller gets null.
            if (token.IsNull())
                return null;

            // The provider segment selects the backend route, so the same code serves whatever
            // provider the caller passes; the login query value is fixed.
            string url = $"{ApiDeliveryWorker.BaseUrl}/api/1/{provider}/register?login=ixtatro";

            // Newtonsoft writes anonymous-type property names as they are, so the body keys are
            // phone, email, rebillId, isRecurrent and orderRequest, with orderRequest written as a
            // nested object.
            var json = new
            {
                phone,
                email,
                rebillId,
                isRecurrent,
                orderRequest
            };

            string postDataString = JsonConvert.SerializeObject(json);
            // The signature is computed over postDataString itself, so the body must be posted as
            // exactly this string; changing the serialization after this line would make the
            // header and the body disagree. The key goes through ReverseString before signing.
            var signature = UtilShared.SignString(UtilShared.ReverseString("YOUR_TINKOFF_API_KEY"), postDataString);

            var content = new StringContent(postDataString, Encoding.UTF8, "application/json");
            RegisterResponse result = null;
            // One client carries both attempts, so headers set here stay in place for the retry
            // and only Authorization is replaced later.
            using (var client = new HttpClientCustom(AppConstant.Tinkoff.RequestTimeout))
            {
                // Added once; the retry reuses it unchanged because it posts the same body.
                client.DefaultRequestHeaders.Add("Signature", signature);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                // This source is not passed to PostAsync; it only records whether RequestTimeout
                // has elapsed by the time an exception is caught, which is how a timeout is told
                // apart from other failures.
                using (var timeout = new CancellationTokenSource(AppConstant.Tinkoff.RequestTimeout))
                {
                    try
                    {
                        // Both awaits sit inside the try, so a failed connection, a read error and
                        // malformed JSON thrown from Create all land in the catch.
                        result = RegisterResponse.Create(await (await client.PostAsync(url, content)).Content.ReadAsStringAsync());
                    }
                    catch
                    {
                        // An exception raised before the span elapsed falls through to a second
                        // post with the same token; one raised after it ends the call with null,
                        // with no retry and no error report.
                        if (!timeout.IsCancellationRequested)
                            result = null;
                        else
                            return null;
                    }
                }

                // A null result here means the first post threw early or Create got empty content;
                // either way control goes on to the retry.
                if (result != null)
                {
                    // Any code other than AuthError, including Error or CardBad, is final and
                    // handed back without a retry.
                    if (result.ErrorCode != ErrorCode.AuthError)
                    {
                        return result;
                    }
                    else
                    {
                        // AuthError leads to a new token request before the retry; if that yields
                        // no token the call ends with null.
                        if (result.ErrorCode == ErrorCode.AuthError)
                            token = await ApiDeliveryWorker.GetTokenAsync(isForceUpdate: false);

                        if (token.IsNull())
                            return null;
                    }
                }

                // Replaces only the bearer value; after an early exception token is still the
                // first one, so the retry resends the same credentials.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                // The retry measures its span with AppSettings.Delivery.RequestTimeout, not the
                // Tinkoff constant used by the client and the first attempt.
                using (var timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout))
                {
                    try
                    {
                        result = RegisterResponse.Create(await (await client.PostAsync(url, content)).Content.ReadAsStringAsync());
                    }
                    catch (Exception ex)
                    {
                        // Failures before the span elapsed are always reported; failures after it
                        // are reported only when AppConfig.External.LoggingFullEnable is set. The
                        // body is read back from content synchronously for the report.
                        if (!timeout.IsCancellationRequested || AppConfig.External.LoggingFullEnable)
                            ApiDeliveryWorker.SendError("Ошибка при получении платежной страницы",
                                $"{ClassName}.RegisterAsync", url, content.ReadAsStringAsync().Result, $"ex: {ex.Message}");

                        return null;
                    }
                }

                // A second AuthError is not retried again and falls through to the final null.
                if (result != null && result.ErrorCode != ErrorCode.AuthError)
                    return result;
            }
            return null;
        }



        /// <summary>
        /// Posts encrypted payment data with the sum, the lower-cased platform name and the order
        /// to the finishAuthorize route, and returns the backend's verdict. Token handling, signing
        /// and the two-attempt retry follow the same steps and failure rules as RegisterAsync; only
        /// the route, body, reply type and error report text differ.
        /// </summary>
        public static async Task<FinishAuthorizeResponse> FinishAuthorizeAsync(string encryptedPaymentData, decimal sum, OrderRequest orderRequest, string provider = "tinkoff")
        {
            string token = await ApiDeliveryWorker.GetTokenAsync();

            if (token.IsNull())
                return null;

            string url = $"{ApiDeliveryWorker.BaseUrl}/api/1/{provider}/finishAuthorize?login=ixtatro";

            // The body keys are encryptedPaymentData, sum, platform and orderRequest; sum is a
            // decimal and is written as a JSON number.
            var json = new
            {
                encryptedPaymentData,
                sum,
                platform = AppConstant.PlatformName.ToLower(),

                orderRequest
            };

            string postDataString = JsonConvert.SerializeObject(json);
            var signature = UtilShared.SignString(UtilShared.ReverseString("YOUR_TINKOFF_API_KEY"), postDataString);

            var content = new StringContent(postDataString, Encoding.UTF8, "application/json");
            FinishAuthorizeResponse result = null;
            using (var client = new HttpClientCustom(AppConstant.Tinkoff.RequestTimeout))
            {
                client.DefaultRequestHeaders.Add("Signature", signature);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                using (var timeout = new CancellationTokenSource(AppConstant.Tinkoff.RequestTimeout))
                {
                    try
                    {
                        result = FinishAuthorizeResponse.Create(await (await client.PostAsync(url, content)).Content.ReadAsStringAsync());
                    }
                    catch
                    {
                        if (!timeout.IsCancellationRequested)
                            result = null;
                        else
                            return null;
                    }
                }

                if (result != null)
                {
                    if (result.ErrorCode != ErrorCode.AuthError)
                    {
                        return result;
                    }
                    else
                    {
                        if (result.ErrorCode == ErrorCode.AuthError)
                            token = await ApiDeliveryWorker.GetTokenAsync(isForceUpdate: false);

                        if (token.IsNull())
                            return null;
                    }
                }

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                using (var timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout))
                {
                    try
                    {
                        result = FinishAuthorizeResponse.Create(await (await client.PostAsync(url, content)).Content.ReadAsStringAsync());
                    }
                    catch (Exception ex)
                    {
                        if (!timeout.IsCancellationRequested || AppConfig.External.LoggingFullEnable)
                            ApiDeliveryWorker.SendError("Ошибка при подтверждении платежа ApplePay",
                                $"{ClassName}.FinishAuthorizeAsync", url, content.ReadAsStringAsync().Result, $"ex: {ex.Message}");

                        return null;
                    }
                }

                if (result != null && result.ErrorCode != ErrorCode.AuthError)
                    return result;
            }

            return null;
        }



        /// <summary>
        /// Asks the backend for the outcome of a payment identified by orderId and paymentId,
        /// either of which may be null. isComplete carries true, false or null as the caller passes
        /// it, and terminalId names the delivery terminal. The retry and failure rules are the same
        /// as in RegisterAsync, and the parsed reply may carry a rebillId and pan for the card
        /// used.
        /// </summary>
        public static async Task<OrderStatusResponse> OrderStatusAsync(string orderId, string paymentId, bool? isComplete, Guid? terminalId, bool isRecurrent, string provider = "tinkoff")
        {
            string token = await ApiDeliveryWorker.GetTokenAsync();

            if (token.IsNull())
                return null;

            string url = $"{ApiDeliveryWorker.BaseUrl}/api/1/{provider}/orderStatus?login=ixtatro";

            // Nullable isComplete and terminalId are written as JSON null when they have no value.
            var json = new
            {
                orderId,
                paymentId,
                isComplete,
                terminalId,
                isRecurrent
            };

            string postDataString = JsonConvert.SerializeObject(json);
            var signature = UtilShared.SignString(UtilShared.ReverseString("YOUR_TINKOFF_API_KEY"), postDataString);

            var content = new StringContent(postDataString, Encoding.UTF8, "application/json");
            OrderStatusResponse result = null;
            using (var client = new HttpClientCustom(AppConstant.Tinkoff.RequestTimeout))
            {
                client.DefaultRequestHeaders.Add("Signature", signature);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                using (var timeout = new CancellationTokenSource(AppConstant.Tinkoff.RequestTimeout))
                {
                    try
                    {
                        result = OrderStatusResponse.Create(await (await client.PostAsync(url, content)).Content.ReadAsStringAsync());
                    }
                    catch
                    {
                        if (!timeout.IsCancellationRequested)
                            result = null;
                        else
                            return null;
                    }
                }

                if (result != null)
                {
                    if (result.ErrorCode != ErrorCode.AuthError)
                    {
                        return result;
                    }
                    else
                    {
                        if (result.ErrorCode == ErrorCode.AuthError)
                            token = await ApiDeliveryWorker.GetTokenAsync(isForceUpdate: false);

                        if (token.IsNull())
                            return null;
                    }
                }

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);


                using (var timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout))
                {
                    try
                    {
                        result = OrderStatusResponse.Create(await (await client.PostAsync(url, content)).Content.ReadAsStringAsync());
                    }
                    catch (Exception ex)
                    {
                        if (!timeout.IsCancellationRequested || AppConfig.External.LoggingFullEnable)
                            ApiDeliveryWorker.SendError("Ошибка при получении статуса платежа",
                                $"{ClassName}.OrderStatusAsync", url, content.ReadAsStringAsync().Result, $"ex: {ex.Message}");

                        return null;
                    }
                }

                if (result != null && result.ErrorCode != ErrorCode.AuthError)
                    return result;
            }

            return null;
        }



        /// <summary>
        /// Page-flow settings sent with a successful registration. TinkoffHelper matches each list
        /// entry and both URLs as substrings of WebView URLs, and reads TimeoutPaymentFlow as
        /// seconds, with 0 meaning its built-in default.
        /// </summary>
        public class Config
        {
            [JsonProperty("checkPaymentUrlList")]
            public List<string> CheckPaymentUrlList { get; set; }
            [JsonProperty("hiddenUrlList")]
            public List<string> HiddenUrlList { get; set; }
            [JsonProperty("returnUrlDM")]
            public string ReturnUrl { get; set; }
            [JsonProperty("failUrlDM")]
            public string FailUrl { get; set; }
            /// <summary>
            /// Seconds; for example, 180 becomes a 180000 ms delay in TinkoffHelper.
            /// </summary>
            [JsonProperty("timeoutPaymentFlow")]
            public int TimeoutPaymentFlow { get; set; }
        }
        /// <summary>
        /// Reply of the register route. A missing errorCode leaves the enum at its default,
        /// Success, so a body without that field reads as success.
        /// </summary>
        public class RegisterResponse
        {
            /// <summary>
            /// Returns null when content.IsNull() holds, so an empty body ends up as the same null
            /// as a failed request; malformed JSON throws from DeserializeObject and is caught by
            /// the calling method.
            /// </summary>
            public static RegisterResponse Create(string content)
            {
                if (content.IsNull())
                    return null;

                return JsonConvert.DeserializeObject<RegisterResponse>(content);
            }

            [JsonProperty("errorCode")]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string ErrorMessage { get; set; }

            [JsonProperty("displayMessage")]
            public string DisplayMessage { get; set; }

            [JsonProperty("paymentId")]
            public string PaymentId { get; set; }

            [JsonProperty("paymentUrl")]
            public string PaymentUrl { get; set; }

            /// <summary>
            /// TinkoffHelper treats a null Config as a failed registration, even when the error
            /// code is Success.
            /// </summary>
            [JsonProperty("config")]
            public Config Config { get; set; }
        }
        /// <summary>
        /// Same shape as RegisterResponse and the same default-to-Success behaviour for a missing
        /// errorCode; TinkoffHelper reads ErrorCode, DisplayMessage and PaymentId from it.
        /// </summary>
        public class FinishAuthorizeResponse
        {
            public static FinishAuthorizeResponse Create(string content)
            {
                if (content.IsNull())
                    return null;

                return JsonConvert.DeserializeObject<FinishAuthorizeResponse>(content);
            }

            [JsonProperty("errorCode")]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string ErrorMessage { get; set; }

            [JsonProperty("displayMessage")]
            public string DisplayMessage { get; set; }

            [JsonProperty("paymentId")]
            public string PaymentId { get; set; }

            [JsonProperty("paymentUrl")]
            public string PaymentUrl { get; set; }

            [JsonProperty("config")]
            public Config Config { get; set; }
        }
        /// <summary>
        /// Reply of the orderStatus route. errorCode is Required.Always, so a body without it makes
        /// deserialization throw, which the caller catches as a failed request instead of reading
        /// it as Success.
        /// </summary>
        public class OrderStatusResponse
        {
            public static OrderStatusResponse Create(string content)
            {
                if (content.IsNull())
                    return null;

                return JsonConvert.DeserializeObject<OrderStatusResponse>(content);
            }

            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string ErrorMessage { get; set; }

            [JsonProperty("displayMessage")]
            public string DisplayMessage { get; set; }

            [JsonProperty("paymentId")]
            public string PaymentId { get; set; }

            /// <summary>
            /// TinkoffHelper stores RebillId and Pan as the last used card when both are set and
            /// the bonus system is active.
            /// </summary>
            [JsonProperty("rebillId")]
            public string RebillId { get; set; }

            [JsonProperty("pan")]
            public string Pan { get; set; }

            [JsonProperty("actionCode")]
            public ActionCode ActionCode { get; set; }
        }
        /// <summary>
        /// Refund reply shape; like OrderStatusResponse it requires errorCode, so a body without it
        /// throws on deserialization.
        /// </summary>
        public class RefundResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string ErrorMessage { get; set; }

            [JsonProperty("displayMessage")]
            public string DisplayMessage { get; set; }

            public static RefundResponse Create(string content)
            {
                if (content.IsNull())
                    return null;

                return JsonConvert.DeserializeObject<RefundResponse>(content);
            }
        }

        /// <summary>
        /// Callers test ErrorCode &gt; Success, so every code above 0 counts as a failure;
        /// AuthError is the one value that also triggers a token refresh and a second post.
        /// </summary>
        public enum ErrorCode
        {
            Success = 0,
            Error = 1,
            CardBad = 2,
            AuthError = 9999,
        }

        public enum ActionCode
        {
            None = 0,
            Error = 1,
            CardNoMoney = 2,
            CardExpiried = 3,
            CardNumberBad = 4
        }
    }
}
