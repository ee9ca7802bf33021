/*
 * Defines the JSON request and response shapes for the bonus part of the delivery API, bound to
 * wire names through Newtonsoft.Json JsonProperty attributes. Request classes derive from Request
 * and are plain property bags, with small helpers that turn an ActivationType or a DateTime into
 * the exact string sent. Most response types offer a static Create factory that turns a raw body
 * into an object and returns null on blank input or on a caught failure. ActivationResponse and
 * the Encrypt variants also take the request header string and the HTTP response headers, and for
 * a zero error code they reject the body unless UtilShared.CheckSignature accepts the Signature
 * header. BonusInformationResponse and CalculateLoyaltyDiscountResponse parse without a catch, so
 * their parse errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    public static partial class ApiDeliveryWorker
    {
        public static partial class Bonus
        {
            public partial class ActivationRequest : Request
            {
                /// <summary>
                /// Turns an ActivationType into the lowercase string sent as the type field; any
                /// value without its own arm, Dynamic included, becomes "dynamic".
                /// CheckCodeRequest.SetType calls this too, so both requests send the same spelling
                /// for the same enum value.
                /// </summary>
                public static string GetType(ApiDeliveryWorker.Bonus.ActivationType type)
                {
                    return type switch
                    {
                        ApiDeliveryWorker.Bonus.ActivationType.Sms => "sms",
                        ApiDeliveryWorker.Bonus.ActivationType.IncomingCall => "incomingcall",
                        ApiDeliveryWorker.Bonus.ActivationType.OutgoingCall => "outgoingcall",
                        ApiDeliveryWorker.Bonus.ActivationType.Push => "push",
                        ApiDeliveryWorker.Bonus.ActivationType.Telegram => "telegram",
                        ApiDeliveryWorker.Bonus.ActivationType.HaveCode => "havecode",
                        _ => "dynamic"
                    };
                }
            }

            /// <summary>
            /// Reply to an activation request: error details, the activation type chosen by the
            /// server, an optional phone and token, and a flow timeout. Build it through Create
            /// rather than a bare deserialize so a successful reply gets its signature checked.
            /// </summary>
            public class ActivationResponse
            {
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("displayMessage")]
                public string DisplayMessage { get; set; }

                /// <summary>
                /// Raw type string exactly as received; the typed Type property below parses it
                /// again on every read.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("type")]
                public string TypeStr { get; set; }

                public ApiDeliveryWorker.Bonus.ActivationType Type
                {
                    get
                    {
                        // ToLower makes the match case-insensitive, and a null TypeStr falls to
                        // the default arm. There is no "havecode" arm here, so "HaveCode" reads
                        // back as Dynamic, like any unknown string, while "SMS" reads back as Sms.
                        return (TypeStr?.ToLower()) switch
                        {
                            "push" => ApiDeliveryWorker.Bonus.ActivationType.Push,
                            "incomingcall" => ApiDeliveryWorker.Bonus.ActivationType.IncomingCall,
                            "sms" => ApiDeliveryWorker.Bonus.ActivationType.Sms,
                            "outgoingcall" => ApiDeliveryWorker.Bonus.ActivationType.OutgoingCall,
                            "telegram" => ApiDeliveryWorker.Bonus.ActivationType.Telegram,
                            _ => ApiDeliveryWorker.Bonus.ActivationType.Dynamic
                        };
                    }
                }

                [Newtonsoft.Json.JsonProperty("phoneWaitCall")]
                public string? PhoneWaitCall { get; set; }

                [Newtonsoft.Json.JsonProperty("token")]
                public string? AccessToken { get; set; }

                /// <summary>
                /// A plain int, so a reply without timeoutFlow leaves it at 0.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("timeoutFlow")]
                public int TimeoutFlowSec { get; set; }

                /// <summary>
                /// Gives null when the body, the request header string or the response headers are
                /// missing, so a caller only learns that no usable reply exists, not which check
                /// failed.
                /// </summary>
                public static ApiDeliveryWorker.Bonus.ActivationResponse? Create(string? content, string? requestHeaders, System.Net.Http.Headers.HttpResponseHeaders? headers)
                {
                    if (content.IsNull() || requestHeaders.IsNull() || headers is null)
                        return null;

                    // The catch turns every exception in this block into null: malformed JSON, a
                    // missing or null errorCode (Required.Always makes Newtonsoft throw), a body
                    // of JSON null (data is then null and reading ErrorCode throws), and an absent
                    // Signature header, because HttpHeaders.GetValues throws when the header is
                    // not present.
                    try
                    {
                        ApiDeliveryWorker.Bonus.ActivationResponse? data = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDeliveryWorker.Bonus.ActivationResponse>(content!);
                        // Only a zero error code is verified; a reply with a nonzero code is
                        // returned as parsed, with no signature check.
                        if (data.ErrorCode == 0)
                        {
                            // If the Signature header repeats, only its first value is used.
                            string? signatureHeader = headers?.GetValues("Signature")?.FirstOrDefault();
                            // CheckSignature gets the request header string, the raw body exactly
                            // as received rather than a re-serialized copy of data, and the
                            // signature value; a false result drops the whole reply.
                            if (UtilShared.CheckSignature(requestHeaders!, content!, signatureHeader) == false)
                                return null;
                        }
                        return data;
                    }
                    catch { return null; }
                }
            }

            /// <summary>
            /// Body of the code-check call; Phone, CustomerId and Password are all optional on this
            /// side, so nothing here forces any one of them to be set.
            /// </summary>
            public class CheckCodeRequest : Request
            {
                [Newtonsoft.Json.JsonProperty("phone")]
                public string? Phone { get; set; }

                [Newtonsoft.Json.JsonProperty("customerId")]
                public Guid? CustomerId { get; set; }

                [Newtonsoft.Json.JsonProperty("password")]
                public string? Password { get; set; }

                /// <summary>
                /// Fill this through SetType so the value matches ActivationRequest.GetType; a
                /// direct assignment skips that mapping.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("type")]
                public string? Type { get; set; }

                public void SetType(ApiDeliveryWorker.Bonus.ActivationType type)
                {
                    Type = ApiDeliveryWorker.Bonus.ActivationRequest.GetType(type);
                }

                [Newtonsoft.Json.JsonProperty("isCall")]
                public bool IsCall { get; set; }
            }

            /// <summary>
            /// Result of a code check: error details, tokens, and the IsWaitCall and IsAbort flags
            /// as the server sent them.
            /// </summary>
            public class CheckCodeResponse
            {
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("displayMessage")]
                public string DisplayMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("bonusSystem")]
                public string BonusSystem { get; set; }

                [Newtonsoft.Json.JsonProperty("isWaitCall")]
                public bool IsWaitCall { get; set; }

                [Newtonsoft.Json.JsonProperty("token")]
                public string? AccessToken { get; set; }

                [Newtonsoft.Json.JsonProperty("refreshToken")]
                public string? RefreshToken { get; set; }

                [Newtonsoft.Json.JsonProperty("isAbort")]
                public bool IsAbort { get; set; }

                /// <summary>
                /// Unlike the Encrypt variants there is no signature check: any body that parses is
                /// returned, and any parse failure, a missing errorCode included, gives null.
                /// </summary>
                public static ApiDeliveryWorker.Bonus.CheckCodeResponse? Create(string? content)
                {
                    if (content.IsNull())
                        return null;

                    try
                    {
                        ApiDeliveryWorker.Bonus.CheckCodeResponse? data = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDeliveryWorker.Bonus.CheckCodeResponse>(content!);
                        return data;
                    }
                    catch { return null; }
                }
            }

            /// <summary>
            /// Signed form of the code-check reply: the payload arrives as the opaque Data string,
            /// and Create verifies the Signature header for a zero error code just as
            /// ActivationResponse.Create does.
            /// </summary>
            public class CheckCodeEncryptResponse
            {
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("displayMessage")]
                public string DisplayMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("isAbort")]
                public bool IsAbort { get; set; }

                /// <summary>
                /// Kept as received; nothing in this class decodes it.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("data")]
                public string Data { get; set; }

                /// <summary>
                /// Same rules as ActivationResponse.Create: a missing argument, a parse error, an
                /// absent Signature header or a rejected signature each give null, while an error
                /// reply comes back unchecked.
                /// </summary>
                public static ApiDeliveryWorker.Bonus.CheckCodeEncryptResponse? Create(string? content, string? requestHeaders, System.Net.Http.Headers.HttpResponseHeaders? headers)
                {
                    if (content.IsNull() || requestHeaders.IsNull() || headers is null)
                        return null;

                    try
                    {
                        ApiDeliveryWorker.Bonus.CheckCodeEncryptResponse? data = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDeliveryWorker.Bonus.CheckCodeEncryptResponse>(content!);
                        if (data.ErrorCode == 0)
                        {
                            string? signatureHeader = headers?.GetValues("Signature")?.FirstOrDefault();
                            if (UtilShared.CheckSignature(requestHeaders!, content!, signatureHeader) == false)
                                return null;
                        }
                        return data;
                    }
                    catch { return null; }
                }
            }

            /// <summary>
            /// Lookup body that can carry a phone, a customer id and a card number together; Phone
            /// is the only one not marked nullable.
            /// </summary>
            public class GetCustomerRequest : Request
            {
                [Newtonsoft.Json.JsonProperty("phone")]
                public string Phone { get; set; }

                [Newtonsoft.Json.JsonProperty("customerId")]
                public Guid? CustomerId { get; set; }

                [Newtonsoft.Json.JsonProperty("cardNumber")]
                public string? CardNumber { get; set; }
            }

            /// <summary>
            /// Customer profile reply. Sex and Birthday are typed views over private raw members
            /// that Newtonsoft still fills because they carry JsonProperty.
            /// </summary>
            public class GetCustomerResponse
            {
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("id")]
                public Guid? Id { get; set; }

                [Newtonsoft.Json.JsonProperty("name")]
                public string Name { get; set; }

                [Newtonsoft.Json.JsonProperty("phone")]
                public string Phone { get; set; }

                [Newtonsoft.Json.JsonProperty("email")]
                public string? Email { get; set; }

                [Newtonsoft.Json.JsonProperty("isEmailConfirmed")]
                public bool IsEmailConfirmed { get; set; }

                /// <summary>
                /// Private, yet still bound: Newtonsoft reads non-public members marked with
                /// JsonProperty. A reply without "sex" leaves 0, which Sex maps to NotSpecified.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("sex")]
                int SexInt { get; set; }

                /// <summary>
                /// JsonIgnore keeps this computed view out of serialized output, so only the int
                /// goes over the wire.
                /// </summary>
                [Newtonsoft.Json.JsonIgnore]
                public Customer.SexType Sex
                {
                    get
                    {
                        // 1 gives Male and 2 gives Women; 0, 3 or any other number gives
                        // NotSpecified.
                        return this.SexInt switch
                        {
                            1 => Customer.SexType.Male,
                            2 => Customer.SexType.Women,
                            _ => Customer.SexType.NotSpecified
                        };
                    }
                }

                /// <summary>
                /// Typed view over BirthdayStr: reading parses and writing formats, so the stored
                /// form is always the string.
                /// </summary>
                [Newtonsoft.Json.JsonIgnore]
                public DateTime? Birthday
                {
                    get
                    {
                        // When IsNull reports the string as null, this returns null without trying
                        // to parse.
                        if (this.BirthdayStr.IsNull())
                            return null;

                        DateTime date = DateTime.MinValue;
                        // TryParse uses the current culture; an ISO string such as "1990-05-01"
                        // gives 1 May 1990, and text that does not parse gives null instead of
                        // throwing. The MinValue start value never escapes, since a failed parse
                        // returns null.
                        if (DateTime.TryParse(this.BirthdayStr, out date))
                            return date;

                        return null;
                    }
                    set
                    {
                        // Keeps only the date part: 1990-05-01 18:30 is stored as "1990-05-01" and
                        // reads back as midnight of that day. Assigning null clears the string.
                        this.BirthdayStr = value is null ? null : value.Value.ToString("yyyy-MM-dd");
                    }
                }

                [Newtonsoft.Json.JsonProperty("birthday")]
                string? BirthdayStr { get; set; }

                [Newtonsoft.Json.JsonProperty("card")]
                public GuestCardInfo? Card { get; set;}

                [Newtonsoft.Json.JsonProperty("balance")]
                public decimal Balance { get; set; }

                [Newtonsoft.Json.JsonProperty("bonusRankName")]
                public string? BonusRankName { get; set; }

                [Newtonsoft.Json.JsonProperty("bonusRankPercent")]
                public decimal BonusRankPercent { get; set; }

                [Newtonsoft.Json.JsonProperty("shouldReceivePromoActionsInfo")]
                public bool ShouldReceivePromoActionsInfo { get; set; }

                /// <summary>
                /// Balances per bonus program; each entry can carry its own breakdown by wallet,
                /// see WalletCodeInfo.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("walletBalanceList")]
                public List<ApiDeliveryWorker.Bonus.WalletCodeInfo>? WalletBalanceList { get; set; }

                [Newtonsoft.Json.JsonProperty("fcmTokenList")]
                public List<string>? FcmTokenList { get; set; }

                [Newtonsoft.Json.JsonProperty("referralCode")]
                public string? ReferralCode { get; set; }

                [Newtonsoft.Json.JsonProperty("referrerId")]
                public Guid? ReferrerId { get; set; }

                /// <summary>
                /// Parses with no signature check; blank input or any exception gives null.
                /// </summary>
                public static ApiDeliveryWorker.Bonus.GetCustomerResponse? Create(string? content)
                {
                    if (content.IsNull())
                        return null;

                    try
                    {
                        ApiDeliveryWorker.Bonus.GetCustomerResponse? data = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDeliveryWorker.Bonus.GetCustomerResponse>(content!);
                        return data;
                    }
                    catch { return null; }
                }
            }

            /// <summary>
            /// One bonus program balance: a Sum for the program and an optional WalletList broken
            /// down by wallet id. Nothing here ties Sum to the total of the wallet sums, and
            /// ProgramType stays a raw int with no mapping in this class.
            /// </summary>
            public class WalletCodeInfo
            {
                [Newtonsoft.Json.JsonProperty("programType")]
                public int ProgramType { get; set; }

                [Newtonsoft.Json.JsonProperty("code")]
                public string? Code { get; set; }

                [Newtonsoft.Json.JsonProperty("holdCode")]
                public string? HoldCode { get; set; }

                [Newtonsoft.Json.JsonProperty("name")]
                public string? Name { get; set; }

                [Newtonsoft.Json.JsonProperty("sum")]
                public decimal Sum { get; set; }

                [Newtonsoft.Json.JsonProperty("walletList")]
                public List<ApiDeliveryWorker.Bonus.WalletInfo>? WalletList { get; set; }
            }

            /// <summary>
            /// One wallet inside a program; the id stays a string and is not parsed here.
            /// </summary>
            public class WalletInfo
            {
                [Newtonsoft.Json.JsonProperty("walletId")]
                public string? WalletId { get; set; }

                [Newtonsoft.Json.JsonProperty("sum")]
                public decimal Sum { get; set; }
            }

            /// <summary>
            /// Signed form of the customer reply; its payload is the opaque Data string rather than
            /// typed fields.
            /// </summary>
            public class GetCustomerEncryptResponse
            {
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("data")]
                public string? Data { get; set; }

                /// <summary>
                /// Verify-on-success pattern again: null for missing input, a caught error or a
                /// signature CheckSignature rejects, while a reply with a nonzero error code is
                /// returned without a check.
                /// </summary>
                public static ApiDeliveryWorker.Bonus.GetCustomerEncryptResponse? Create(string? content, string? requestHeaders, System.Net.Http.Headers.HttpResponseHeaders? headers)
                {
                    if (content.IsNull() || requestHeaders.IsNull() || headers is null)
                        return null;

                    try
                    {
                        ApiDeliveryWorker.Bonus.GetCustomerEncryptResponse? data = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDeliveryWorker.Bonus.GetCustomerEncryptResponse>(content!);
                        if (data.ErrorCode == 0)
                        {
                            string? signatureHeader = headers?.GetValues("Signature")?.FirstOrDefault();
                            if (UtilShared.CheckSignature(requestHeaders!, content!, signatureHeader) == false)
                                return null;
                        }
                        return data;
                    }
                    catch { return null; }
                }
            }

            /// <summary>
            /// Profile update body. Sex is a plain int here; for comparison, GetCustomerResponse
            /// reads 1 as Male and 2 as Women and anything else as NotSpecified.
            /// </summary>
            public class CustomersUpdateRequest : Request
            {
                [Newtonsoft.Json.JsonProperty("customerId")]
                public Guid? CustomerId { get; set; }

                [Newtonsoft.Json.JsonProperty("phone")]
                public string? Phone { get; set; }

                [Newtonsoft.Json.JsonProperty("name")]
                public string? Name { get; set; }

                [Newtonsoft.Json.JsonProperty("sex")]
                public int Sex { get; set; }

                [Newtonsoft.Json.JsonProperty("email")]
                public string? Email { get; set; }

                /// <summary>
                /// The setter is private, so SetBirthday is the only way to fill it; the value sent
                /// is either a yyyy-MM-dd string or null if SetBirthday was never called.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("birthday")]
                public string? Birthday { get; private set; }

                public void SetBirthday(DateTime birthday)
                {
                    // The format drops the time: 31 Dec 1985 at 23:59 becomes "1985-12-31", the
                    // same form GetCustomerResponse.Birthday writes.
                    this.Birthday = $"{birthday:yyyy-MM-dd}";
                }

                [Newtonsoft.Json.JsonProperty("shouldReceivePromoActionsInfo")]
                public bool ShouldReceivePromoActionsInfo { get; set; }

                [Newtonsoft.Json.JsonProperty("cardNumber")]
                public string? CardNumber { get; set; }

                [Newtonsoft.Json.JsonProperty("isLogin")]
                public bool IsLogin { get; set; }

                [Newtonsoft.Json.JsonProperty("isDelete")]
                public bool IsDelete { get; set; }

                [Newtonsoft.Json.JsonProperty("referralCode")]
                public string? ReferralCode { get; set; }

                [Newtonsoft.Json.JsonProperty("referrerCode")]
                public string? ReferrerCode { get; set; }
            }

            /// <summary>
            /// Update reply; CustomerId is a non-nullable Guid, so a reply without it leaves
            /// Guid.Empty instead of null.
            /// </summary>
            public class CustomersUpdateResponse
            {
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("displayMessage")]
                public string DisplayMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("customerId")]
                public Guid CustomerId { get; set; }

                /// <summary>
                /// Not nullable-annotated, yet it stays null when the reply omits the list.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("walletBalanceList")]
                public List<ApiDeliveryWorker.Bonus.WalletCodeInfo> WalletBalanceList { get; set; }

                /// <summary>
                /// Unsigned parse: blank input or any exception gives null.
                /// </summary>
                public static ApiDeliveryWorker.Bonus.CustomersUpdateResponse? Create(string? content)
                {
                    if (content.IsNull())
                        return null;

                    try
                    {
                        ApiDeliveryWorker.Bonus.CustomersUpdateResponse? data = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDeliveryWorker.Bonus.CustomersUpdateResponse>(content!);
                        return data;
                    }
                    catch { return null; }
                }
            }

            /// <summary>
            /// Signed form of the update reply, with the payload in the opaque Data string.
            /// </summary>
            public class CustomersUpdateEncryptResponse
            {
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("displayMessage")]
                public string DisplayMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("data")]
                public string? Data { get; set; }

                /// <summary>
                /// Same checks as the other signed factories: null for missing input, caught errors
                /// or a rejected signature on a zero error code; error replies come back unchecked.
                /// </summary>
                public static ApiDeliveryWorker.Bonus.CustomersUpdateEncryptResponse? Create(string? content, string? requestHeaders, System.Net.Http.Headers.HttpResponseHeaders? headers)
                {
                    if (content.IsNull() || requestHeaders.IsNull() || headers is null)
                        return null;

                    try
                    {
                        ApiDeliveryWorker.Bonus.CustomersUpdateEncryptResponse? data = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDeliveryWorker.Bonus.CustomersUpdateEncryptResponse>(content!);
                        if (data.ErrorCode == 0)
                        {
                            string? signatureHeader = headers?.GetValues("Signature")?.FirstOrDefault();
                            if (UtilShared.CheckSignature(requestHeaders!, content!, signatureHeader) == false)
                                return null;
                        }
                        return data;
                    }
                    catch { return null; }
                }
            }

            /// <summary>
            /// Asks for an email check code; both fields are sent as they stand, with no format
            /// check here.
            /// </summary>
            public class EmailVerificationSendRequest : Request
            {
                [Newtonsoft.Json.JsonProperty("phone")]
                public string Phone { get; set; }

                [Newtonsoft.Json.JsonProperty("email")]
                public string Email { get; set; }
            }

            /// <summary>
            /// Code is an int, so a code typed with leading zeros loses them when assigned: "0123"
            /// becomes 123.
            /// </summary>
            public class EmailVerificationCheckRequest : Request
            {
                [Newtonsoft.Json.JsonProperty("phone")]
                public string Phone { get; set; }

                [Newtonsoft.Json.JsonProperty("email")]
                public string Email { get; set; }

                [Newtonsoft.Json.JsonProperty("code")]
                public int Code { get; set; }
            }

            /// <summary>
            /// Links a card to a customer named by id, phone or both; all three fields may be null.
            /// </summary>
            public class AddCustomerCardRequest : Request
            {
                [Newtonsoft.Json.JsonProperty("customerId")]
                public Guid? CustomerId { get; set; }

                [Newtonsoft.Json.JsonProperty("phone")]
                public string? Phone { get; set; }

                [Newtonsoft.Json.JsonProperty("cardNumber")]
                public string? CardNumber { get; set; }
            }

            /// <summary>
            /// Reply to adding a card; Problem, CardNumber and CardTrack are passed through as
            /// plain strings.
            /// </summary>
            public class AddCustomerCardNewResponse
            {
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("problem")]
                public string Problem { get; set; }

                [Newtonsoft.Json.JsonProperty("cardNumber")]
                public string CardNumber { get; set; }

                [Newtonsoft.Json.JsonProperty("cardTrack")]
                public string CardTrack { get; set; }

                /// <summary>
                /// Unsigned parse: blank input or any exception gives null.
                /// </summary>
                public static ApiDeliveryWorker.Bonus.AddCustomerCardNewResponse? Create(string? content)
                {
                    if (content.IsNull())
                        return null;

                    try
                    {
                        ApiDeliveryWorker.Bonus.AddCustomerCardNewResponse? data = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDeliveryWorker.Bonus.AddCustomerCardNewResponse>(content!);
                        return data;
                    }
                    catch { return null; }
                }
            }

            /// <summary>
            /// Signed form of the add-card reply, with the payload in the opaque Data string.
            /// </summary>
            public class AddCustomerCardNewEncryptResponse
            {
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("data")]
                public string? Data { get; set; }

                /// <summary>
                /// Same signed-factory rules: null for missing input, caught errors, an absent
                /// Signature header or a rejected signature; replies with a nonzero error code are
                /// not checked.
                /// </summary>
                public static ApiDeliveryWorker.Bonus.AddCustomerCardNewEncryptResponse? Create(string? content, string? requestHeaders, System.Net.Http.Headers.HttpResponseHeaders? headers)
                {
                    if (content.IsNull() || requestHeaders.IsNull() || headers is null)
                        return null;

                    try
                    {
                        ApiDeliveryWorker.Bonus.AddCustomerCardNewEncryptResponse? data = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDeliveryWorker.Bonus.AddCustomerCardNewEncryptResponse>(content!);
                        if (data.ErrorCode == 0)
                        {
                            string? signatureHeader = headers?.GetValues("Signature")?.FirstOrDefault();
                            if (UtilShared.CheckSignature(requestHeaders!, content!, signatureHeader) == false)
                                return null;
                        }
                        return data;
                    }
                    catch { return null; }
                }
            }

            /// <summary>
            /// Bonus information reply; its JSON key "startbalance" is all lowercase, unlike the
            /// camelCase keys elsewhere in this class set.
            /// </summary>
            public class BonusInformationResponse
            {
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("startbalance")]
                public decimal StartBalance { get; set; }

                /// <summary>
                /// There is no try/catch here: malformed JSON or a missing errorCode throws to the
                /// caller. Only blank input gives null, and a body of JSON null also returns null
                /// without throwing.
                /// </summary>
                public static ApiDeliveryWorker.Bonus.BonusInformationResponse? Create(string? content)
                {
                    if (content.IsNull())
                        return null;

                   ApiDeliveryWorker.Bonus.BonusInformationResponse? data = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDeliveryWorker.Bonus.BonusInformationResponse>(content!);
                    return data;
                }
            }

            /// <summary>
            /// Loyalty discount calculation: the largest amount payable, the discounts applied with
            /// their per-product details, and the free products on offer.
            /// </summary>
            public class CalculateLoyaltyDiscountResponse
            {
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("maxPaymentSum")]
                public decimal MaxPaymentSum { get; set; }

                /// <summary>
                /// Not nullable-annotated, yet left null when the reply omits the key, as is
                /// AvailableFreeProducts.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("discountInfo")]
                public List<ApiDeliveryWorker.Bonus.LoyaltyDiscountInfo> DiscountInfo { get; set; }

                [Newtonsoft.Json.JsonProperty("availableFreeProducts")]
                public List<ApiDeliveryWorker.Bonus.FreeProductInfo> AvailableFreeProducts { get; set; }

                /// <summary>
                /// Like BonusInformationResponse.Create, this has no catch, so parse errors and a
                /// missing errorCode reach the caller as exceptions; blank input gives null.
                /// </summary>
                public static ApiDeliveryWorker.Bonus.CalculateLoyaltyDiscountResponse? Create(string? content)
                {
                    if (content.IsNull())
                        return null;

                    ApiDeliveryWorker.Bonus.CalculateLoyaltyDiscountResponse? data = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDeliveryWorker.Bonus.CalculateLoyaltyDiscountResponse>(content!);
                    return data;
                }
            }

            /// <summary>
            /// One discount applied to the order, with its id, name and the products it touches.
            /// </summary>
            public class LoyaltyDiscountInfo
            {
                [Newtonsoft.Json.JsonProperty("id")]
                public Guid Id { get; set; }

                [Newtonsoft.Json.JsonProperty("name")]
                public string Name { get; set; }

                [Newtonsoft.Json.JsonProperty("details")]
                public List<ApiDeliveryWorker.Bonus.DiscountDetails> Details { get; set; }
            }

            /// <summary>
            /// Discount on one product line; DiscountSum is a decimal as received, not recalculated
            /// here.
            /// </summary>
            public class DiscountDetails
            {
                [Newtonsoft.Json.JsonProperty("productCode")]
                public string ProductCode { get; set; }

                [Newtonsoft.Json.JsonProperty("productName")]
                public string ProductName { get; set; }

                [Newtonsoft.Json.JsonProperty("discountSum")]
                public decimal DiscountSum { get; set; }
            }

            /// <summary>
            /// A product the customer may take for free, identified only by its code.
            /// </summary>
            public class FreeProductInfo
            {
                [Newtonsoft.Json.JsonProperty("productCode")]
                public string ProductCode { get; set; }
            }

            public partial class CheckinResultResponse
            {
                /// <summary>
                /// Checkin outcome: wallets available for payment, the loyalty result, the payment
                /// ceiling, discount totals, the order items and any hint strings.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Always)]
                public ApiDeliveryWorker.ErrorCode ErrorCode { get; set; }

                [Newtonsoft.Json.JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                [Newtonsoft.Json.JsonProperty("availablePaymentList")]
                public List<ApiDeliveryWorker.Bonus.WalletCodeInfo> AvailablePaymentList { get; set; }

                /// <summary>
                /// Bound to the JSON key exactly as written in the attribute, "loyatyResult"; the
                /// property name plays no part in the match.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("loyatyResult")]
                public ApiDeliveryWorker.Bonus.LoyaltyResult LoyaltyResult { get; set; }

                [Newtonsoft.Json.JsonProperty("maxPaymentSum")]
                public decimal MaxPaymentSum { get; set; }

                [Newtonsoft.Json.JsonProperty("discountSum")]
                public decimal DiscountSum { get; set; }

                /// <summary>
                /// Kept as its own field next to DiscountSum; nothing in this class combines the
                /// two.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("discountSumByPromoCode")]
                public decimal DiscountSumByPromoCode { get; set; }

                [Newtonsoft.Json.JsonProperty("orderItemList")]
                public List<OrderItem> OrderItemList { get; set; }

                [Newtonsoft.Json.JsonProperty("promoCode")]
                public string PromoCode { get; set; }

                [Newtonsoft.Json.JsonProperty("hintList")]
                public List<string> HintList { get; set; }
            }
        }
    }
}
