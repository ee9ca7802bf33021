/*
 * Holds feedback display flags, isHide and isActionList, nested under a "deliveryMobile" JSON
 * object for Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Рассширение. Параметры для выставления отзыва на созданный заказ(OrderNewProgRez3).
    /// </summary>
    public class FeedbackCustom
    {
        [JsonProperty("deliveryMobile")]
        public DeliveryMobileItems DeliveryMobile { get; set; }

        /// <summary>
        /// Left null unless set, so the outer object can serialize with no nested flags.
        /// </summary>
        public class DeliveryMobileItems
        {
            [JsonProperty("isHide")]
            public bool IsHide { get; set; }

            [JsonProperty("isActionList")]
            public bool IsActionList { get; set; }
        }
    }
}
