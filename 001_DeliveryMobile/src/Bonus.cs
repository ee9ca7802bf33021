/*
 * Client calls for the bonus (loyalty) API of the delivery backend. Requests are serialized to
 * JSON and signed over a canonical string made of the HTTP method, the URL without its scheme, and
 * signature version "2", plus the body. The first four methods get a bearer token from
 * GetTokenAsync(true) and make at most two attempts on one client: after an AuthError they fetch a
 * token with GetTokenAsync(false), and they re-sign before the second attempt. The email
 * verification methods loop twice with per-request headers and a linked timeout. The remaining
 * methods pass transport to a shared PostAsync helper and only shape its result. Response and
 * ActivationRequest are the payload types.
 */
using Android.Widget;
using Barcoder.Renderer.Image;
using DeliveryMobile.Extensions;
using Java.Util;
using Newtonsoft.Json;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace DeliveryMobile
{
    public static partial class ApiDeliveryWorker
    {
        /// <summary>
        /// Для работы с бонусной системой.
        /// </summary>
        public static partial class Bonus
        {
            /// <summary>
            /// Внести данные о госте.
            /// В случае ошибки сервер вернет данные об ошибке.
            /// При успешном выполнении сервер вернет данные для карты гостя организации.
            /// </summary>
            /// <param name="idempotenceKey">Ключ идемпотентности.</param>
            /// <param name="customerId">Идентификатор гостя.</param>
            /// <param name="phone">Телефон.</param>
            /// <param name="name">Имя.</param>
            /// <param name="email">E-mail.</param>
            /// <param name="birthday">День рождения.</param>
            /// <param name="sex">Пол.</param>
            /// <param name="shouldReceivePromoActionsInfo">Разрешение на подписку на информацию об акциях.</param>
            /// <param name="cardNumber">Номер карты гостя.</param>
            /// <param name="isDelete">Если равно true, то операция удаления и тогда параметры Name, Email, Birthday, Sex, ShouldReceivePromoActionsInfo, CardNumber не учитываются. Если false, то операция изменения или добавления.</param>
            /// <param name="isLogin">Если равно true, то операция выполняется при выполнении входа в систему (например, после регистрации в мобильном приложении) и CardNumber не учитывается.</param>
            /// <param name="referralCode">Код реферала. При первой регистрации с кодом некоторый бонус получит гость организации и его обладатель - кодовладелец.</param>
            /// <param name="referrerCode">Код рекомендателя. При первой регистрации с кодом некоторый бонус получит гость организации и его обладатель - реферер.</param>
            /// <returns></returns>
            public static async Task<CustomersUpdateResponse> CustomersUpdate(Guid idempotenceKey, Guid? customerId, string phone, string name, string email = null, DateTime? birthday = null, Customer.SexType? sex = Customer.SexType.NotSpecified, bool shouldReceivePromoActionsInfo = true, string cardNumber = null, bool isDelete = false, bool isLogin = false, string referralCode = null, string referrerCode = null)
            {
                // A null token ends the call with null before any request is built, so callers
                // must read null as "nothing was sent".
                var token = await GetTokenAsync(true);
                if (token.IsNull())
                {
                    return null;
                }

                // The timestamp is part of the signed body. Whenever the request is sent again, it
                // must be refreshed, and the body must be reserialized and signed again.
                CustomersUpdateRequest post = new CustomersUpdateRequest
                {
                    CustomerId = customerId,
                    Phone = phone,
                    Name = name,
                    ShouldReceivePromoActionsInfo = shouldReceivePromoActionsInfo,
                    CardNumber = cardNumber,
                    UtStamp = UtilShared.GetUnixTimeStamp(),
                };
                // Optional fields are assigned only when supplied; otherwise they keep the
                // request's own defaults.
                if (email != null)
                {
                    post.Email = email;
                }
                if (birthday != null)
                {
                    post.SetBirthday(birthday.Value);
                }
                // sex defaults to NotSpecified, so it is sent unless a caller explicitly passes
                // null. Its integer enum value is what goes into the body.
                if (sex != null)
                {
                    post.Sex = (int)sex;
                }
                // Delete wins. When isDelete and isLogin are both true, only IsDelete is set and
                // IsLogin keeps its default.
                if (isDelete)
                {
                    post.IsDelete = true;
                }
                else if (isLogin)
                {
                    post.IsLogin = true;
                }
                // referralCode is checked with the IsNotNull extension, while referrerCode uses a
                // plain null comparison. Each is copied only when its own check passes.
                if (referralCode.IsNotNull())
                {
                    post.ReferralCode = referralCode;
                }
                if (referrerCode != null)
                {
                    post.ReferrerCode = referrerCode;
                }
                // This string is exactly what is signed and sent. Any change to post after this
                // point needs a new serialization and signature.
                var str = post.Serialized();

                // The API version segment is fixed at "1", and the configured login goes in the
                // query string.
                string url = string.Format("{0}/api/{1}/bonus/customerUpdate?login={2}", BaseUrl, "1", AppConfig.Login);
                string headers = string.Format("{0}\n{1}\n{2}", HttpMethod.Post, url.Replace("http://", String.Empty).Replace("https://", String.Empty), "2");
                var httpContent = new StringContent(str, System.Text.Encoding.UTF8, "application/json");
                // The signature covers both the canonical string and the body, so changing either
                // one requires signing again.
                string sign = UtilShared.SignRequest(headers, str);

                CustomersUpdateEncryptResponse res = null;
                // One client serves both attempts, so headers set on DefaultRequestHeaders carry
                // over into the retry. Only the headers that change are replaced before it.
                using (HttpClientCustom httpClient = new HttpClientCustom(AppSettings.Delivery.RequestTimeout))
                {
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    httpClient.DefaultRequestHeaders.Add("SignatureVersion", "2");
                    httpClient.DefaultRequestHeaders.Add("Signature", sign);
                    // The idempotence key comes from the caller and is not regenerated for the
                    // retry, so both attempts send the same key.
                    httpClient.DefaultRequestHeaders.Add("Idempotence-Key", idempotenceKey.ToString());
                    // This token is passed to both the send and the body read, so a request that
                    // runs past RequestTimeout is cancelled and arrives in the catch as an
                    // exception.
                    CancellationTokenSource timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout);
                    HttpResponseMessage httpResponse;
                    try
                    {
                        httpResponse = await httpClient.PostAsync(url, httpContent, timeout.Token);
                        res = CustomersUpdateEncryptResponse.Create(await httpResponse.Content.ReadAsStringAsync(timeout.Token), headers, httpResponse.Headers);
                    }
                    catch
                    {
                        // A timeout ends the call with null and no retry. Any other failure clears
                        // res and falls through to the second attempt.
                        if (timeout.IsCancellationRequested)
                        {
                            return null;
                        }
                        res = null;
                    }
                    finally
                    {
                        timeout.Dispose();
                    }

                    // After the first attempt, only Success and Error are final. Success decrypts
                    // Data and builds the response from it. Error is copied into a plain response
                    // with its messages. AuthError, any other code, and a null res all lead to the
                    // retry.
                    if (res != null)
                    {
                        switch (res.ErrorCode)
                        {
                            case ErrorCode.Success:
                                var data = res.Data?.Decrypt();
                                return CustomersUpdateResponse.Create(data);
                            case ErrorCode.Error:
                                return new CustomersUpdateResponse { ErrorCode = res.ErrorCode, ErrorMessage = res.ErrorMessage, DisplayMessage = res.DisplayMessage };
                        }
                    }

                    // A new token is requested only on AuthError; for the other retry causes the
                    // first token is reused. A null token here ends the call with null.
                    if (res?.ErrorCode == ErrorCode.AuthError)
                    {
                        if ((token = await GetTokenAsync(false)).IsNull())
                        {
                            return null;
                        }
                    }
                    // The fresh timestamp changes the body, so it is reserialized, signed again,
                    // and wrapped in new content. The old content cannot simply be resent.
                    post.UtStamp = UtilShared.GetUnixTimeStamp();
                    str = post.Serialized();
                    sign = UtilShared.SignRequest(headers, str);
                    httpContent = new StringContent(str, System.Text.Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    // Remove must come before Add, because Add would append a second Signature
                    // value instead of replacing it. SignatureVersion and Idempotence-Key stay as
                    // set for the first attempt.
                    httpClient.DefaultRequestHeaders.Remove("Signature");
                    httpClient.DefaultRequestHeaders.Add("Signature", sign);

                    // The previous source was disposed in the first finally, so the second attempt
                    // needs its own timeout.
                    timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout);
                    try
                    {
                        httpResponse = await httpClient.PostAsync(url, httpContent, timeout.Token);
                        res = CustomersUpdateEncryptResponse.Create(await httpResponse.Content.ReadAsStringAsync(timeout.Token), headers, httpResponse.Headers);
                    }
                    catch (Exception ex)
                    {
                        // This reads as "not timed out, or full logging enabled". A timeout is
                        // logged only when LoggingFullEnable is on, while every other failure is
                        // always logged. Either way the call returns null.
                        if (!timeout.IsCancellationRequested || AppConfig.External.LoggingFullEnable)
                            SendError("Ошибка при обновлении информации о госте", String.Format(ClassName + ".{0}.CustomersUpdate", SubClassName), url, "ex: " + ex.Message);
                        return null;
                    }
                    finally
                    {
                        timeout?.Dispose();
                    }
                    // After the retry, Error and Success are handled as after the first attempt.
                    // Anything else, including a second AuthError, gives null.
                    if (res?.ErrorCode == ErrorCode.Error)
                    {
                        return new CustomersUpdateResponse { ErrorCode = res.ErrorCode, ErrorMessage = res.ErrorMessage, DisplayMessage = res.DisplayMessage };
                    }
                    if (res?.ErrorCode == ErrorCode.Success)
                    {
                        var data = res.Data?.Decrypt();
                        return CustomersUpdateResponse.Create(data);
                    }
                    return null;
                }
            }

            public static async Task<DeliveryResponse> EmailVerificationSend(string phone, string email, CancellationToken cancellationToken)
            {
                // Unlike the methods above, a missing token is reported as a response with
                // ErrorCode.Error rather than as null.
                var token = await GetTokenAsync(true);
                if (token.IsNull())
                {
                    return new DeliveryResponse { ErrorCode = ErrorCode.Error };
                }

                // The key is created once per call, outside the loop, so both attempts send the
                // same idempotence key.
                Guid idempotenceKey = Guid.NewGuid();

                string url = string.Format("{0}/api/{1}/emailVerificationSend?login={2}", BaseUrl, "1", AppConfig.Login);
                string headers = String.Format("{0}\n{1}\n{2}", HttpMethod.Post, url.Replace("http://", String.Empty).Replace("https://", String.Empty), "2");
                // The client is built with Int32.MaxValue. Each attempt is bounded by its own
                // timeoutCts below.
                using var httpClient = new HttpClientCustom(Int32.MaxValue);
                // There are at most two attempts. A retry follows a non-cancellation exception, a
                // null parsed response, or an AuthError on the first attempt. Any other result is
                // returned as received, error codes included.
                for (int attempt = 1; attempt <= 2; attempt++)
                {
                    // The body, timestamp and signature are rebuilt on every attempt, so each send
                    // carries a freshly signed timestamp.
                    var str = new Bonus.EmailVerificationSendRequest { Phone = phone, Email = email, UtStamp = UtilShared.GetUnixTimeStamp() }.Serialized();
                    string sign = UtilShared.SignRequest(headers, str);
                    using CancellationTokenSource timeoutCts = new CancellationTokenSource(TimeSpan.FromMilliseconds(AppSettings.Delivery.RequestTimeout));
                    // The linked source cancels when either the caller's token or the per-attempt
                    // timeout fires. The using declarations dispose both sources at the end of
                    // every iteration, including on continue.
                    using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token);

                    // A new message is built per attempt because HttpClient refuses to send the
                    // same HttpRequestMessage twice. All headers go on the request, not on the
                    // client.
                    using var request = new HttpRequestMessage(HttpMethod.Post, url);
                    request.Content = new StringContent(str, System.Text.Encoding.UTF8, "application/json");
                    request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    request.Headers.Add("SignatureVersion", "2");
                    request.Headers.Add("Signature", sign);
                    request.Headers.Add("Idempotence-Key", idempotenceKey.ToString());
                    request.Headers.Add("X-Locale", AppConfig.LocaleCode);
                    request.Headers.Add("X-Platform", AppConstant.PlatformName);

                    DeliveryResponse res;
                    try
                    {
                        // The exception filters sort failures. If the per-attempt timeout fired,
                        // an Error response is returned without a retry. A cancellation that came
                        // only from the caller's token is rethrown. Any other exception retries
                        // once and then yields Error. The timeout filter is tested first, so if
                        // both sources fired, the timeout branch wins.
                        var httpResponse = await httpClient.SendAsync(request, linkedCts.Token);
                        res = DeliveryResponse.Create(await httpResponse.Content.ReadAsStringAsync(linkedCts.Token), headers, httpResponse.Headers);
                    }
                    catch (OperationCanceledException) when (timeoutCts.IsCancellationRequested)
                    {
                        return new DeliveryResponse { ErrorCode = ErrorCode.Error };
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception)
                    {
                        if (attempt == 2)
                            return new DeliveryResponse { ErrorCode = ErrorCode.Error };
                        continue;
                    }

                    // A null parsed response is handled like a transport failure: one retry, then
                    // Error.
                    if (res == null)
                    {
                        if (attempt == 2)
                            return new DeliveryResponse { ErrorCode = ErrorCode.Error };
                        continue;
                    }

                    // An AuthError on the first attempt fetches a token with GetTokenAsync(false)
                    // and retries. On the second attempt, the AuthError response goes back to the
                    // caller unchanged.
                    if (res.ErrorCode == ErrorCode.AuthError && attempt == 1)
                    {
                        token = await GetTokenAsync(false);
                        if (token.IsNull())
                            return new DeliveryResponse { ErrorCode = ErrorCode.Error };
                        continue;
                    }

                    return res;
                }

                return new DeliveryResponse { ErrorCode = ErrorCode.Error };
            }

            public static async Task<DeliveryResponse> EmailVerificationCheck(string phone, string email, int code, CancellationToken cancellationToken)
            {
                // The flow is the same two-attempt loop as EmailVerificationSend; only the
                // endpoint differs and the numeric code is added to the signed body.
                var token = await GetTokenAsync(true);
                if (token.IsNull())
                {
                    return new DeliveryResponse { ErrorCode = ErrorCode.Error };
                }

                // One key is shared by both attempts of this call.
                Guid idempotenceKey = Guid.NewGuid();

                string url = string.Format("{0}/api/{1}/emailVerificationCheck?login={2}", BaseUrl, "1", AppConfig.Login);
                string headers = String.Format("{0}\n{1}\n{2}", HttpMethod.Post, url.Replace("http://", String.Empty).Replace("https://", String.Empty), "2");
                using var httpClient = new HttpClientCustom(Int32.MaxValue);
                for (int attempt = 1; attempt <= 2; attempt++)
                {
                    // The code travels inside the signed body, next to a timestamp that is fresh
                    // on each attempt.
                    var str = new Bonus.EmailVerificationCheckRequest { Phone = phone, Email = email, Code = code, UtStamp = UtilShared.GetUnixTimeStamp() }.Serialized();
                    string sign = UtilShared.SignRequest(headers, str);
                    using CancellationTokenSource timeoutCts = new CancellationTokenSource(TimeSpan.FromMilliseconds(AppSettings.Delivery.RequestTimeout));
                    using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token);

                    using var request = new HttpRequestMessage(HttpMethod.Post, url);
                    request.Content = new StringContent(str, System.Text.Encoding.UTF8, "application/json");
                    request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    request.Headers.Add("SignatureVersion", "2");
                    request.Headers.Add("Signature", sign);
                    request.Headers.Add("Idempotence-Key", idempotenceKey.ToString());
                    request.Headers.Add("X-Locale", AppConfig.LocaleCode);
                    request.Headers.Add("X-Platform", AppConstant.PlatformName);

                    DeliveryResponse res;
                    try
                    {
                        // The filters work in the same order: timeout gives Error, caller
                        // cancellation is rethrown, and any other exception retries once and then
                        // gives Error.
                        var httpResponse = await httpClient.SendAsync(request, linkedCts.Token);
                        res = DeliveryResponse.Create(await httpResponse.Content.ReadAsStringAsync(linkedCts.Token), headers, httpResponse.Headers);
                    }
                    catch (OperationCanceledException) when (timeoutCts.IsCancellationRequested)
                    {
                        return new DeliveryResponse { ErrorCode = ErrorCode.Error };
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception)
                    {
                        if (attempt == 2)
                            return new DeliveryResponse { ErrorCode = ErrorCode.Error };
                        continue;
                    }

                    if (res == null)
                    {
                        if (attempt == 2)
                            return new DeliveryResponse { ErrorCode = ErrorCode.Error };
                        continue;
                    }

                    // The token is refreshed only after the first attempt. A second AuthError is
                    // returned as it is.
                    if (res.ErrorCode == ErrorCode.AuthError && attempt == 1)
                    {
                        token = await GetTokenAsync(false);
                        if (token.IsNull())
                            return new DeliveryResponse { ErrorCode = ErrorCode.Error };
                        continue;
                    }

                    return res;
                }

                return new DeliveryResponse { ErrorCode = ErrorCode.Error };
            }

            /// <summary>
            /// Окончательный расчет программы лояльности для заказа.
            /// В случае ошибки сервер вернет данные об ошибке.
            /// При успешном выполнении сервер вернет ответ по расчету программы лояльности для заказа.
            /// </summary>
            /// <param name="orderRequest">Информация о заказе на входе.</param>
            /// <param name="isRecalculateWithDiscount">
            /// Если равно true, то программа выполняется с дополнительным расчетом скидки для заказа с учетом уже начисленных бонусов.
            /// Если false, то программа выполняется обычным порядком без расчета скидок.
            /// </param>
            /// <returns></returns>
            public static async Task<CheckinResultResponse> CalculateCheckinResultAsync(OrderRequest orderRequest, bool isRecalculateWithDiscount, CancellationToken timeoutOuter)
            {
                // Both a missing token and, further down, a server Error come back as null, so
                // callers cannot tell these cases apart from a transport failure.
                var token = await GetTokenAsync(true);
                if (token.IsNull())
                {
                    return null;
                }

                // The flag is sent as a bare query key. With true the URL ends
                // "?login=a&isRecalculateWithDiscount"; with false it ends "?login=a&". Either way
                // it is part of the signed URL.
                string url = string.Format("{0}/api/{1}/bonus/calculateCheckinResult?login={2}&{3}", BaseUrl, "1", AppConfig.Login, isRecalculateWithDiscount ? nameof(isRecalculateWithDiscount) : string.Empty);
                // The caller's orderRequest is stamped in place, so its UtStamp changes as a side
                // effect of this call and again before any retry.
                orderRequest.UtStamp = UtilShared.GetUnixTimeStamp();
                var str = orderRequest.Serialized();
                string headers = string.Format("{0}\n{1}\n{2}", HttpMethod.Post, url.Replace("http://", String.Empty).Replace("https://", String.Empty), "2");
                var httpContent = new StringContent(str, System.Text.Encoding.UTF8, "application/json");
                string sign = UtilShared.SignRequest(headers, str);
                
                CheckinResultEncryptResponse res = null;
                using (HttpClientCustom httpClient = new HttpClientCustom(AppSettings.Delivery.RequestTimeout))
                {
                    // No Idempotence-Key header is sent by this method.
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    httpClient.DefaultRequestHeaders.Add("SignatureVersion", "2");
                    httpClient.DefaultRequestHeaders.Add("Signature", sign);
                    // This source's token is given to neither PostAsync nor ReadAsStringAsync. Its
                    // IsCancellationRequested only shows whether RequestTimeout has elapsed by the
                    // time the catch runs. The request itself can be cancelled only through
                    // timeoutOuter.
                    CancellationTokenSource timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout);
                    try
                    {
                        // Comparing with default picks the overload without a token when the
                        // caller passed none.
                        var httpResponse = timeoutOuter == default ? await httpClient.PostAsync(url, httpContent) : await httpClient.PostAsync(url, httpContent, timeoutOuter);
                        res = CheckinResultEncryptResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
                    }
                    catch 
                    {
                        // If the local period has elapsed or the caller's token is cancelled, the
                        // call ends with null. Any other failure falls through to the retry.
                        if (!timeout.IsCancellationRequested && !timeoutOuter.IsCancellationRequested)
                        {
                            res = null;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    finally
                    {
                        timeout?.Dispose();
                    }

                    // Error gives null, and Success decrypts Data into the result. AuthError,
                    // other codes and a null res lead to the retry.
                    if (res?.ErrorCode == ErrorCode.Error)
                    {
                        return null;
                    }
                    if (res?.ErrorCode == ErrorCode.Success)
                    {
                        var data = res.Data?.Decrypt();
                        return CheckinResultResponse.Create(data);
                    }

                    // Only an AuthError triggers a new token; otherwise the first token is sent
                    // again.
                    if (res?.ErrorCode == ErrorCode.AuthError)
                    {
                        if ((token = await GetTokenAsync(false)).IsNull())
                        {
                            return null;
                        }
                    }
                    // The timestamp is refreshed, so the body is reserialized, signed again and
                    // wrapped in new content.
                    orderRequest.UtStamp = UtilShared.GetUnixTimeStamp();
                    str = orderRequest.Serialized();
                    sign = UtilShared.SignRequest(headers, str);
                    httpContent = new StringContent(str, System.Text.Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    // The old signature is removed first, so the header holds a single value for
                    // the new body.
                    httpClient.DefaultRequestHeaders.Remove("Signature");
                    httpClient.DefaultRequestHeaders.Add("Signature", sign);

                    // The previous source was disposed in the first finally, so the retry's
                    // elapsed check needs a new one.
                    timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout);
                    try
                    {
                        var httpResponse = timeoutOuter == default ? await httpClient.PostAsync(url, httpContent) : await httpClient.PostAsync(url, httpContent, timeoutOuter);
                        res = CheckinResultEncryptResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
                    }
                    catch (Exception ex)
                    {
                        // && binds tighter than ||. The error is logged when neither timeout
                        // condition holds, or always when full logging is on.
                        if (!timeout.IsCancellationRequested && !timeoutOuter.IsCancellationRequested || AppConfig.External.LoggingFullEnable)
                        {
                            SendError("Ошибка при расчете программы лояльности для заказа", String.Format("{0}.{1}.CalculateCheckinResult", ClassName, SubClassName), url, string.Format("ex: {0}", ex.Message));
                        }
                        return null;
                    }
                    finally
                    {
                        timeout?.Dispose();
                    }
                    // Only Success produces a value after the retry. Error, AuthError or a null
                    // res all reach the final null.
                    if (res?.ErrorCode == ErrorCode.Success)
                    {
                        var data = res.Data?.Decrypt();
                        return CheckinResultResponse.Create(data);
                    }
                }
                return null;
            }

            /// <summary>
            /// Информирование сервера о логине (чек-ин) клиента в системе MobiPay (Бонусы).
            /// В случае ошибки сервер вернет данные об ошибке.
            /// При успешном выполнении сервер вернет код бара и код стола, также уникальный номер заказа сгенерированный на сервере.
            /// В ответе могут возвращаться NULL значения.
            /// Заметка: В случае если авторизация в системе MobiPay произошла по QR-коду и клиент имеет на устройстве версию приложения с поддержкой авторизации в системе по QR-коду, то ShortCode передавать не нужно.
            /// </summary>
            /// <param name="phone">Телефон.</param>
            /// <param name="shortCode">Короткий код заказа, полученный клиентом при ручном вводе его адреса в мобильном приложении и сформированный при создании заказа в системе MobiPay (Бонусы).</param>
            /// <returns></returns>
            public static async Task<CheckinOrderResponse> CheckinOrder(string phone, string shortCode)
            {
                // A missing token ends the call with null before the request is built.
                var token = await GetTokenAsync(true);
                if (token.IsNull())
                {
                    return null;
                }

                string url = string.Format("{0}/api/{1}/bonus/checkinOrder?login={2}", BaseUrl, "1", AppConfig.Login);
                // The signed body carries the phone, the short code and the timestamp.
                var post = new CheckinOrderRequest { Phone = phone, ShortCode = shortCode, UtStamp = UtilShared.GetUnixTimeStamp() };

                var str = post.Serialized();
                string headers = string.Format("{0}\n{1}\n{2}", HttpMethod.Post, url.Replace("http://", String.Empty).Replace("https://", String.Empty), "2");
                var httpContent = new StringContent(str, System.Text.Encoding.UTF8, "application/json");
                string sign = UtilShared.SignRequest(headers, str);

                // The response type is parsed straight from the content; this method has no
                // decryption step.
                CheckinOrderResponse res = null;
                using (HttpClientCustom httpClient = new HttpClientCustom(AppSettings.Delivery.RequestTimeout))
                {
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    httpClient.DefaultRequestHeaders.Add("SignatureVersion", "2");
                    httpClient.DefaultRequestHeaders.Add("Signature", sign);
                    // The token of this source is not passed to the request. It only answers, in
                    // the catch, whether RequestTimeout has elapsed.
                    CancellationTokenSource timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout);
                    HttpResponseMessage httpResponse;
                    try
                    {
                        // No cancellation token is given to this call or to the body read.
                        httpResponse = await httpClient.PostAsync(url, httpContent);
                        res = CheckinOrderResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
                    }
                    catch
                    {
                        // If the timeout period has elapsed, the call ends with null; any other
                        // failure falls through to the retry.
                        if (!timeout.IsCancellationRequested)
                        {
                            res = null;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    finally
                    {
                        timeout?.Dispose();
                    }

                    // Error gives null, while Success returns the parsed response itself. Other
                    // outcomes lead to the retry.
                    if (res?.ErrorCode == ErrorCode.Error)
                    {
                        return null;
                    }
                    if (res?.ErrorCode == ErrorCode.Success)
                    {
                        return res;
                    }

                    // Only an AuthError triggers a new token; otherwise the first token is reused.
                    if (res?.ErrorCode == ErrorCode.AuthError)
                    {
                        if ((token = await GetTokenAsync(false)).IsNull())
                        {
                            return null;
                        }
                    }
                    // The new timestamp changes the body, so it is reserialized and signed again
                    // before resending.
                    post.UtStamp = UtilShared.GetUnixTimeStamp();
                    str = post.Serialized();
                    sign = UtilShared.SignRequest(headers, str);
                    httpContent = new StringContent(str, System.Text.Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    // The signature is replaced rather than appended, so exactly one Signature
                    // value is sent.
                    httpClient.DefaultRequestHeaders.Remove("Signature");
                    httpClient.DefaultRequestHeaders.Add("Signature", sign);

                    timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout);
                    try
                    {
                        httpResponse = await httpClient.PostAsync(url, httpContent);
                        res = CheckinOrderResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
                    }
                    catch (Exception ex)
                    {
                        // A timeout is logged only under LoggingFullEnable; other failures are
                        // always logged. Every exception here returns null.
                        if (!timeout.IsCancellationRequested || AppConfig.External.LoggingFullEnable)
                        {
                            SendError("Ошибка при чек-ин'е в заказ", String.Format("{0}.{1}.CheckinOrder", ClassName, SubClassName), url, string.Format("ex: {0}", ex.Message));
                        }
                        return null;
                    }
                    finally
                    {
                        timeout?.Dispose();
                    }
                    // After the retry, only Success returns the response; everything else gives
                    // null.
                    if (res?.ErrorCode == ErrorCode.Success)
                    {
                        return res;
                    }
                }
                return null;
            }

            /// <summary>
            /// Получение информации о списке транзакций для гостей организации за период.
            /// В случае ошибки сервер вернет данные об ошибке.
            /// При успешном выполнении сервер вернет список транзакций.
            /// </summary>
            /// <param name="customerId">Идентификатор гостя (бонусный счет). Если значение параметра не равно Guid.Empty, то учитывается также параметр Phone.</param>
            /// <param name="phone">Телефон. Если равно NullOrWhiteSpace, то параметр не учитывается.</param>
            /// <param name="dateFrom">Дата начала периода для получения информации о списке транзакций в часовом поясе ДЦ организации.</param>
            /// <param name="dateTo">Дата окончания периода для получения информации о списке транзакций в часовом поясе ДЦ организации.</param>
            /// <returns></returns>
            public static async Task<List<BonusTransaction>> GetBonusTransactionListAsync(Guid customerId, string phone, DateTime dateFrom, DateTime dateTo)
            {
                // A missing token ends the call with null.
                var token = await GetTokenAsync(true);
                if (token.IsNull())
                {
                    return null;
                }
                // All filters go into the query string. The Guid uses its default hyphenated form,
                // the phone is inserted as given, and both dates use yyyy-MM-dd, so any time of
                // day is dropped and only whole days reach the server.
                string url = string.Format("{0}/api/{1}/bonus/getBonusTransaction?login={2}&customerId={3}&phone={4}&dateFrom={5:yyyy-MM-dd}&dateTo={6:yyyy-MM-dd}", BaseUrl, "1", AppConfig.Login, customerId.ToString(), phone, dateFrom, dateTo);
                // This is a GET, so the canonical string uses the GET method and there is no body.
                string headers = string.Format("{0}\n{1}\n{2}", HttpMethod.Get, url.Replace("http://", String.Empty).Replace("https://", String.Empty), "2");
                // The body-less overload signs only the canonical string. With no timestamp
                // involved, the signature depends only on the URL and stays valid for the retry.
                string sign = UtilShared.SignRequest(headers);

                GetBonusTransactionEncryptResponse res = null;
                using (HttpClientCustom httpClient = new HttpClientCustom(AppSettings.Delivery.RequestTimeout))
                {
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    httpClient.DefaultRequestHeaders.Add("SignatureVersion", "2");
                    httpClient.DefaultRequestHeaders.Add("Signature", sign);
                    // This token is not passed to GetAsync. Its source only reports whether
                    // RequestTimeout has elapsed by the time the catch runs.
                    CancellationTokenSource timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout);
                    HttpResponseMessage httpResponse;
                    try
                    {
                        httpResponse = await httpClient.GetAsync(url);
                        res = GetBonusTransactionEncryptResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
                    }
                    catch
                    {
                        if (!timeout.IsCancellationRequested)
                        {
                            res = null;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    finally
                    {
                        timeout?.Dispose();
                    }

                    // Error gives null. Success decrypts Data and returns its
                    // BonusTransactionList, which is null if the parsed response is null.
                    if (res?.ErrorCode == ErrorCode.Error)
                    {
                        return null;
                    }
                    if (res?.ErrorCode == ErrorCode.Success)
                    {
                        var data = res.Data?.Decrypt();
                        return GetBonusTransactionResponse.Create(data)?.BonusTransactionList;
                    }

                    // Only an AuthError triggers a new token; a null token ends the call with
                    // null.
                    if (res?.ErrorCode == ErrorCode.AuthError)
                    {
                        if ((token = await GetTokenAsync(false)).IsNull())
                        {
                            return null;
                        }
                    }
                    // Only Authorization is replaced before the retry. Signature and
                    // SignatureVersion from the first attempt are reused unchanged, which works
                    // because the URL is unchanged.
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    timeout = new CancellationTokenSource(AppSettings.Delivery.RequestTimeout);
                    try
                    {
                        httpResponse = await httpClient.GetAsync(url);
                        res = GetBonusTransactionEncryptResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
                    }
                    catch (Exception ex)
                    {
                        // A timeout is logged only under LoggingFullEnable. The error label here
                        // has no SubClassName, unlike the other methods.
                        if (!timeout.IsCancellationRequested || AppConfig.External.LoggingFullEnable)
                            SendError("Ошибка при получении отчета по транзакциям гостей организации за период", String.Format("{0}.GetBonusTransactionListAsync", ClassName), url, string.Format("ex: {0}", ex.Message));
                        return null;
                    }
                    finally
                    {
                        timeout?.Dispose();
                    }
                    // Same mapping as after the first attempt: Error gives null, Success gives the
                    // decrypted list, and anything else falls through to null.
                    if (res?.ErrorCode == ErrorCode.Error)
                    {
                        return null;
                    }
                    if (res?.ErrorCode == ErrorCode.Success)
                    {
                        var data = res.Data?.Decrypt();
                        return GetBonusTransactionResponse.Create(data)?.BonusTransactionList;
                    }
                }
                return null;
            }

            /// <summary>
            /// Запрос активации (входа) по телефону. Сервер отвечает, каким способом придёт код.
            /// </summary>
            public static Task<ActivationResponse> Activation(string phone, ActivationType type)
            {
                // Transport is handed to PostAsync with the route and a factory. The factory
                // passes its three arguments straight to ActivationResponse.Create and wraps the
                // result in a completed task, because the factory must return a Task.
                var post = new ActivationRequest { Phone = phone };
                // SetType must run before sending, so that Type holds the string converted from
                // the enum.
                post.SetType(type);
                return PostAsync("bonus/activation", post, (c, h, r) => Task.FromResult(ActivationResponse.Create(c, h, r)));
            }

            /// <summary>
            /// Проверка кода активации. При успехе токены гостя сохраняются.
            /// </summary>
            public static async Task<CheckCodeResponse> CheckCode(string phone, Guid? customerId, string code, ActivationType type, CancellationToken timeoutOuter = default)
            {
                // IsCall is true only for IncomingCall and OutgoingCall. The entered code is sent
                // in the Password field.
                var post = new CheckCodeRequest { Phone = phone, CustomerId = customerId, Password = code, IsCall = type is ActivationType.IncomingCall or ActivationType.OutgoingCall };
                post.SetType(type);
                // timeoutOuter is forwarded to the helper. A null result from the helper is
                // returned as null.
                var res = await PostAsync("bonus/checkCode", post, (c, h, r) => Task.FromResult(CheckCodeEncryptResponse.Create(c, h, r)), timeoutOuter);
                if (res == null)
                {
                    return null;
                }
                // When Data is present, it is decrypted into the full response. Otherwise the
                // error fields, including DisplayMessage and IsAbort, are copied so the caller
                // still sees the outcome.
                var response = res.Data.IsNotNull()
                    ? CheckCodeResponse.Create(res.Data.Decrypt())
                    : new CheckCodeResponse { ErrorCode = res.ErrorCode, ErrorMessage = res.ErrorMessage, DisplayMessage = res.DisplayMessage, IsAbort = res.IsAbort };
                // Tokens are cached only when all three hold: the check succeeded, it is not
                // waiting for a call, and it carries an access token. The lifetime passed along is
                // read from the access token by AccessTokenResponse.GetLife.
                if (response is { ErrorCode: ErrorCode.Success, IsWaitCall: false } && response.AccessToken.IsNotNull())
                {
                    AppSettings.Delivery.UpdateCashAccessToken(response.AccessToken, response.RefreshToken, AccessTokenResponse.GetLife(response.AccessToken));
                }
                return response;
            }

            /// <summary>
            /// Данные гостя. Ответ без данных (например, NotAuthorization) возвращается с кодом ошибки.
            /// </summary>
            public static async Task<GetCustomerResponse> GetCustomer(string phone, Guid? customerId, string cardNumber = null)
            {
                // cardNumber is optional and is sent as null when omitted, alongside the phone and
                // customer id.
                var res = await PostAsync("bonus/getCustomer", new GetCustomerRequest { Phone = phone, CustomerId = customerId, CardNumber = cardNumber }, (c, h, r) => Task.FromResult(GetCustomerEncryptResponse.Create(c, h, r)));
                if (res == null)
                {
                    return null;
                }
                // Without Data, only ErrorCode and ErrorMessage are copied; DisplayMessage is not
                // carried over here.
                return res.Data.IsNotNull() ? GetCustomerResponse.Create(res.Data.Decrypt()) : new GetCustomerResponse { ErrorCode = res.ErrorCode, ErrorMessage = res.ErrorMessage };
            }

            /// <summary>
            /// Выпуск карты гостя.
            /// </summary>
            public static async Task<AddCustomerCardNewResponse> AddCustomerCard(Guid customerId, string phone, Guid idempotenceKey)
            {
                // The caller's Guid is forwarded as the idempotence key string, so repeating the
                // call with the same Guid sends the same key.
                var res = await PostAsync("bonus/addCustomerCard", new AddCustomerCardRequest { CustomerId = customerId, Phone = phone }, (c, h, r) => Task.FromResult(AddCustomerCardNewEncryptResponse.Create(c, h, r)), idempotenceKey: idempotenceKey.ToString());
                if (res == null)
                {
                    return null;
                }
                // Without Data, only ErrorCode and ErrorMessage are copied into the result.
                return res.Data.IsNotNull() ? AddCustomerCardNewResponse.Create(res.Data.Decrypt()) : new AddCustomerCardNewResponse { ErrorCode = res.ErrorCode, ErrorMessage = res.ErrorMessage };
            }

            /// <summary>
            /// Стандартный ответ от сервера. Из него можно понять результат выполнения операции.
            /// </summary>
            public class Response
            {
                /// <summary>
                /// Код ошибки.
                /// </summary>
                [JsonProperty("errorCode", Required = Required.Always)]
                public ErrorCode ErrorCode { get; set; }

                /// <summary>
                /// Сообщение об ошибке.
                /// </summary>
                [JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                /// <summary>
                /// Конвертирование строки в ответ.
                /// </summary>
                /// <param name="content"></param>
                /// <returns></returns>
                public static Response Create(string content)
                {
                    // Content that fails IsNull returns null without parsing. Because ErrorCode is
                    // marked Required.Always, Json.NET throws a JsonSerializationException for
                    // JSON without errorCode instead of defaulting it.
                    if (content.IsNull())
                    {
                        return null;
                    }
                    return JsonConvert.DeserializeObject<Response>(content);
                }
            }

            /// <summary>
            /// Для хранения запроса и идентификатора физического лица.
            /// </summary>
            public partial class ActivationRequest : Request
            {
                /// <summary>
                /// Телефон.
                /// </summary>
                [JsonProperty("phone")]
                public string Phone { get; set; }

                /// <summary>
                /// Дополнительный параметр, который в зависимости от сущности может указывать на тип аккаунта бонусной системы. Получается с помощью функции GetType(ActivationType).
                /// </summary>
                [JsonProperty("type")]
                public string Type { get; set; }

                /// <summary>
                /// Получить тип аккаунта бонусной системы из входного параметра.
                /// </summary>
                /// <param name="type"></param>
                public void SetType(ActivationType type)
                {
                    // This call is the GetType overload that takes an ActivationType, not
                    // object.GetType(). Its string result fills the type field sent in the body.
                    Type = GetType(type);
                }
            }
        }
    }
}
