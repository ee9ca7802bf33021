namespace DeliveryMobile
{
    /// <summary>
    /// Оплата картой через прокси Bepaid на сервере: тот же порядок, что у Tinkoff
    /// (register, страница оплаты в WebView, orderStatus), методы /api/1/bepaid/...
    /// </summary>
    public class BepaidHelper : TinkoffHelper
    {
        public BepaidHelper(string orderNum, decimal sum, string rebillId, bool isRecurrent, OrderRequest orderRequest)
            : base(orderNum, sum, rebillId, isRecurrent, orderRequest, "bepaid")
        {
        }
    }
}
