/*
 * Models the JSON requests and responses of a remote API. Each response type has a static Create
 * or CreateAsync factory that turns a raw body into an object. Every factory follows the same
 * path: reject null inputs, deserialize with Json.NET, and, when errorCode is Success, verify the
 * Signature response header with UtilShared.CheckSignature over the request headers and the body.
 * Any failure along that path gives null. The three async factories then fall back to a private
 * data field, unpacked through UtilShared.ExtractJsonFromZipBase64Async, when the inline list or
 * object is absent. The request classes only declare the JSON key names; several responses inherit
 * the order fields of GetOrderStateResponse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    public static partial class ApiDeliveryWorker
    {
        public partial class GetOrganizationInfoResponse
        {
            /// <summary>
            /// Returns null when an input is missing, the body does not parse, or a success body
            /// fails its signature. Otherwise it returns the parsed object, with OrganizationInfo
            /// filled from Data when the body carried only that form.
            /// </summary>
            public static async Task<GetOrganizationInfoResponse?> CreateAsync(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                // All three inputs are required because the signature step reads a response header
                // and checks it against the request headers and the body.
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    // A body that is the JSON literal null deserializes to null here. The
                    // dereference on the next line then throws into the outer catch, so the caller
                    // still gets null.
                    GetOrganizationInfoResponse? response = JsonConvert.DeserializeObject<GetOrganizationInfoResponse>(content);

                    // Only a Success response is signature-checked; any other errorCode returns as
                    // parsed. HttpHeaders.GetValues throws when the Signature header is absent, so
                    // a success body without it lands in the outer catch and yields null.
                    if (response!.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        // The check gets the content string exactly as passed in, not a
                        // re-serialized copy of the parsed object.
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    // Separate try: the signature has already passed at this point, so a bad Data
                    // payload is reported on the response instead of discarding it.
                    try
                    {
                        // Data is consulted only when organizationInfo was not sent inline; a body
                        // carrying both keeps the inline one.
                        if (response!.OrganizationInfo == null && response.Data.IsNotNull())
                        {
                            string json = await UtilShared.ExtractJsonFromZipBase64Async(response.Data);
                            // When the unpacked text fails IsNotNull, OrganizationInfo stays null
                            // while ErrorCode stays Success.
                            if (json.IsNotNull())
                            {
                                response.OrganizationInfo = json.DeserializeJson<OrganizationInfo>();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Overwrites a Success code, so the caller sees a failed result with the
                        // exception text even though the signature was valid.
                        response.ErrorCode = ErrorCode.Error;
                        response.ErrorMessage = ex.Message;
                    }

                    return response;
                }
                catch
                {
                    // Catches everything, so a missing header, a bad signature path and a
                    // malformed body all look the same to the caller: null.
                    return null;
                }
            }
        }
        /// <summary>
        /// Stop list with its revision. The list arrives either inline under stopList or in the
        /// data field, which CreateAsync unpacks.
        /// </summary>
        public class GetStopListResponse
        {
            /// <summary>
            /// Required.Always makes Json.NET throw when errorCode is missing or null, and the
            /// factory turns that into null. The private setters are still filled because
            /// JsonProperty marks these properties.
            /// </summary>
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; private set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; private set; }
            [JsonProperty("revision")]
            public int Revision { get; private set; }
            [JsonProperty("stopList")]
            public List<StopListItem>? StopList { get; private set; }

            /// <summary>
            /// Private, yet Json.NET fills it because JsonProperty includes non-public members.
            /// Only CreateAsync reads it, as the source of the list.
            /// </summary>
            [JsonProperty("data")]
            private string Data { get; set; }

            /// <summary>
            /// Async only because of the data fallback; the null and signature rules match the
            /// other factories.
            /// </summary>
            public static async Task<GetStopListResponse?> CreateAsync(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    GetStopListResponse? response = JsonConvert.DeserializeObject<GetStopListResponse>(content);

                    if (response!.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    try
                    {
                        // Unlike the organization factory, an empty inline list also triggers the
                        // fallback. For example, stopList [] with data present is replaced by the
                        // unpacked list.
                        if (response!.StopList == null || response.StopList.Count == 0)
                        {
                            if (response.Data.IsNotNull())
                            {
                                string json = await UtilShared.ExtractJsonFromZipBase64Async(response.Data);
                                if (json.IsNotNull())
                                {
                                    response.StopList = json.DeserializeJson<List<StopListItem>>();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        response.ErrorCode = ErrorCode.Error;
                        response.ErrorMessage = ex.Message;
                    }

                    return response;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same shape and factory flow as GetStopListResponse: a missing or empty paymentTypeList
        /// is replaced from data.
        /// </summary>
        public class GetPaymentTypeListResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; private set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; private set; }
            [JsonProperty("revision")]
            public int Revision { get; private set; }
            [JsonProperty("paymentTypeList")]
            public List<PaymentType>? PaymentTypeList { get; private set; }

            [JsonProperty("data")]
            private string Data { get; set; }

            public static async Task<GetPaymentTypeListResponse?> CreateAsync(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    GetPaymentTypeListResponse? response = JsonConvert.DeserializeObject<GetPaymentTypeListResponse>(content);

                    if (response!.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    try
                    {
                        if (response!.PaymentTypeList == null || response.PaymentTypeList.Count == 0)
                        {
                            if (response.Data.IsNotNull())
                            {
                                string json = await UtilShared.ExtractJsonFromZipBase64Async(response.Data);
                                if (json.IsNotNull())
                                {
                                    response.PaymentTypeList = json.DeserializeJson<List<PaymentType>>();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        response.ErrorCode = ErrorCode.Error;
                        response.ErrorMessage = ex.Message;
                    }

                    return response;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Has no data fallback, so its factory is synchronous. Its setters are public, unlike
        /// those of the stop and payment list responses.
        /// </summary>
        public class GetWorkBreakListResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; set; }
            [JsonProperty("revision")]
            public int Revision { get; set; }
            [JsonProperty("workBreakList")]
            public List<WorkBreak>? WorkBreakList { get; set; }

            /// <summary>
            /// Kept as text and parsed again on every read of ServerTime.
            /// </summary>
            [JsonProperty("serverTime")]
            private string ServerTimeStr { get; set; }
            public DateTime ServerTime
            {
                get
                {
                    try
                    {
                        // Needs a four-digit year, two-digit month, day, 24-hour hour, minute and
                        // second, joined by '-', one space and ':'. A missing seconds part, a 'T'
                        // separator or a null string throws, and the catch returns
                        // DateTime.MinValue. A parsed value has DateTimeKind.Unspecified; no time
                        // zone is applied.
                        return DateTime.ParseExact(ServerTimeStr, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        return DateTime.MinValue;
                    }
                }
            }

            /// <summary>
            /// The null-forgiving operator does not guard anything: a JSON null body throws at the
            /// ErrorCode read and returns null through the catch.
            /// </summary>
            public static GetWorkBreakListResponse? Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    GetWorkBreakListResponse response = JsonConvert.DeserializeObject<GetWorkBreakListResponse>(content)!;

                    if (response.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    return response;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Mirrors GetWorkBreakListResponse, including the serverTime parse that falls back to
        /// DateTime.MinValue.
        /// </summary>
        public class GetDeliveryIntervalListListResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; set; }
            [JsonProperty("revision")]
            public int Revision { get; set; }
            [JsonProperty("deliveryIntervalList")]
            public List<DeliveryInterval>? DeliveryIntervalList { get; set; }

            [JsonProperty("serverTime")]
            private string ServerTimeStr { get; set; }
            public DateTime ServerTime
            {
                get
                {
                    try
                    {
                        return DateTime.ParseExact(ServerTimeStr, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        return DateTime.MinValue;
                    }
                }
            }

            public static GetDeliveryIntervalListListResponse? Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    GetDeliveryIntervalListListResponse response = JsonConvert.DeserializeObject<GetDeliveryIntervalListListResponse>(content)!;

                    if (response.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    return response;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Adds displayMessage beside errorMessage and a list of allowed terminals; same signed,
        /// synchronous factory flow.
        /// </summary>
        public class CheckAddressResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; set; }
            [JsonProperty("displayMessage")]
            public string? DisplayMessage { get; set; }
            [JsonProperty("allowedItems")]
            public List<AllowedItem>? AllowedItems { get; set; }

            public static CheckAddressResponse? Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    CheckAddressResponse response = JsonConvert.DeserializeObject<CheckAddressResponse>(content)!;

                    if (response.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    return response;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// A terminalId that is not a valid Guid string makes Json.NET throw for the whole body, so
        /// CheckAddressResponse.Create returns null.
        /// </summary>
        public class AllowedItem
        {
            [JsonProperty("terminalId")]
            public Guid TerminalId { get; set; }
        }
        /// <summary>
        /// Inherits state, status and orderInfo, so one body carries both the creation outcome and
        /// the order's current state.
        /// </summary>
        public class CreateOrderResponse : GetOrderStateResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; set; }
            [JsonProperty("displayMessage")]
            public string? DisplayMessage { get; set; }
            [JsonProperty("ownerMessage")]
            public string? OwnerMessage { get; set; }
            [JsonProperty("orderIsChanged")]
            public bool OrderIsChanged { get; set; }
            [JsonProperty("onlinePayIsVoid")]
            public bool OnlinePayIsVoid { get; set; }
            /// <summary>
            /// Has no JsonProperty attribute, so Json.NET matches it by its own name. The init
            /// accessor allows it to be set only during construction or deserialization.
            /// </summary>
            public ConfigType? Config { get; init; }

            /// <summary>
            /// No data fallback: the inherited order fields come only from the inline state, status
            /// and orderInfo keys.
            /// </summary>
            public static CreateOrderResponse? Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    CreateOrderResponse response = JsonConvert.DeserializeObject<CreateOrderResponse>(content)!;

                    if (response.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    return response;
                }
                catch
                {
                    return null;
                }
            }
        }
        public class CheckCreateOrderResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; set; }
            [JsonProperty("checkResult")]
            public CheckCreateOrderResult? CheckResult { get; set; }

            public static CheckCreateOrderResponse? Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    CheckCreateOrderResponse response = JsonConvert.DeserializeObject<CheckCreateOrderResponse>(content)!;

                    if (response.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    return response;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Plain holder that pairs a bonus check-in result with an order check result. It has no
        /// factory and no JSON attributes, and both parts are set through init.
        /// </summary>
        public class CheckinAndCheckCreateOrderResult
        {
            public Bonus.CheckinResultResponse? CheckinResult { get; init; }
            public CheckCreateOrderResult? CheckCreateOrderResult { get; init; }
        }
        public class CreateOrder2Response : GetOrderStateResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; set; }
            [JsonProperty("displayMessage")]
            public string? DisplayMessage { get; set; }
            public ConfigType? Config { get; set; }

            /// <summary>
            /// Takes only the body: no signature is checked. Any parse failure, including a missing
            /// errorCode, returns null.
            /// </summary>
            public static CreateOrder2Response? Create(string content)
            {
                try
                {
                    return content.IsNull() ? null : JsonConvert.DeserializeObject<CreateOrder2Response>(content);
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Base of the order responses and the item type of GetOrderListResponse.OrderList.
        /// </summary>
        public class GetOrderStateResponse
        {
            [JsonProperty("state")]
            private string StatePrivate { get; set; }
            /// <summary>
            /// Computed on every read by passing the raw state text to GetState.
            /// </summary>
            public State State => GetState(StatePrivate);
            [JsonProperty("status")]
            public string Status { get; set; }
            [JsonProperty("orderInfo")]
            public OrderInfo? OrderInfo { get; set; }
        }
        public class GetOrderInfoResponse : GetOrderStateResponse
        {
            /// <summary>
            /// With no parameterless constructor, Json.NET calls this one and fills config from the
            /// JSON property of that name, matched case-insensitively. A body without that property
            /// gives a null Config.
            /// </summary>
            public GetOrderInfoResponse(ConfigType config)
            {
                Config = config;
            }

            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; set; }
            [JsonProperty("displayMessage")]
            public string? DisplayMessage { get; set; }
            /// <summary>
            /// Read from the utstamp key as a double, so a fractional part is kept.
            /// </summary>
            [JsonProperty("utstamp")]
            public double Tstamp { get; set; }
            /// <summary>
            /// Get-only, so only the constructor sets it, during deserialization.
            /// </summary>
            public ConfigType Config { get; }

            public static GetOrderInfoResponse? Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    GetOrderInfoResponse response = JsonConvert.DeserializeObject<GetOrderInfoResponse>(content)!;

                    if (response.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    return response;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Three integer settings that order responses may carry; a key missing from the body
        /// leaves its value 0.
        /// </summary>
        public class ConfigType
        {
            [JsonProperty("timeoutOrderCreateFlow")]
            public int TimeoutOrderCreateFlow { get; set; }
            [JsonProperty("timeoutRequest")]
            public int TimeoutRequest { get; set; }
            [JsonProperty("delayGetOrderInfo")]
            public int DelayGetOrderInfo { get; set; }
        }
        public class GetOrderListResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; set; }
            /// <summary>
            /// Items are the base type, so each keeps only state, status and orderInfo. Json.NET's
            /// default settings ignore any other keys in an item.
            /// </summary>
            [JsonProperty("orderList")]
            public List<GetOrderStateResponse>? OrderList { get; set; }

            public static GetOrderListResponse? Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    GetOrderListResponse response = JsonConvert.DeserializeObject<GetOrderListResponse>(content)!;

                    if (response.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    return response;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Review questions under reviewQuestionList; same signed, synchronous factory flow as the
        /// other list responses.
        /// </summary>
        public class GetReviewListResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; set; }
            [JsonProperty("reviewQuestionList")]
            public List<ReviewQuestionItem>? ReviewQuestionList { get; set; }

            public static GetReviewListResponse? Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    GetReviewListResponse response = JsonConvert.DeserializeObject<GetReviewListResponse>(content)!;

                    if (response.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    return response;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Result of an address lookup for a location. A non-success response returns its Address
        /// as parsed, without a signature check.
        /// </summary>
        public class GetAddressByLocationResponse
        {
            [JsonProperty("errorCode", Required = Required.Always)]
            public ErrorCode ErrorCode { get; set; }
            [JsonProperty("errorMessage")]
            public string? ErrorMessage { get; set; }
            [JsonProperty("displayMessage")]
            public string? DisplayMessage { get; set; }
            [JsonProperty("address")]
            public Address? Address { get; set; }

            public static GetAddressByLocationResponse? Create(string content, string requestHeaders, HttpResponseHeaders headers)
            {
                if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                {
                    return null;
                }

                try
                {
                    GetAddressByLocationResponse response = JsonConvert.DeserializeObject<GetAddressByLocationResponse>(content)!;

                    if (response.ErrorCode == ErrorCode.Success)
                    {
                        //Проверим подпись
                        string? signature = headers.GetValues("Signature").FirstOrDefault();
                        if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                        {
                            return null;
                        }
                    }

                    return response;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Request bodies only declare key names; Json.NET writes them under these keys. Doubles
        /// are written with invariant formatting, so the decimal separator is always '.' whatever
        /// the device culture.
        /// </summary>
        public class GetAddressByLocationRequest : Request
        {
            [JsonProperty("longitude")]
            public double Longitude { get; set; }
            [JsonProperty("latitude")]
            public double Latitude { get; set; }
        }
        /// <summary>
        /// date goes out as the caller's string; nothing here formats or checks it. terminalId is
        /// written in Json.NET's default hyphenated Guid form.
        /// </summary>
        public class BookTableRequest : Request
        {
            [JsonProperty("phone")]
            public string? Phone { get; set; }
            [JsonProperty("name")]
            public string? Name { get; set; }
            [JsonProperty("terminalId")]
            public Guid TerminalId { get; set; }
            [JsonProperty("date")]
            public string? Date { get; set; }
            [JsonProperty("person")]
            public int Person { get; set; }
            [JsonProperty("table")]
            public string? Table { get; set; }
            [JsonProperty("comment")]
            public string? Comment { get; set; }
        }
        /// <summary>
        /// rate is not range-checked here, and image64List strings are sent exactly as given.
        /// </summary>
        public class SendReviewRequest : Request
        {
            [JsonProperty("phone")]
            public string? Phone { get; set; }
            [JsonProperty("name")]
            public string? Name { get; set; }
            [JsonProperty("rate")]
            public int Rate { get; set; }
            [JsonProperty("text")]
            public string? Text { get; set; }
            [JsonProperty("image64List")]
            public List<string>? Image64List { get; set; }
        }
        /// <summary>
        /// Both token fields are always written. Under Json.NET's default null handling, an unset
        /// one is sent as an explicit null.
        /// </summary>
        public class UpdatePushTokenRequest : Request
        {
            [JsonProperty("phone")]
            public string? Phone { get; set; }
            [JsonProperty("addToken")]
            public string? AddToken { get; set; }
            [JsonProperty("removeToken")]
            public string? RemoveToken { get; set; }
        }
        public static partial class Bonus
        {
            /// <summary>
            /// nameof yields the class name as text, so renaming the class keeps this constant in
            /// step.
            /// </summary>
            private const string SubClassName = nameof(Bonus);
        }
    }
}
