namespace DeliveryMobile
{
    /// <summary>
    /// Оплата картой через прокси Ecommpay на сервере: тот же порядок, что у Tinkoff
    /// (register, страница оплаты в WebView, orderStatus), методы /api/1/ecommpay/...
    /// </summary>
    public class EcommpayHelper : TinkoffHelper
    {
        public EcommpayHelper(string orderNum, decimal sum, string rebillId, bool isRecurrent, OrderRequest orderRequest)
            : base(orderNum, sum, rebillId, isRecurrent, orderRequest, "ecommpay")
        {
        }
    }
}
