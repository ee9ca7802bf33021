/*
 * Calls the delivery backend's CloudPayments endpoints to register a payment, finish an
 * authorization from encrypted payment data, and query an order's payment status. Each public
 * method gets a bearer token from ApiDeliveryWorker, serializes its arguments to JSON, signs that
 * exact string, and POSTs it with Signature and Authorization headers. The first attempt either
 * returns an accepted response, gives up, or, on AuthError, fetches a fresh token. A second POST
 * with the same body follows, and its response is returned only if its code is accepted again. A
 * null result stands for every failure.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using DeliveryMobile.Extensions;

namespace DeliveryMobile {
    public static class ApiCloudPaymentsWorker {
        private const string ClassName = "ApiCloudPaymentsWorker";

        /// <summary>
        /// Read from ApiDeliveryWorker.BaseUrl on every use, so each request goes to whatever base
        /// address that class holds at the time.
        /// </summary>
        private static string ApiUrl => ApiDeliveryWorker.BaseUrl;
        private const string ApiVersion = "1";
        private const string ApiLogin = "ixtatro";
        /// <summary>
        /// All three methods reverse this value with UtilShared.ReverseString and use the result as
        /// the signing key.
        /// </summary>
        private const string ApiPublicKey = "YOUR_API_PUBLIC_KEY";
        /// <summary>
        /// Passed to HttpClientCustom and to the first attempt's CancellationTokenSource, where it
        /// counts milliseconds (40 seconds). The retry's source uses
        /// AppSettings.Delivery.RequestTimeout instead.
        /// </summary>
        private const int TimeoutHeader = 40000;

        /// <summary>
        /// Payment-flow settings the server may attach to register and finish-authorize responses.
        /// returnUrlDM and failUrlDM map onto differently named properties.
        /// </summary>
        public class Config {
            [JsonProperty("checkPaymentUrlList")]
            public List<string> CheckPaymentUrlList { get; set; }

            [JsonProperty("hiddenUrlList")]
            public List<string> HiddenUrlList { get; set; }

            [JsonProperty("returnUrlDM")]
            public string ReturnUrl { get; set; }

            [JsonProperty("failUrlDM")]
            public string FailUrl { get; set; }

            [JsonProperty("timeoutPaymentFlow")]
            public int TimeoutPaymentFlow { get; set; }
        }

        /// <summary>
        /// Values follow declaration order, so JSON 0, 1 and 2 read as Success, Error and CardBad,
        /// while 9999 is pinned to AuthError. Each method decides per code whether to return, retry
        /// or give up.
        /// </summary>
        public enum ErrorCode {
            Success,
            Error,
            CardBad, //по карту не списались деньги, нужно запросить новую

            AuthError = 9999
        }

        /// <summary>
        /// Numbered by declaration order: None is 0 and CardNumberBad is 4.
        /// </summary>
        public enum ActionCode {
            None,
            Error,
            CardNoMoney,
            CardExpiried,
            CardNumberBad
        }

        public class RegisterResponse {
            [JsonProperty("errorCode")]
            public ErrorCode ErrorCode { get; set; }

            [JsonProperty("errorMessage")]
            public string ErrorMessage { get; set; }

            [JsonProperty("displayMessage")]
            public string DisplayMessage { get; set; }

            [JsonProperty("invoiceId")]
            public string InvoiceId { get; set; }

            /// <summary>
            /// Запрос формы CloudPayments 
            /// url страницы CloudPayments , на которую нужно сделать редирект для продолжения проведения платежа. Согласно стандарту HTTP, в заголовке ответа сервера на запрос.
            /// </summary>
            [JsonProperty("formUrl")]
            public string FormUrl { get; set; }

            [JsonProperty("postData")]
            public string PostData { get; set; }

            [JsonProperty("config")]
            public Config Config { get; set; }

            /// <summary>
            /// Returns null when IsNull() holds for the body, and callers treat that like a failed
            /// attempt. Otherwise Json.NET deserializes the body and throws on malformed JSON,
            /// which the callers' catch blocks absorb.
            /// </summary>
            public static RegisterResponse Create(string content) {
                if (content.IsNull()) {
                    return null;
                }

                return JsonConvert.DeserializeObject<RegisterResponse>(content);
            }
        }

        public class FinishAuthorizeResponse {
            [JsonProperty("errorCode")]
            public ErrorCode ErrorCode { get; set; }

            [JsonProperty("errorMessage")]
            public string ErrorMessage { get; set; }

            [JsonProperty("displayMessage")]
            public string DisplayMessage { get; set; }

            [JsonProperty("invoiceId")]
            public string InvoiceId { get; set; }

            /// <summary>
            /// Адрес, куда надо перенаправить пользователя для прохождения 3D-Secure
            /// </summary>
            [JsonProperty("paymentUrl")]
            public string PaymentUrl { get; set; }

            [JsonProperty("config")]
            public Config Config { get; set; }

            /// <summary>
            /// Same contract as RegisterResponse.Create: null for a body that IsNull() accepts, and
            /// an exception for malformed JSON.
            /// </summary>
            public static FinishAuthorizeResponse Create(string content) {
                if (content.IsNull()) {
                    return null;
                }

                return JsonConvert.DeserializeObject<FinishAuthorizeResponse>(content);
            }
        }

        public class OrderStatusResponse {
            /// <summary>
            /// Required.Always makes deserialization throw when errorCode is absent. A body without
            /// it therefore counts as a failed attempt instead of defaulting to Success (0).
            /// </summary>
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }

            [JsonProperty("errorMessage")]
            public string ErrorMessage { get; set; }

            [JsonProperty("displayMessage")]
            public string DisplayMessage { get; set; }

            [JsonProperty("paymentId")]
            public string PaymentId { get; set; }

            [JsonProperty("transactionId")]
            public string TransactionId { get; set; }

            [JsonProperty("actionCode")]
            public ActionCode ActionCode { get; set; }

            public static OrderStatusResponse Create(string content) {
                if (content.IsNull()) {
                    return null;
                }

                return JsonConvert.DeserializeObject<OrderStatusResponse>(content);
            }
        }

        public class RefundResponse {
            /// <summary>
            /// As in OrderStatusResponse, a missing errorCode throws instead of reading as Success.
            /// </summary>
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }

            [JsonProperty("errorMessage")]
            public string ErrorMessage { get; set; }

            [JsonProperty("displayMessage")]
            public string DisplayMessage { get; set; }

            public static RefundResponse Create(string content) {
                if (content.IsNull()) {
                    return null;
                }

                return JsonConvert.DeserializeObject<RefundResponse>(content);
            }
        }

        /// <summary>
        /// Any code except AuthError is returned as it is, including Error and CardBad, so callers
        /// must inspect ErrorCode themselves.
        /// </summary>
        public static async Task<RegisterResponse> RegisterAsync(string phone, decimal sum, OrderRequest orderRequest) {
            // Called with true first. A new token is requested with false only after the server
            // answers AuthError.
            string token = await ApiDeliveryWorker.GetTokenAsync(true);

            if(token.IsNull()) {
                return null;
            }

            var url = string.Format("{0}/api/{1}/cloudpayments/register?login={2}", ApiUrl, ApiVersion, ApiLogin);
            var values = new { phone = phone, sum = sum, orderRequest = orderRequest };
            string json = JsonConvert.SerializeObject(values);

            // The signature covers the exact serialized string that becomes the body. The body
            // must not be re-serialized or changed after this point, or the two no longer match.
            string signature = UtilShared.SignString(UtilShared.ReverseString(ApiPublicKey), json);

            var content = new StringContent(json, Encoding.UTF8, "application/json");

            RegisterResponse response = null;
            using(var client = new HttpClientCustom(TimeoutHeader)) {
                // The headers sit on the client's defaults, so both attempts send the same
                // signature. Only Authorization is replaced before the retry.
                client.DefaultRequestHeaders.Add("Signature", signature);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var timeout = new CancellationTokenSource(TimeoutHeader);
                try {
                    var postResponse = await client.PostAsync(url, content);
                    var postData = await postResponse.Content.ReadAsStringAsync();
                    response = RegisterResponse.Create(postData);
                } catch (Exception) {
                    // If the 40-second source has already been cancelled by its delay, the method
                    // gives up without retrying. Any other exception leaves response null and
                    // falls through to a retry with the unchanged token.
                    if (timeout.IsCancellationRequested) {
                        return null;
                    }

                    response = null;
                } finally {
                    if (timeout != null) {
                        timeout.Dispose();
                    }
                }

                // Example: errorCode 1 (Error) returns at once, and 9999 refreshes the token. A
                // null response (empty body or a non-timeout exception) skips both branches and
                // retries with the old token.
                if (response != null) {
                    if (response.ErrorCode != ErrorCode.AuthError) {
                        return response;
                    }

                    if (response.ErrorCode == ErrorCode.AuthError) {
                        // If the refresh yields no token, the call ends with null and makes no
                        // second request.
                        token = await ApiDeliveryWorker.GetTokenAsync(false);
                        if(token.IsNull()) {
                            return null;
                        }
                    }
                }

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout);
                try {
                    var postResponse = await client.PostAsync(url, content);
                    var postData = await postResponse.Content.ReadAsStringAsync();
                    response = RegisterResponse.Create(postData);                      
                } catch (Exception ex) {
                    // Logged unless the source was cancelled, and LoggingFullEnable forces logging
                    // even then. The report carries the URL and the request body read back from
                    // content.
                    if (!timeout.IsCancellationRequested || AppConfig.External.LoggingFullEnable) {
                        ApiDeliveryWorker.SendError("Ошибка при получении платежной страницы", ClassName + ".RegisterAsync", url, content.ReadAsStringAsync().Result, "ex: " + ex.Message);
                    }

                    return null;
                } finally {
                    if (timeout != null) {
                        timeout.Dispose();
                    }
                }

                // An AuthError on the second attempt is not retried again and ends in null, like a
                // missing response.
                if (response != null && response.ErrorCode != ErrorCode.AuthError) {
                    return response;
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike RegisterAsync, Error on the first attempt returns null at once without a retry.
        /// Only Success and CardBad are ever returned.
        /// </summary>
        public static async Task<FinishAuthorizeResponse> FinishAuthorizeAsync(string encryptedPaymentData, decimal sum, OrderRequest orderRequest) {
            string token = await ApiDeliveryWorker.GetTokenAsync(true);
            if (token.IsNull()) {
                return null;
            }

            var url = string.Format("{0}/api/{1}/cloudpayments/finishAuthorize?login={2}", ApiUrl, ApiVersion, ApiLogin);
            // The platform name is sent lower-cased along with the encrypted payment data, sum and
            // order.
            var values = new { encryptedPaymentData = encryptedPaymentData, sum = sum, platform = AppConstant.PlatformName.ToLower(), orderRequest = orderRequest};
            string json = JsonConvert.SerializeObject(values);

            string signature = UtilShared.SignString(UtilShared.ReverseString(ApiPublicKey), json);

            var content = new StringContent(json, Encoding.UTF8, "application/json");

            FinishAuthorizeResponse response = null;
            using (var client = new HttpClientCustom(TimeoutHeader)) {
                client.DefaultRequestHeaders.Add("Signature", signature);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var timeout = new CancellationTokenSource(TimeoutHeader);
                try {
                    var postResponse = await client.PostAsync(url, content);
                    var postData = await postResponse.Content.ReadAsStringAsync();
                    response = FinishAuthorizeResponse.Create(postData);

                } catch (Exception) {
                    if (timeout.IsCancellationRequested) {
                        return null;
                    }

                    response = null;
                } finally {
                    if (timeout != null) {
                        timeout.Dispose();
                    }
                }

                if(response != null && response.ErrorCode == ErrorCode.Error) {
                    //Ошибка
                    return null;
                }

                if(response != null && (response.ErrorCode == ErrorCode.Success || response.ErrorCode == ErrorCode.CardBad)) {
                    return response;
                }

                // Any other outcome, such as a null response or a code outside the enum's named
                // values, also reaches the retry. Only AuthError swaps the token first.
                if (response != null && response.ErrorCode == ErrorCode.AuthError) {
                    token = await ApiDeliveryWorker.GetTokenAsync(false);
                    if (token.IsNull()) {
                        return null;
                    }
                }

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout);
                try {
                    var postResponse = await client.PostAsync(url, content);
                    var postData = await postResponse.Content.ReadAsStringAsync();
                    response = FinishAuthorizeResponse.Create(postData);                       
                } catch (Exception ex) {
                    if (!timeout.IsCancellationRequested || AppConfig.External.LoggingFullEnable) {
                        ApiDeliveryWorker.SendError("Ошибка при подтверждении платежа ApplePay", ClassName + ".FinishAuthorizeAsync", url, content.ReadAsStringAsync().Result, "ex: " + ex.Message);
                    }

                    return null;
                } finally {
                    if (timeout != null) {
                        timeout.Dispose();
                    }
                }

                // After the retry, Error and AuthError both end in null.
                if (response != null && (response.ErrorCode == ErrorCode.Success || response.ErrorCode == ErrorCode.CardBad)) {
                    return response;
                }
            }

            return null;
        }

        /// <summary>
        /// Here Error counts as a final answer next to Success, and both are returned. CardBad is
        /// not final, so on the first attempt it leads to a retry with the same token.
        /// </summary>
        public static async Task<OrderStatusResponse> OrderStatusAsync(string orderExId, bool? isComplete, Guid? terminalId) {
            string token = await ApiDeliveryWorker.GetTokenAsync(true);
            if (token.IsNull()) {
                return null;
            }

            var url = string.Format("{0}/api/{1}/cloudpayments/orderStatus?login={2}", ApiUrl, ApiVersion, ApiLogin);
            // Null isComplete or terminalId are written as JSON null, because Json.NET includes
            // null members by default.
            var values = new { orderExId = orderExId, isComplete = isComplete, terminalId = terminalId };
            string json = JsonConvert.SerializeObject(values);

            string signature = UtilShared.SignString(UtilShared.ReverseString(ApiPublicKey), json);

            var content = new StringContent(json, Encoding.UTF8, "application/json");

            OrderStatusResponse response = null;
            using (var client = new HttpClientCustom(TimeoutHeader)) {
                client.DefaultRequestHeaders.Add("Signature", signature);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var timeout = new CancellationTokenSource(TimeoutHeader);
                try {
                    var postResponse = await client.PostAsync(url, content);
                    var postData = await postResponse.Content.ReadAsStringAsync();
                    response = OrderStatusResponse.Create(postData);
                } catch (Exception) {
                    if (timeout.IsCancellationRequested) {
                        return null;
                    }

                    response = null;
                } finally {
                    if (timeout != null) {
                        timeout.Dispose();
                    }
                }

                if(response != null && (response.ErrorCode == ErrorCode.Error || response.ErrorCode == ErrorCode.Success)) {
                    return response;
                }

                if (response != null && response.ErrorCode == ErrorCode.AuthError) {
                    token = await ApiDeliveryWorker.GetTokenAsync(false);
                    if (token.IsNull()) {
                        return null;
                    }
                }

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout);
                try {
                    var postResponse = await client.PostAsync(url, content);
                    var postData = await postResponse.Content.ReadAsStringAsync();
                    response = OrderStatusResponse.Create(postData);                       
                } catch (Exception ex) {
                    if (!timeout.IsCancellationRequested || AppConfig.External.LoggingFullEnable) {
                        ApiDeliveryWorker.SendError("Ошибка при получении статуса платежа", ClassName + ".OrderStatusAsync", url, content.ReadAsStringAsync().Result, "ex: " + ex.Message);
                    }

                    return null;
                } finally {
                    if (timeout != null) {
                        timeout.Dispose();
                    }
                }

                // A CardBad or AuthError on the retry yields null.
                if (response != null && (response.ErrorCode == ErrorCode.Error || response.ErrorCode == ErrorCode.Success)) {
                    return response;
                }
            }

            return null;
        }
    }
}
