using System.Collections.Generic;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Price that applies when the order type is in OrderTypeList; a null list never matches.
    /// </summary>
    public class PriceListOrderType
    {
        [JsonProperty(PropertyName = "price")]
        public decimal Price { get; init; }

        [JsonProperty(PropertyName = "orderTypeList")]
        public List<OrderTypeEnum>? OrderTypeList { get; init; }
    }
}
