using System;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Товар-услуга (доставка или сервисный сбор), который сервер добавляет к заказу отдельной
    /// строкой на сумму ProductSum.
    /// </summary>
    public class DeliveryServiceProductInfo
    {
        [JsonProperty(PropertyName = "productId")]
        public Guid ProductId { get; set; }

        [JsonProperty(PropertyName = "productCode")]
        public string? ProductCode { get; set; }

        [JsonProperty(PropertyName = "productCategory")]
        public string? ProductCategory { get; set; }

        [JsonProperty(PropertyName = "productName")]
        public string? ProductName { get; set; }

        [JsonProperty(PropertyName = "productSum")]
        public decimal ProductSum { get; set; }
    }
}
