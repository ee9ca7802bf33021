/*
 * Declares the members an online payment helper exposes: registration with an optional card hash,
 * callbacks for web page start and finish URLs, authorization with encrypted payment data,
 * finishing, refunding and attaching an order number. It reports back only through events, which
 * ask the host to load or stop a URL or switch between card, process and payment states, or signal
 * an error or completion.
 */
using System.Threading.Tasks;

namespace DeliveryMobile;

public interface IOnlinePayHelper
{

    void Register(string cardHash = null);
    Task<bool> FinishAuthorize(string encryptedPaymentData);
    void OnPageStarted(string url);
    void OnPageFinished(string url);
    /// <summary>
    /// result is optional and nullable, so callers can pass true, false or nothing.
    /// </summary>
    Task PaymentFinish(bool? result = null);
    Task<bool> RefundAsync(decimal sum);
    Task AddOrderNumberAsync(string iikoOrderNum);
    void CancelTimerPaymentFlow();
    event OnlinePayHelperEventList.EventOnError OnError;
    event OnlinePayHelperEventList.EventOnComplete OnComplete;
    event OnlinePayHelperEventList.EventForceWebViewLoadUrl ForceWebViewLoadUrl;
    event OnlinePayHelperEventList.EventForceWebViewStopLoading ForceWebViewStopLoading;
    event OnlinePayHelperEventList.EventForceStateToCard ForceStateToCard;
    event OnlinePayHelperEventList.EventForceStateToProcess ForceStateToProcess;
    event OnlinePayHelperEventList.EventForceStateToPayment ForceStateToWebView;
    bool IsCheckRequired { get; }
}
