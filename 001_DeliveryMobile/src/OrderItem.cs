/*
 * One order line with its nested OrderItemModifier list. The same class serves in Order.Items for
 * requests and in OrderInfo.Items for responses. Fields map to JSON keys through Newtonsoft
 * attributes, and the class has no logic of its own.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Строка заказа (формат iiko). Sum - сумма строки без модификаторов, Discount - скидка из
    /// расчета лояльности.
    /// </summary>
    public class OrderItem
    {
        /// <summary>
        /// Идентификатор товара
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Идентификатор строки заказа (строки корзины)
        /// </summary>
        [JsonProperty(PropertyName = "orderItemId")]
        public Guid OrderItemId { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string? Code { get; set; }

        [JsonProperty(PropertyName = "category")]
        public string? Category { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string? Name { get; set; }

        /// <summary>
        /// Amount is a decimal, not an int, so the type also allows fractional quantities.
        /// GetModifierStr formats quantities with "0" and rounds them to whole numbers for display.
        /// </summary>
        [JsonProperty(PropertyName = "amount")]
        public decimal Amount { get; set; }

        [JsonProperty(PropertyName = "sum")]
        public decimal Sum { get; set; }

        [JsonProperty(PropertyName = "discount")]
        public decimal Discount { get; set; }

        /// <summary>
        /// Modifiers may be null. GetModifierStr returns an empty string for a null list, so this
        /// property can be passed to it without a check.
        /// </summary>
        [JsonProperty(PropertyName = "modifiers")]
        public List<OrderItemModifier>? Modifiers { get; set; }

        /// <summary>
        /// IsServiceFee and IsDeliveryService mark lines that are charges rather than dishes. Both
        /// default to false when the key is missing.
        /// </summary>
        [JsonProperty(PropertyName = "isServiceFee")]
        public bool IsServiceFee { get; set; }

        [JsonProperty(PropertyName = "isDeliveryService")]
        public bool IsDeliveryService { get; set; }

        /// <summary>
        /// VatCode is nullable, so a missing key gives null rather than 0.
        /// </summary>
        [JsonProperty(PropertyName = "vatCode")]
        public int? VatCode { get; set; }

        [JsonProperty(PropertyName = "kodIkpu")]
        public string? KodIkpu { get; set; }

        [JsonProperty(PropertyName = "packageCode")]
        public string? PackageCode { get; set; }
    }
}
