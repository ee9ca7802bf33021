/*
 * Registers an online payment for an order, polls its status and cancels it, all against one
 * payment API. Each call gets a bearer token from ApiDeliveryWorker and builds a string from the
 * method, the URL without its scheme and the signature version. It signs that string through
 * UtilShared.SignRequest, adding the JSON body for POSTs, and sends it on a new HttpClientCustom.
 * Each response type's Create deserializes the body and, only on Success, checks the response
 * Signature header against the same string. A failed or AuthError first attempt gets one more try
 * with a fresh token, timestamp and signature; otherwise the response or null is returned.
 */
using DeliveryMobile.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace DeliveryMobile
{
    public static class ApiOnlinePayWorker
	{
		/// <summary>
		/// Used only as the method-name prefix in the error reports sent through
		/// ApiDeliveryWorker.SendError.
		/// </summary>
		private const string ClassName = "ApiOnlinePayWorker";

		/// <summary>
		/// Sent both as the SignatureVersion header and as the last line of every signed string, so
		/// the header and the signature always name the same version.
		/// </summary>
		public const string SignatureVersion = "2";

		#region Register

		/// <summary>
		/// Body of the register POST; UtStamp comes from the base ApiDeliveryWorker.Request and is
		/// set anew before each attempt.
		/// </summary>
		public class RegisterRequest : ApiDeliveryWorker.Request
		{
			[JsonProperty("orderId")]
			public Guid OrderId { get; set; }

			[JsonProperty("orderRequest")]
			public OrderRequest OrderRequest { get; set; }

			[JsonProperty("isSaveCard")]
			public bool isSaveCard { get; set; }

			[JsonProperty("paymentKey")]
			public string paymentKey { get; set; }

			[JsonProperty("paymentSubtype")]
			public string paymentSubtype { get; set; }

			[JsonProperty("encryptedPaymentData")]
			public string encryptedPaymentData { get; set; }

			[JsonProperty("ipAddress")]
			public string ipAddress { get; set; }
		}

		public class RegisterResponse
		{
			/// <summary>
			/// Yields null when the body or the signed request string fails IsNull, when the
			/// headers are absent, or when anything below throws. HttpHeaders.GetValues throws if
			/// the response carries no Signature header, so a Success reply without one ends up
			/// null. Non-success replies are returned unchecked, which lets the caller see
			/// AuthError and retry.
			/// </summary>
			public static RegisterResponse Create(string content, string requestHeaders, HttpResponseHeaders headers)
			{
				if (content.IsNull() ||
					requestHeaders.IsNull() ||
					headers == null)
				{
					return null;
				}

				try
				{
					var response = JsonConvert.DeserializeObject<RegisterResponse>(content);

					if (response.ErrorCode == ErrorCode.Success)
					{
						var signature = headers?.GetValues("Signature")?.FirstOrDefault();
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

			[JsonProperty("errorCode")]
			public ErrorCode ErrorCode { get; set; }

			[JsonProperty("errorMessage")]
			public string ErrorMessage { get; set; }

			[JsonProperty("displayMessage")]
			public string DisplayMessage { get; set; }

			/// <summary>
			/// Has no JsonProperty, so Newtonsoft fills it from a "config" member by its default
			/// case-insensitive name matching.
			/// </summary>
			public ConfigType Config { get; set; }
		}

		/// <summary>
		/// Values are matched to the server's numeric codes on deserialization; AuthError is the
		/// only code that triggers a token refresh and second attempt.
		/// </summary>
		public enum ErrorCode
		{
			Success = 0,
			Error = 1,
			CardBad = 2,
			AuthError = 9999
		}

		/// <summary>
		/// Returns null when no token is available, when both attempts fail, or when the second
		/// attempt again yields AuthError or no valid response.
		/// </summary>
		public static async Task<RegisterResponse> RegisterAsync(
			Guid orderId,
			OrderRequest orderRequest,
			bool isSaveCard,
			string paymentKey,
			OnlinePaySubtypeEnum paymentSubtype,
			string encryptedPaymentData
			)
		{
			var token = await ApiDeliveryWorker.GetTokenAsync(true);
			if (token.IsNull() == true)
			{
				return null;
			}

			// The query string is part of the signed string built below, so any change to it
			// changes the signature.
			string url = $"{ApiDeliveryWorker.BaseUrl}/api/1/onlinepay/register?login=ixtatro";

			var post = new RegisterRequest
			{
				OrderId = orderId,
				OrderRequest = orderRequest,
				isSaveCard = isSaveCard,
				paymentKey = paymentKey,
				paymentSubtype = Enum.GetName(typeof(OnlinePaySubtypeEnum), paymentSubtype).ToLower(),
				encryptedPaymentData = encryptedPaymentData,
				ipAddress = string.Empty,
				UtStamp = UtilShared.GetUnixTimeStamp()
			};

			// The body is serialized once and that same string is both signed and sent, so the
			// signature covers exactly the bytes on the wire.
			var content = post.Serialized();
			using var stringContent = new StringContent(content, System.Text.Encoding.UTF8, "application/json");

			// The signed string is the method, the URL without its scheme, and the signature
			// version, one per line. For example:
			// "POST\napi.orders.example/api/1/onlinepay/register?login=ixtatro\n2". The same
			// string is passed to Create to verify the response signature, so the response is
			// bound to this request line.
			var headers = $"{HttpMethod.Post}\n" +
						$"{url.Replace("http://", "").Replace("https://", "")}\n" +
						$"{SignatureVersion}";
			var signature = UtilShared.SignRequest(headers, content);

			RegisterResponse response = null;
			using (var client = new HttpClientCustom(TimeSpan.FromSeconds(40)))
			{
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
				client.DefaultRequestHeaders.Add("SignatureVersion", SignatureVersion);
				client.DefaultRequestHeaders.Add("Signature", signature);
				// The order id is the idempotence key, and the header stays in place for the
				// retry, so both attempts carry the same key.
				client.DefaultRequestHeaders.Add("Idempotence-Key", orderId.ToString());
				// Only IsCancellationRequested is read in the catch below: a failure after 40
				// seconds have elapsed returns null at once, and an earlier one falls through to
				// the retry.
				var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(40));

				try
				{
					var httpResponse = await client.PostAsync(url, stringContent);
					// The request's signed string is handed to Create so the response signature is
					// checked against this request line.
					response = RegisterResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
				}
				catch
				{
					if (timeout.IsCancellationRequested == false)
					{
						response = null;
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

				// A valid non-AuthError reply is returned. AuthError leads to the retry only if
				// GetTokenAsync(false) yields a token, and to null otherwise. A null response,
				// from a caught early failure or a rejected Create, also leads to the retry.
				if (response != null)
				{
					if (response.ErrorCode != ErrorCode.AuthError)
					{
						return response;
					}
					else if (response.ErrorCode == ErrorCode.AuthError &&
								(token = await ApiDeliveryWorker.GetTokenAsync(false)).IsNull() == false)
					{
					}
					else
					{
						return null;
					}
				}

				// The URL and method are unchanged, so the same signed string is reused; only the
				// body's timestamp and thus the signature change.
				post.UtStamp = UtilShared.GetUnixTimeStamp();
				content = post.Serialized();
				signature = UtilShared.SignRequest(headers, content);

				using var stringContentReload = new StringContent(content, System.Text.Encoding.UTF8, "application/json");
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
				// Add would append a second Signature value, so the old one is removed first.
				client.DefaultRequestHeaders.Remove("Signature");
				client.DefaultRequestHeaders.Add("Signature", signature);
				timeout = new CancellationTokenSource(TimeSpan.FromSeconds(40));

				try
				{
					var httpResponse = await client.PostAsync(url, stringContentReload);
					response = RegisterResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
				}
				catch (Exception ex)
				{
					// Reports a failure that happened before 40 seconds elapsed, or any failure
					// when full logging is enabled; the report includes the resent body.
					if (timeout.IsCancellationRequested == false || AppConfig.External.LoggingFullEnable)
					{
						ApiDeliveryWorker.SendError("Ошибка при регистрации платежа",
							new string[] {
								$"{ClassName}.RegisterAsync",
								url,
								stringContentReload.ReadAsStringAsync().Result,
								$"ex: {ex.Message}"
							});
					}

					// There is no third attempt.
					return null;
				}
				finally
				{
					timeout?.Dispose();
				}

				// A second AuthError is treated as failure and falls through to null.
				if (response != null && response.ErrorCode != ErrorCode.AuthError)
				{
					return response;
				}
			}

			return null;
		}

		#endregion Register

		#region GetPaymentInfo

		/// <summary>
		/// Create follows the same rules as RegisterResponse.Create.
		/// </summary>
		public class GetPaymentInfoResponse
		{
			public static GetPaymentInfoResponse Create(string content, string requestHeaders, HttpResponseHeaders headers)
			{
				if (content.IsNull() ||
					requestHeaders.IsNull() ||
					headers == null)
				{
					return null;
				}

				try
				{
					var response = JsonConvert.DeserializeObject<GetPaymentInfoResponse>(content);

					if (response.ErrorCode == ErrorCode.Success)
					{
						var signature = headers?.GetValues("Signature")?.FirstOrDefault();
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

			/// <summary>
			/// Required.Always makes a body without errorCode throw during deserialization, so
			/// Create returns null. RegisterResponse lacks this, so a missing errorCode there reads
			/// as Success (0) and goes on to the signature check.
			/// </summary>
			[JsonProperty("errorCode", Required = Required.Always)]
			public ErrorCode ErrorCode { get; set; }

			[JsonProperty("errorMessage")]
			public string ErrorMessage { get; set; }

			[JsonProperty("displayMessage")]
			public string DisplayMessage { get; set; }

			/// <summary>
			/// Private, yet filled by Newtonsoft because of its JsonProperty attribute; read only
			/// through State.
			/// </summary>
			[JsonProperty("state")]
			private string status { get; set; }
			/// <summary>
			/// Maps the server state case-insensitively: "Payment.Holded" lowers to
			/// "payment.holded" and gives PaymentSuccess. Both new and register stages, pending and
			/// refund-in-progress states give Processing, and a null or unlisted state gives
			/// PaymentFail.
			/// </summary>
			public State State
			{
				get
				{
					switch (status?.ToLower())
					{
						case "payment.new":
							return State.Processing;

						case "payment.register":
							return State.Processing;

						case "payment.webview":
							return State.WebView;

						case "payment.pending":
							return State.Processing;

						case "payment.holded":
							return State.PaymentSuccess;

						case "payment.succeeded":
							return State.PaymentSuccess;

						case "payment.canceled":
							return State.PaymentCanceled;

						case "refund.new":
							return State.Processing;

						case "refund.register":
							return State.Processing;

						case "refund.pending":
							return State.Processing;

						case "refund.succeeded":
							return State.RefundSuccess;

						case "refund.fail":
							return State.RefundFail;

						default:
							return State.PaymentFail;
					}
				}
			}

			[JsonProperty("utstamp")]
			public double Tstamp { get; set; }

			[JsonProperty("paymentId")]
			public string PaymentId { get; set; }

			[JsonProperty("info")]
			public InfoType Info { get; set; }

			public ConfigType Config { get; set; }
		}

		public enum State
		{
			Processing = 0,
			WebView = 1,
			PaymentSuccess = 2,
			PaymentFail = 3,
			PaymentCanceled = 4,
			RefundSuccess = 5,
			RefundFail = 6
		}

		/// <summary>
		/// Delivered in the response's config member; the numeric fields are passed on as they
		/// arrive.
		/// </summary>
		public class ConfigType
		{
			[JsonProperty("timeoutOnlinePayFlow")]
			public int TimeoutOnlinePayFlow { get; set; }

			[JsonProperty("timeoutRequest")]
			public int TimeoutRequest { get; set; }

			[JsonProperty("delayGetPaymentInfo")]
			public int DelayGetPaymentInfo { get; set; }

			[JsonProperty("hiddenUrlList")]
			public List<string> HiddenUrlList { get; set; }

			[JsonProperty("appUrlList")]
			public List<string> AppUrlList { get; set; }
		}

		public class InfoType
		{
			[JsonProperty("url")]
			public string Url { get; set; }

			[JsonProperty("contentType")]
			public string ContentType { get; set; }

			[JsonProperty("postData")]
			public string PostData { get; set; }

			[JsonProperty("paymentKey")]
			public string PaymentKey { get; set; }

			[JsonProperty("pan")]
			public string Pan { get; set; }

			/// <summary>
			/// Private raw value from "cardType", exposed only through CardType.
			/// </summary>
			[JsonProperty("cardType")]
			private string cardType { get; set; }
			/// <summary>
			/// Compares the lowered raw value with the lowered enum names: "VISA" gives Visa, and
			/// null becomes the empty string and gives Undefined.
			/// </summary>
			public BankCardTypeEnum CardType
			{
				get
				{
					var str = cardType?.ToLower() ?? string.Empty;
					if (str == Enum.GetName(typeof(BankCardTypeEnum), BankCardTypeEnum.MasterCard).ToLower())
					{
						return BankCardTypeEnum.MasterCard;
					}

					if (str == Enum.GetName(typeof(BankCardTypeEnum), BankCardTypeEnum.Visa).ToLower())
					{
						return BankCardTypeEnum.Visa;
					}

					if (str == Enum.GetName(typeof(BankCardTypeEnum), BankCardTypeEnum.Mir).ToLower())
					{
						return BankCardTypeEnum.Mir;
					}

					return BankCardTypeEnum.Undefined;
				}
			}

			[JsonProperty("bankName")]
			public string BankName { get; set; }
		}

		public enum ActionCode
		{
			None = 0,
			Error = 1,
			CardNoMoney = 2,
			CardExpiried = 3,
			CardNumberBad = 4
		}

		/// <summary>
		/// timeoutRequest sets, in seconds, both the client timeout and the timer checked in the
		/// catch blocks.
		/// </summary>
		public static async Task<GetPaymentInfoResponse> GetPaymentInfoAync(Guid orderId, int timeoutRequest, CancellationToken tokenOnlinePayFlow)
		{
			var token = await ApiDeliveryWorker.GetTokenAsync(true);
			if (token.IsNull() == true)
			{
				return null;
			}

			// The order id travels in the query string, so it is covered by the signature even
			// though the GET has no body.
			var url = $"{ApiDeliveryWorker.BaseUrl}/api/1/onlinepay/getPaymentInfo?login=ixtatro&orderId={orderId.ToString()}";

			var headers = $"{HttpMethod.Get}\n" +
						$"{url.Replace("http://", "").Replace("https://", "")}\n" +
						$"{SignatureVersion}";

			// The one-argument SignRequest signs the request line alone, since there is no body.
			var signature = UtilShared.SignRequest(headers);

			GetPaymentInfoResponse response = null;
			using (var client = new HttpClientCustom(TimeSpan.FromSeconds(timeoutRequest)))
			{
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
				client.DefaultRequestHeaders.Add("SignatureVersion", SignatureVersion);
				client.DefaultRequestHeaders.Add("Signature", signature);
				var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutRequest));

				try
				{
					var httpResponse = await client.GetAsync(url);
					response = GetPaymentInfoResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
				}
				catch
				{
					if (timeout.IsCancellationRequested == false)
					{
						response = null;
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

				if (response != null)
				{
					if (response.ErrorCode != ErrorCode.AuthError)
					{
						return response;
					}
					else if (response.ErrorCode == ErrorCode.AuthError &&
								(token = await ApiDeliveryWorker.GetTokenAsync(false)).IsNull() == false)
					{
					}
					else
					{
						return null;
					}
				}

				// The GET signed string has no timestamp, so the retry reuses the original
				// signature and only replaces the bearer token.
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
				timeout = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutRequest));

				try
				{
					var httpResponse = await client.GetAsync(url);
					response = GetPaymentInfoResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
				}
				catch (Exception ex)
				{
					if (timeout.IsCancellationRequested == false || AppConfig.External.LoggingFullEnable)
					{
						// Unlike the POST reports, this one carries no body, since the request has
						// none.
						ApiDeliveryWorker.SendError("Ошибка при получении статуса платежа",
							new string[] {
								$"{ClassName}.GetPaymentInfoAync",
								url,
								$"ex: {ex.Message}"
							});

					}
					return null;
				}
				finally
				{
					timeout?.Dispose();
				}

				if (response != null && response.ErrorCode != ErrorCode.AuthError)
				{
					return response;
				}
			}

			return null;
		}

		#endregion GetPaymentInfo

		#region Cancel

		/// <summary>
		/// Body of the cancel POST: just the order id plus the inherited UtStamp.
		/// </summary>
		public class CancelRequest : ApiDeliveryWorker.Request
		{
			[JsonProperty("orderId")]
			public Guid OrderId { get; set; }
		}

		public class CancelResponse
		{
			[JsonProperty("errorCode", Required = Required.Always)]
			public ErrorCode ErrorCode { get; set; }

			[JsonProperty("errorMessage")]
			public string ErrorMessage { get; set; }

			[JsonProperty("displayMessage")]
			public string DisplayMessage { get; set; }

			public static CancelResponse Create(string content, string requestHeaders, HttpResponseHeaders headers)
			{
				if (content.IsNull() ||
					requestHeaders.IsNull() ||
					headers == null)
				{
					return null;
				}

				try
				{
					var response = JsonConvert.DeserializeObject<CancelResponse>(content);

					if (response.ErrorCode == ErrorCode.Success)
					{
						var signature = headers?.GetValues("Signature")?.FirstOrDefault();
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
		/// Follows RegisterAsync step for step, with the same 40-second limits, retry rule and null
		/// results.
		/// </summary>
		public static async Task<CancelResponse> CancelAsync(Guid orderId)
		{
			var token = await ApiDeliveryWorker.GetTokenAsync(true);
			if (token.IsNull() == true)
			{
				return null;
			}

			string url = $"{ApiDeliveryWorker.BaseUrl}/api/1/onlinepay/cancel?login=ixtatro";

			var post = new CancelRequest
			{
				OrderId = orderId,
				UtStamp = UtilShared.GetUnixTimeStamp()
			};

			var content = post.Serialized();
			using var stringContent = new StringContent(content, System.Text.Encoding.UTF8, "application/json");

			var headers = $"{HttpMethod.Post}\n" +
						$"{url.Replace("http://", "").Replace("https://", "")}\n" +
						$"{SignatureVersion}";
			var signature = UtilShared.SignRequest(headers, content);

			CancelResponse response = null;
			using (var client = new HttpClientCustom(TimeSpan.FromSeconds(40)))
			{
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
				client.DefaultRequestHeaders.Add("SignatureVersion", SignatureVersion);
				client.DefaultRequestHeaders.Add("Signature", signature);
				// As in registration, the order id is the idempotence key for both attempts.
				client.DefaultRequestHeaders.Add("Idempotence-Key", orderId.ToString());
				var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(40));

				try
				{
					var httpResponse = await client.PostAsync(url, stringContent);
					response = CancelResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
				}
				catch
				{
					if (timeout.IsCancellationRequested == false)
					{
						response = null;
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

				if (response != null)
				{
					if (response.ErrorCode != ErrorCode.AuthError)
					{
						return response;
					}
					else if (response.ErrorCode == ErrorCode.AuthError &&
								(token = await ApiDeliveryWorker.GetTokenAsync(false)).IsNull() == false)
					{
					}
					else
					{
						return null;
					}
				}

				// A new timestamp means a new body and signature while the signed request string
				// stays the same.
				post.UtStamp = UtilShared.GetUnixTimeStamp();
				content = post.Serialized();
				signature = UtilShared.SignRequest(headers, content);

				using var stringContentReload = new StringContent(content, System.Text.Encoding.UTF8, "application/json");
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
				client.DefaultRequestHeaders.Remove("Signature");
				client.DefaultRequestHeaders.Add("Signature", signature);
				timeout = new CancellationTokenSource(TimeSpan.FromSeconds(40));

				try
				{
					var httpResponse = await client.PostAsync(url, stringContentReload);
					response = CancelResponse.Create(await httpResponse.Content.ReadAsStringAsync(), headers, httpResponse.Headers);
				}
				catch (Exception ex)
				{
					if (timeout.IsCancellationRequested == false || AppConfig.External.LoggingFullEnable)
					{
						// The report includes the resent body, as in RegisterAsync.
						ApiDeliveryWorker.SendError("Ошибка при получении отмене платежа",
							new string[] {
								$"{ClassName}.CancelAsync",
								url,
								stringContentReload.ReadAsStringAsync().Result,
								$"ex: {ex.Message}"
							});
					}
					return null;
				}
				finally
				{
					timeout?.Dispose();
				}

				// A second AuthError or an invalid reply ends in null.
				if (response != null && response.ErrorCode != ErrorCode.AuthError)
				{
					return response;
				}
			}

			return null;
		}

		#endregion Cancel
	}
}
