using System;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Сообщение из push-уведомления, хранимое в списке сообщений. Type - "news" или "order"
    /// (см. PushMessageType); для "order" заполнены OrderId, OrderState и OrderStatus.
    /// </summary>
    public class Message
    {
        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string? Type { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string? Title { get; set; }

        [JsonProperty(PropertyName = "body")]
        public string? Body { get; set; }

        [JsonProperty(PropertyName = "url")]
        public string? Url { get; set; }

        [JsonProperty(PropertyName = "date")]
        public DateTime Date { get; set; }

        [JsonProperty(PropertyName = "orderId")]
        public Guid? OrderId { get; set; }

        [JsonProperty(PropertyName = "orderState")]
        public ApiDeliveryWorker.State OrderState { get; set; }

        [JsonProperty(PropertyName = "orderStatus")]
        public string? OrderStatus { get; set; }
    }
}
