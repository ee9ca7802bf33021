/*
 * Declares only nested delegate types, with no events or shared state: callbacks that force a
 * card, payment or process state, report completion with a pay id or an error, and load or stop a
 * web view.
 */
namespace DeliveryMobile
{

    public class OnlinePayHelperEventList
    {

        public delegate void EventForceStateToCard(string message = null);
        public delegate void EventForceStateToPayment();
        public delegate void EventForceStateToProcess();
        public delegate void EventOnComplete(string payId, bool isConfirmed);
        public delegate void EventOnError(string message, bool isCall = false);
        public delegate void EventForceWebViewLoadUrl(string url, string body = null, string contentType = null);
        public delegate void EventForceWebViewStopLoading();

    }
}
