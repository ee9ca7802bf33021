namespace DeliveryMobile
{
    /// <summary>
    /// Оплата картой через прокси Sberbank на сервере: тот же порядок, что у Tinkoff
    /// (register, страница оплаты в WebView, orderStatus), методы /api/1/sberbank/...
    /// </summary>
    public class SberbankHelper : TinkoffHelper
    {
        public SberbankHelper(string orderNum, decimal sum, string rebillId, bool isRecurrent, OrderRequest orderRequest)
            : base(orderNum, sum, rebillId, isRecurrent, orderRequest, "sberbank")
        {
        }
    }
}
