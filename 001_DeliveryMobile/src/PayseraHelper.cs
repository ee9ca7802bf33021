namespace DeliveryMobile
{
    /// <summary>
    /// Оплата картой через прокси Paysera на сервере: тот же порядок, что у Tinkoff
    /// (register, страница оплаты в WebView, orderStatus), методы /api/1/paysera/...
    /// </summary>
    public class PayseraHelper : TinkoffHelper
    {
        public PayseraHelper(string orderNum, decimal sum, string rebillId, bool isRecurrent, OrderRequest orderRequest)
            : base(orderNum, sum, rebillId, isRecurrent, orderRequest, "paysera")
        {
        }
    }
}
