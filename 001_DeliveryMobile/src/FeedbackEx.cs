/*
 * Has the same JSON shape as FeedbackCustom, with isHide and isActionList under "deliveryMobile",
 * used when reading feedback.
 */
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Расширение. Параметры для получения отзыва по созданному заказу(OrderNewProgRez3).
    /// </summary>
    public class FeedbackEx
    {
        [JsonProperty("deliveryMobile")]
        public DeliveryMobileItems DeliveryMobile { get; set; }

        public class DeliveryMobileItems
        {
            [JsonProperty("isHide")]
            public bool IsHide { get; set; }

            [JsonProperty("isActionList")]
            public bool IsActionList { get; set; }
        }
    }
}
