/*
 * Runs a card payment inside a web view. Register gets a form URL, post data and a config from the
 * server, starts an overall flow timer and asks the view to load the form. The view then reports
 * page starts and finishes. These are matched against the config's return, fail, check and hidden
 * URL lists to finish the payment, to note that a status check is needed, or to keep the page
 * hidden. A 40-second page timer and the flow timer end the payment on expiry, either with a
 * rejection or through PaymentFinish, which queries the order status and raises OnComplete or
 * OnError.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DeliveryMobile.Extensions;
using static DeliveryMobile.ApiCloudPaymentsWorker;
using static DeliveryMobile.OnlinePayHelperEventList;

namespace DeliveryMobile
{
	public class CloudPaymentsHelper : IOnlinePayHelper
	{
		private const string className = "CloudPaymentsHelper";

		private string orderExId = null;
		private string transactionId = null;
		
		private bool isCheckRequired = false;
		public bool IsCheckRequired => isCheckRequired;
		private bool isPaymentEnd = false;
		private string orderNum = null;
		private decimal sum = 0;
		private OrderRequest orderRequest;
		private Config config = null;

		public event EventOnError OnError;
		public event EventOnComplete OnComplete;
		public event EventForceStateToCard ForceStateToCard { add { } remove { } }
		public event EventForceWebViewStopLoading ForceWebViewStopLoading;
		public event EventForceWebViewLoadUrl ForceWebViewLoadUrl;
		public event EventForceStateToProcess ForceStateToProcess;
		public event EventForceStateToPayment ForceStateToWebView;

		private bool isPageLoading = false;
		private CancellationTokenSource tWebView;
		private CancellationTokenSource tPaymentFlow;

		/// <summary>
		/// An order number longer than 32 characters is cut to its first 32.
		/// </summary>
		public CloudPaymentsHelper(string orderNum, decimal sum, OrderRequest orderRequest)
		{
			if (orderNum.Length > 32)
				orderNum = orderNum.Substring(0, 32);
			
			this.orderNum = orderNum;
			this.sum = sum;
			this.orderRequest = orderRequest;
		}

		/// <summary>
		/// Resets the end and check flags, then registers the payment. config is stored only on
		/// success, and both the page handlers and the flow timer read it, so Register must come
		/// before any page event.
		/// </summary>
		public async void Register(string cardHash = null)
		{
			orderExId = orderRequest.Order.ExternalId.ToString();
			isPaymentEnd = false;
			isCheckRequired = false;
			RegisterResponse registerRes = await RegisterAsync(AppSettings.OwnerPhone, sum, orderRequest);
			if (registerRes == null || registerRes.ErrorCode > 0 || registerRes.FormUrl.IsNull() || registerRes.Config == null)
			{
				CancelTimerPaymentFlow();
				this.OnError?.Invoke(registerRes?.DisplayMessage ?? "Платеж банковской картой невозможен", false);
			}
			else
			{
				this.config = registerRes.Config;
				RunTimerPaymentFlow();
				var data = registerRes.PostData;
				string mimeType = "application/json; charset=utf-8";
				this.ForceWebViewLoadUrl?.Invoke(registerRes.FormUrl, data, mimeType);
			}
		}

		public async Task<bool> FinishAuthorize(string encryptedPaymentData)
		{
			return false;
		}

		/// <summary>
		/// Sets isPaymentEnd first, so later page events and timers stop acting. A missing status
		/// response still raises OnComplete with false, an ErrorCode above zero raises OnError, and
		/// any other response raises OnComplete with true.
		/// </summary>
		public async Task PaymentFinish(bool? isComletePayment = null)
		{
			isPaymentEnd = true;
			isCheckRequired = false;
			//Чтобы не мигал индикатор
			ForceStateToProcess?.Invoke();

			CancelTimerPaymentFlow();
			OrderStatusResponse statusRes = await OrderStatusAsync(orderExId, isComletePayment, orderRequest.DeliveryTerminalId);
			if (transactionId.IsNull())
				transactionId = statusRes?.TransactionId;
			if (statusRes == null)
				OnComplete?.Invoke(transactionId, false);
			else if (statusRes.ErrorCode > 0)
				OnError?.Invoke(statusRes?.DisplayMessage ?? "Платеж банковской картой невозможен", false);
			else
				OnComplete?.Invoke(transactionId, true);
		}

		public async Task<bool> RefundAsync(decimal sum)
		{
			return true;
		}

		public async Task AddOrderNumberAsync(string orderNumber)
		{
		}

		/// <summary>
		/// Every page start restarts the 40-second page timer. Once the payment has ended, the page
		/// goes straight to OnPageFinished, which stops loading.
		/// </summary>
		public void OnPageStarted(string url)
		{
			isPageLoading = true;
			if (isPaymentEnd)
				OnPageFinished(url);
			else
			{
				RunTimerWebView();
				
				if (url.IsNull())
				{
					this.ForceStateToProcess?.Invoke();
					return;
				}
				// Once any check URL has been seen, an expired timer queries the order status
				// instead of reporting a rejection.
				if (this.isCheckRequired == false && this.config.CheckPaymentUrlList != null)
				{
					foreach (var item in this.config.CheckPaymentUrlList)
					{
						if (url.Contains(item))
						{
							this.isCheckRequired = true;
							break;
						}
					}
				}

				// Return and fail URLs are caught as the page starts, so loading stops and the
				// outcome is handled without waiting for the page to finish.
				if (url.Contains(this.config.ReturnUrl) || url.Contains(this.config.FailUrl))
				{
					ForceWebViewStopLoading?.Invoke();
					OnPageFinished(url);
				}
				else
					this.ForceStateToProcess?.Invoke();
			}
		}
		
		public async void OnPageFinished(string url)
		{
			// A null URL becomes empty text so that the Contains checks below cannot throw.
			if (url == null)
				url = string.Empty;
			
			CancelTimerWebView();
			isPageLoading = false;
			
			if (isPaymentEnd)
			{
				ForceWebViewStopLoading?.Invoke();
				this.ForceStateToProcess?.Invoke();
				return;
			}
			
			if (url.Contains(this.config.ReturnUrl))
			{
				await PaymentFinish(true);
			}
			else if (url.Contains(this.config.FailUrl))
			{
				await PaymentFinish(false);
			}
			else
			{
				bool isHidden = false;
				if (this.config.HiddenUrlList != null)
				{
					foreach (var item in this.config.HiddenUrlList)
					{
						if (url.Contains(item))
						{
							isHidden = true;
							break;
						}
					}
				}
				if (isHidden == false)
				{
					// The web view is shown only if no new page started and the payment did not
					// end during the one-second wait, so quick redirects stay behind the process
					// state.
					await Task.Delay(1000);
					if (isPageLoading == false && isPaymentEnd == false)
						ForceStateToWebView?.Invoke();
				}
			}
		}

		private async void RunTimerWebView()
		{
			CancelTimerWebView();
			using (tWebView = new CancellationTokenSource())
			{
				try
				{
					await Task.Delay(40000, tWebView.Token);
				}
				catch
				{
					return;
				}
			}
			// If the 40 seconds pass without a page finishing, the payment is rejected unless a
			// check URL was seen; in that case the server status decides.
			if (this.isCheckRequired == false)
			{
				CancelTimerPaymentFlow();
				this.OnError?.Invoke("Платеж отклонен", false);
			}
			else if (isPaymentEnd == false)
			{
				await PaymentFinish();
			}
		}

		/// <summary>
		/// Cancelling first ends any pending RunTimerWebView delay, whose catch then returns
		/// without acting.
		/// </summary>
		private void CancelTimerWebView()
		{
			try
			{
				tWebView?.Cancel();
				tWebView?.Dispose();
			}
			catch
			{
				tWebView = null;
			}
			tWebView = null;
		}

		private async void RunTimerPaymentFlow()
		{
			using (tPaymentFlow = new CancellationTokenSource())
			{
				try
				{
					// The config timeout is in seconds, so 300 gives a 300000 ms delay. Zero uses
					// the AppConstant default, which is passed in milliseconds.
					await Task.Delay(this.config.TimeoutPaymentFlow == 0 ? AppConstant.CloudPayments.TimeoutPaymentFlow : this.config.TimeoutPaymentFlow * 1000, tPaymentFlow.Token);
				}
				catch
				{
					return;
				}
			}
			CancelTimerWebView();
			if (this.isCheckRequired == false)
			{
				CancelTimerPaymentFlow();
				this.OnError?.Invoke("Платеж отклонен", false);
			}
			else if (isPaymentEnd == false)
			{
				await PaymentFinish();
			}
		}

		/// <summary>
		/// Also stops web view loading and the page timer, so both timers end together.
		/// </summary>
		public void CancelTimerPaymentFlow()
		{
			ForceWebViewStopLoading?.Invoke();
			CancelTimerWebView();

			try
			{
				tPaymentFlow?.Cancel();
				tPaymentFlow?.Dispose();
			}
			catch
			{
				tPaymentFlow = null;
			}
			tPaymentFlow = null;
		}
	}
}
