/*
 * Runs one card payment through a WebView for IOnlinePayHelper users, using the ApiTinkoffWorker
 * calls. Register gets a payment URL and Config, starts an overall payment timer and asks the UI
 * to load the page. OnPageStarted and OnPageFinished then match each URL against Config to decide
 * whether a status check is needed, whether a result page was reached, and whether to show the
 * WebView; a 40-second page timer restarts at every page start. Return URL, fail URL, timer expiry
 * or FinishAuthorize all lead to PaymentFinish, which queries order status and raises OnComplete
 * or OnError.
 */
using DeliveryMobile.Extensions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using static DeliveryMobile.OnlinePayHelperEventList;

namespace DeliveryMobile
{
    public class TinkoffHelper : IOnlinePayHelper
    {
        const string className = "TinkoffHelper";
        /// <summary>
        /// External id of the order, read fresh from orderRequest at each Register or
        /// FinishAuthorize and sent as orderId in the status query.
        /// </summary>
        string orderExId;
        /// <summary>
        /// Set from the register or authorize reply; PaymentFinish keeps it if already set and
        /// otherwise adopts the one in the status reply.
        /// </summary>
        string paymentId;
        /// <summary>
        /// Becomes true once any visited URL contains an entry of CheckPaymentUrlList; when a timer
        /// expires it decides between a status check (true) and reporting rejection (false).
        /// </summary>
        bool isCheckRequired;
        readonly string rebillId;
        readonly bool isRecurrent;
        /// <summary>
        /// Once set, page callbacks only stop loading and keep the process state shown.
        /// </summary>
        bool isPaymentEnd;

        public event EventOnError OnError;
        public event EventOnComplete OnComplete;
        /// <summary>
        /// The empty accessors discard handlers, so subscribing to this event stores nothing and
        /// nothing is ever called.
        /// </summary>
        public event EventForceStateToCard ForceStateToCard
        {
            add
            {
            }
            remove
            {
            }
        }
        public event EventForceWebViewStopLoading ForceWebViewStopLoading;
        public event EventForceWebViewLoadUrl ForceWebViewLoadUrl;
        public event EventForceStateToProcess ForceStateToProcess;
        public event EventForceStateToPayment ForceStateToWebView;

        public bool IsCheckRequired => isCheckRequired;

        readonly string orderNum;
        readonly decimal sum;
        OrderRequest orderRequest;
        ApiTinkoffWorker.Config config;
        readonly string provider;

        /// <summary>
        /// orderNum is cut to its first 32 characters, so a 40-character number keeps characters 0
        /// to 31; it must be non-null because Length is read directly. Event handlers must be
        /// attached before use, as the events are invoked without null checks.
        /// </summary>
        public TinkoffHelper(string orderNum, decimal sum, string rebillId, bool isRecurrent, OrderRequest orderRequest, string provider = "tinkoff")
        {
            if (orderNum.Length > 32)
                orderNum = orderNum.Substring(0, 32);
            this.orderNum = orderNum;
            this.sum = sum;
            this.rebillId = rebillId;
            this.isRecurrent = isRecurrent;
            this.orderRequest = orderRequest;
            this.provider = provider;
        }

        /// <summary>
        /// Resets the per-attempt state so a new attempt starts clean, then registers the payment.
        /// A null reply with a saved rebillId goes straight to a status check. Any other null
        /// reply, an error code above Success, a missing PaymentUrl or a missing Config stops the
        /// timers and raises OnError. Only a complete reply stores paymentId and config and starts
        /// the page flow.
        /// </summary>
        public async void Register(string cardHash = null)
        {
            this.orderExId = orderRequest.Order.ExternalId.ToString();
            this.paymentId = null;
            this.isPaymentEnd = false;
            this.isCheckRequired = false;

            // Phone and email come from app settings, not from the order.
            ApiTinkoffWorker.RegisterResponse response = await ApiTinkoffWorker.RegisterAsync(AppSettings.OwnerPhone, AppSettings.BonusSystem.Email, rebillId, isRecurrent, orderRequest, provider);

            if (response == null && rebillId.IsNotNull())
            {
                // не получилось с токеном, пробуем провести оплату вне DM
                await PaymentFinish();
                return;
            }
            else if (response == null || response.ErrorCode > ApiTinkoffWorker.ErrorCode.Success || response.PaymentUrl.IsNull() || response.Config == null)
            {
                CancelTimerPaymentFlow();
                // Uses a fixed message when there is no reply to take DisplayMessage from.
                OnError(response?.DisplayMessage ?? "Платеж банковской картой невозможен", isCall: false);
                return;
            }

            this.paymentId = response.PaymentId;
            // config must be set before any page callback runs, as they read its lists and URLs
            // directly.
            this.config = response.Config;

            // The overall timer starts before the page is requested, so a page that never loads
            // still times out.
            RunTimerPaymentFlow();

            string contentType = "application/json; charset=utf-8";

            ForceWebViewLoadUrl(response.PaymentUrl, null, contentType);
        }

        /// <summary>
        /// Submits encrypted payment data instead of using the WebView flow. isPaymentEnd is set
        /// first, so page callbacks arriving meanwhile only hold the process state. Returns false
        /// only for a reply whose error code is above Success; a null reply still goes on to a
        /// status check and returns true.
        /// </summary>
        public async Task<bool> FinishAuthorize(string encryptedPaymentData)
        {
            this.orderExId = orderRequest.Order.ExternalId.ToString();
            this.paymentId = null;
            this.isPaymentEnd = true;
            this.isCheckRequired = false;

            ForceStateToProcess();

            ApiTinkoffWorker.FinishAuthorizeResponse response = await ApiTinkoffWorker.FinishAuthorizeAsync(encryptedPaymentData, sum, orderRequest, provider);
            this.paymentId = response?.PaymentId;

            if (response != null && response.ErrorCode > ApiTinkoffWorker.ErrorCode.Success)
            {
                OnError(response?.DisplayMessage ?? "Платеж отклонен", isCall: false);
                return false;
            }

            await PaymentFinish();

            return true;
        }

        /// <summary>
        /// Settles the payment by asking the backend for order status. isComletePayment is sent as
        /// isComplete: true from the return URL, false from the fail URL, and null from the timers
        /// and the saved-card path. Both timers are cancelled and loading is stopped before the
        /// request, so neither timer fires during it.
        /// </summary>
        public async Task PaymentFinish(bool? isComletePayment = null)
        {
            this.isPaymentEnd = true;
            this.isCheckRequired = false;

            ForceStateToProcess();
            CancelTimerPaymentFlow();

            ApiTinkoffWorker.OrderStatusResponse response = await ApiTinkoffWorker.OrderStatusAsync(orderExId, paymentId, isComletePayment, orderRequest.DeliveryTerminalId, isRecurrent, provider);
            if (paymentId.IsNull())
                paymentId = response?.PaymentId;

            // No reply means the outcome is unknown, so OnComplete is raised with isConfirmed
            // false rather than OnError.
            if (response == null)
            {
                OnComplete(paymentId, isConfirmed: false);
            }
            else if (response.ErrorCode > ApiTinkoffWorker.ErrorCode.Success)
            {
                OnError(response?.DisplayMessage ?? "Платеж отклонен", isCall: false);
            }
            else
            {
                // A card is remembered only when the reply carries both RebillId and Pan and the
                // bonus system is active; the current pay type is recorded with it.
                if (response.RebillId.IsNotNull() && response.Pan.IsNotNull() && AppSettings.BonusSystem.IsActive)
                {
                    AppSettings.CardOnlineRebillIdLast = response.RebillId;
                    AppSettings.CardOnlinePanLast = response.Pan;
                    AppSettings.CardOnlineBankLast = AppConfig.External.OnlinePayType;
                }

                // When paying with a saved rebillId and no bank type has been recorded yet, the
                // current pay type is stored.
                if (rebillId.IsNotNull() && AppSettings.CardOnlineBankLast == OnlinePayType.None)
                {
                    AppSettings.CardOnlineBankLast = AppConfig.External.OnlinePayType;
                }

                OnComplete(paymentId, isConfirmed: true);
            }
        }

        /// <summary>
        /// Always returns true without contacting the backend.
        /// </summary>
        public async Task<bool> RefundAsync(decimal sum)
        {
            return true;
        }

        public async Task AddOrderNumberAsync(string orderNumber)
        {
        }

        /// <summary>
        /// True between a page start and its finish; the delayed step in OnPageFinished reads it so
        /// the WebView is not shown while a newer page is loading.
        /// </summary>
        bool isPageLoading;

        /// <summary>
        /// Runs at each navigation start. It restarts the page timer and records check URLs. A URL
        /// containing ReturnUrl or FailUrl stops loading and is handled as finished at once, so the
        /// result is acted on before that page renders. Every other page keeps the process state
        /// shown while it loads.
        /// </summary>
        public void OnPageStarted(string url)
        {
            isPageLoading = true;

            if (isPaymentEnd)
            {
                OnPageFinished(url);
                return;
            }

            RunTimerWebView();

            if (url.IsNull())
            {
                ForceStateToProcess();
                return;
            }

            // The flag only ever moves from false to true, so the scan is skipped once a check URL
            // has been seen.
            if (isCheckRequired == false)
            {
                if (config.CheckPaymentUrlList != null)
                {
                    foreach (string s in config.CheckPaymentUrlList)
                    {
                        if (url.Contains(s))
                        {
                            isCheckRequired = true;
                            break;
                        }
                    }
                }
            }

            if (url.Contains(config.ReturnUrl) || url.Contains(config.FailUrl))
            {
                ForceWebViewStopLoading();
                OnPageFinished(url);
                return;
            }

            ForceStateToProcess();
        }

        /// <summary>
        /// Decides what a finished page means. ReturnUrl is checked before FailUrl, so a URL
        /// containing both counts as a success. Pages matching HiddenUrlList stay behind the
        /// process state; other pages are shown after a one-second wait unless a new load began or
        /// the payment ended meanwhile.
        /// </summary>
        public async void OnPageFinished(string url)
        {
            // An empty string lets the Contains checks below run without a null check.
            if (url == null) url = string.Empty;

            CancelTimerWebView();

            isPageLoading = false;

            if (isPaymentEnd)
            {
                ForceWebViewStopLoading();
                ForceStateToProcess();
                return;
            }

            if (isCheckRequired == false)
            {
                if (config.CheckPaymentUrlList != null)
                {
                    foreach (string s in config.CheckPaymentUrlList)
                    {
                        if (url.Contains(s))
                        {
                            isCheckRequired = true;
                            break;
                        }
                    }
                }
            }

            if (url.Contains(config.ReturnUrl))
            {
                await PaymentFinish(isComletePayment: true);

                return;
            }
            else if (url.Contains(config.FailUrl))
            {
                await PaymentFinish(isComletePayment: false);

                return;
            }

            bool isHidden = false;

            if (config.HiddenUrlList != null)
            {
                foreach (string s in config.HiddenUrlList)
                {
                    if (url.Contains(s))
                    {
                        isHidden = true;
                        break;
                    }
                }
            }

            if (isHidden == false)
            {
                // небольшая пауза на случай если PageFinished undefined, но
                // PageStarted по каким-то причинам не был вызван, иначе получится "залипание"
                await Task.Delay(1000);

                if (!isPageLoading && !isPaymentEnd)
                    ForceStateToWebView();
            }
        }

        CancellationTokenSource tWebView;

        /// <summary>
        /// Gives each page 40000 ms to finish; a cancellation before then ends it silently through
        /// the catch. On expiry, if no check URL was seen, the payment is reported rejected;
        /// otherwise a status check runs unless the payment has already ended.
        /// </summary>
        async void RunTimerWebView()
        {
            CancelTimerWebView();
            
            // The field holds this source while waiting; the using then disposes it, and the
            // disposed object stays in the field until CancelTimerWebView clears it.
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

            if (isCheckRequired == false)
            {
                CancelTimerPaymentFlow();
                OnError("Платеж отклонен", isCall: false);
            }
            else if (isPaymentEnd == false)
            {
                await PaymentFinish();
            }
        }

        /// <summary>
        /// Cancel on a source the using has already disposed throws ObjectDisposedException; the
        /// catch absorbs it, and finally always leaves the field null.
        /// </summary>
        void CancelTimerWebView()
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
            finally
            {
                tWebView = null;
            }
        }

        CancellationTokenSource tPaymentFlow;

        /// <summary>
        /// Bounds the whole payment at config.TimeoutPaymentFlow times 1000 ms (300 gives 300000
        /// ms), or at AppConstant.Tinkoff.TimeoutPaymentFlow taken as milliseconds when the config
        /// value is 0. On expiry it stops the page timer, then acts as the page timer does.
        /// </summary>
        async void RunTimerPaymentFlow()
        {
            using (tPaymentFlow = new CancellationTokenSource())
            {
                try
                {
                    await Task.Delay(config.TimeoutPaymentFlow == 0 ? AppConstant.Tinkoff.TimeoutPaymentFlow : config.TimeoutPaymentFlow * 1000, tPaymentFlow.Token);
                }
                catch
                {
                    return;
                }
            }
            CancelTimerWebView();

            if (isCheckRequired == false)
            {
                CancelTimerPaymentFlow();
                OnError("Платеж отклонен", isCall: false);
            }
            else if (isPaymentEnd == false)
            {
                await PaymentFinish();
            }
        }

        /// <summary>
        /// Callable from outside the class; besides the payment timer it stops WebView loading and
        /// the page timer, so each error path that calls it leaves no timer running.
        /// </summary>
        public void CancelTimerPaymentFlow()
        {
            ForceWebViewStopLoading();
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
            finally
            {
                tPaymentFlow = null;
            }
        }
    }
}
