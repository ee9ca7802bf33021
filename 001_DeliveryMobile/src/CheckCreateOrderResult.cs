/*
 * Maps the server's JSON answer to a pre-creation order check, with each property bound to a
 * camel-case JSON name through Newtonsoft attributes. The nested type carries the terminal and
 * delivery time chosen for the address. Nullable properties mark values the server may leave out.
 * Value-typed ones such as OnlinePayTest and DeliveryDurationInMinutes fall back to false and 0
 * when absent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Результат проверки заказа сервером перед созданием. Непустой Problem запрещает отправку;
    /// сервер может заменить клиента, тип заказа и точку доставки.
    /// </summary>
    public class CheckCreateOrderResult
    {
        /// <summary>
        /// Ограничение доставки для адреса: точка, которая повезёт заказ, и время доставки
        /// </summary>
        public class DeliveryRestrictionInfo
        {
            /// <summary>
            /// Null when the server names no terminal for the address.
            /// </summary>
            [JsonProperty(PropertyName = "deliveryTerminalId")]
            public Guid? DeliveryTerminalId { get; set; }

            /// <summary>
            /// Whole minutes; 0 when the field is missing.
            /// </summary>
            [JsonProperty(PropertyName = "deliveryDurationInMinutes")]
            public int DeliveryDurationInMinutes { get; set; }
        }

        [JsonProperty(PropertyName = "resultState")]
        public ResultState ResultState { get; set; }

        [JsonProperty(PropertyName = "problem")]
        public string? Problem { get; set; }

        [JsonProperty(PropertyName = "deliveryRestriction")]
        public DeliveryRestrictionInfo? DeliveryRestriction { get; set; }

        [JsonProperty(PropertyName = "deliveryServiceProductInfo")]
        public DeliveryServiceProductInfo? DeliveryServiceProductInfo { get; set; }

        /// <summary>
        /// The service fee uses the same product-info shape as the delivery charge above.
        /// </summary>
        [JsonProperty(PropertyName = "serviceFeeProductInfo")]
        public DeliveryServiceProductInfo? ServiceFeeProductInfo { get; set; }

        [JsonProperty(PropertyName = "googlePayGateway")]
        public string? GooglePayGateway { get; set; }

        [JsonProperty(PropertyName = "googlePayMerchantId")]
        public string? GooglePayMerchantId { get; set; }

        /// <summary>
        /// Null means the field was absent, which is not the same as an empty list of allowed
        /// subtypes.
        /// </summary>
        [JsonProperty(PropertyName = "onlinePaySubtypeAvailableList")]
        public List<OnlinePaySubtypeEnum>? OnlinePaySubtypeAvailableList { get; set; }

        [JsonProperty(PropertyName = "onlinePayTest")]
        public bool OnlinePayTest { get; set; }

        /// <summary>
        /// When present, this customer replaces the client's own for the order.
        /// </summary>
        [JsonProperty(PropertyName = "customer")]
        public Customer? Customer { get; set; }

        [JsonProperty(PropertyName = "orderTypeId")]
        public Guid? OrderTypeId { get; set; }
    }
}
