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

    public static class PriceListOrderTypeExtensions
    {
        /// <summary>
        /// The first price whose OrderTypeList holds the order type; null when the list is null or
        /// none matches.
        /// </summary>
        public static PriceListOrderType GetPrice(this List<PriceListOrderType> priceList, OrderTypeEnum orderType)
        {
            return priceList?.Find(p => p.OrderTypeList != null && p.OrderTypeList.Contains(orderType));
        }
    }
}
