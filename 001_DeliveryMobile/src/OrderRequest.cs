/*
 * Body of an order submission, written with Newtonsoft.Json under camelCase keys. It names the
 * restaurant and delivery terminal and carries the customer and the order contents. It also holds
 * discount and bonus amounts with the bonus wallet payment list, and several string fields. More
 * fields come from the inherited OrderRequestCustomData.
 */
using System;
using System.Collections.Generic;
using static DeliveryMobile.ApiDeliveryWorker.Bonus;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    public class OrderRequest : OrderRequestCustomData
    {
        [JsonProperty(PropertyName = "restaurantId")]
        public string? RestaurantId { get; set; }

        [JsonProperty(PropertyName = "deliveryTerminalId")]
        public Guid? DeliveryTerminalId { get; set; }

        [JsonProperty(PropertyName = "customer")]
        public Customer? Customer { get; set; }

        [JsonProperty(PropertyName = "order")]
        public Order? Order { get; set; }

        [JsonProperty(PropertyName = "discount")]
        public decimal Discount { get; set; }

        [JsonProperty(PropertyName = "bonus")]
        public decimal Bonus { get; set; }

        [JsonProperty(PropertyName = "bonusPaymentList")]
        public List<WalletCodeInfo>? BonusPaymentList { get; set; }

        [JsonProperty(PropertyName = "isBonus")]
        public bool IsBonus { get; set; }

        [JsonProperty(PropertyName = "restoException")]
        public string? RestoException { get; set; }

        [JsonProperty(PropertyName = "requestSource")]
        public string? RequestSource { get; set; }

        /// <summary>
        /// Filled with the device's local time when the object is constructed, not when it is sent,
        /// and ends with the UTC offset from zzz, e.g. " +03:00" in that zone; a caller may
        /// overwrite it before sending.
        /// </summary>
        [JsonProperty(PropertyName = "clientDateNow")]
        public string? ClientDateNow { get; set; } = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss zzz}";
    }
}
