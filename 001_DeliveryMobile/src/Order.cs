/*
 * A JSON data holder for the "order" block of an order request. Newtonsoft attributes map each
 * property to a camelCase key. The order's lines, payments and delivery address nest inside as
 * OrderItem, PaymentItem and Address objects. The class has no logic: callers fill the properties
 * and the serializer writes them out.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Блок "order" запроса заказа (формат iiko). Date - строка "yyyy-MM-dd HH:mm:ss zzz".
    /// </summary>
    public class Order
    {
        /// <summary>
        /// Идентификатор заказа, созданный клиентом
        /// </summary>
        [JsonProperty(PropertyName = "externalId")]
        public Guid? ExternalId { get; set; }

        /// <summary>
        /// Date is plain text that is sent exactly as the caller formatted it, while DateCreate is
        /// a DateTime, which Newtonsoft writes in its own date format.
        /// </summary>
        [JsonProperty(PropertyName = "date")]
        public string? Date { get; set; }

        [JsonProperty(PropertyName = "dateCreate")]
        public DateTime DateCreate { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string? Phone { get; set; }

        /// <summary>
        /// Non-nullable numbers and flags are never absent from the JSON: when left unset they are
        /// written as 0 or false.
        /// </summary>
        [JsonProperty(PropertyName = "fullSum")]
        public decimal FullSum { get; set; }

        [JsonProperty(PropertyName = "items")]
        public List<OrderItem>? Items { get; set; }

        [JsonProperty(PropertyName = "paymentItems")]
        public List<PaymentItem>? PaymentItems { get; set; }

        [JsonProperty(PropertyName = "isSelfService")]
        public bool IsSelfService { get; set; }

        /// <summary>
        /// Код типа заказа из <see cref="DeliveryMobile.OrderType"/>
        /// </summary>
        [JsonProperty(PropertyName = "orderType")]
        public int OrderType { get; set; }

        /// <summary>
        /// OrderTypeId, DeliveryTerminalId, Address and the lists are nullable and stay null until
        /// a caller sets them.
        /// </summary>
        [JsonProperty(PropertyName = "orderTypeId")]
        public Guid? OrderTypeId { get; set; }

        [JsonProperty(PropertyName = "personsCount")]
        public int PersonsCount { get; set; }

        [JsonProperty(PropertyName = "deliveryTerminalId")]
        public Guid? DeliveryTerminalId { get; set; }

        [JsonProperty(PropertyName = "address")]
        public Address? Address { get; set; }

        [JsonProperty(PropertyName = "comment")]
        public string? Comment { get; set; }

        /// <summary>
        /// Комментарий клиента без служебных добавлений
        /// </summary>
        [JsonProperty(PropertyName = "commentOriginal")]
        public string? CommentOriginal { get; set; }

        [JsonProperty(PropertyName = "pointOfSaleGroupName")]
        public string? PointOfSaleGroupName { get; set; }
    }
}
