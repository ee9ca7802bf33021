namespace DeliveryMobile
{
    /// <summary>
    /// Оплата картой через прокси YandexKassa на сервере: тот же порядок, что у Tinkoff
    /// (register, страница оплаты в WebView, orderStatus), методы /api/1/yandexkassa/...
    /// </summary>
    public class YandexKassaHelper : TinkoffHelper
    {
        public YandexKassaHelper(string orderNum, decimal sum, string rebillId, bool isRecurrent, OrderRequest orderRequest)
            : base(orderNum, sum, rebillId, isRecurrent, orderRequest, "yandexkassa")
        {
        }
    }
}
