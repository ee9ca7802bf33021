/*
 * One payment line of an order: an amount, its payment type, three flags about how the payment is
 * processed, and an additionalData string, each mapped to a camelCase JSON key.
 */
using Newtonsoft.Json;

namespace DeliveryMobile
{
    public class PaymentItem
    {
        [JsonProperty(PropertyName = "sum")]
        public decimal Sum { get; set; }

        [JsonProperty(PropertyName = "paymentType")]
        public PaymentType? PaymentType { get; set; }

        [JsonProperty(PropertyName = "isProcessedExternally")]
        public bool IsProcessedExternally { get; set; }

        [JsonProperty(PropertyName = "isPreliminary")]
        public bool IsPreliminary { get; set; }

        [JsonProperty(PropertyName = "isExternal")]
        public bool IsExternal { get; set; }

        [JsonProperty(PropertyName = "additionalData")]
        public string? AdditionalData { get; set; }
    }
}
