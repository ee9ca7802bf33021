/*
 * Holds one order as the server returns it, together with the nested DeliveryTerminalInfo for the
 * terminal that prepares it. Line items, payments, customer and address reuse the same classes as
 * the request side. The using static directive brings in HowTimesPeriodTypeEnum from
 * OrderRequestCustomData, so request and response share one enum. Many keys, such as noCall,
 * isSelfInside, customCheckFirst, orderCount and parentOrderId, match the request's keys, so one
 * order's settings can be read back under the same names they were sent with.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using static DeliveryMobile.OrderRequestCustomData;

namespace DeliveryMobile
{
    /// <summary>
    /// Заказ в том виде, в каком его возвращает сервер (номер, статус, суммы, состав, курьер).
    /// Address равен null у заказов самовывоза.
    /// </summary>
    public class OrderInfo
    {
        /// <summary>
        /// Точка, готовящая заказ
        /// </summary>
        public class DeliveryTerminalInfo
        {
            /// <summary>
            /// This Guid is not nullable, so if the key is missing on deserialization it keeps
            /// Guid.Empty instead of null.
            /// </summary>
            [JsonProperty(PropertyName = "deliveryTerminalId")]
            public Guid DeliveryTerminalId { get; set; }

            [JsonProperty(PropertyName = "restaurantName")]
            public string? RestaurantName { get; set; }
        }

        /// <summary>
        /// The key is nullable: if it is absent or null in the JSON, OrderId stays null.
        /// </summary>
        [JsonProperty(PropertyName = "orderId")]
        public Guid? OrderId { get; set; }

        [JsonProperty(PropertyName = "number")]
        public string? Number { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string? Status { get; set; }

        [JsonProperty(PropertyName = "organization")]
        public string? Organization { get; set; }

        /// <summary>
        /// Sum and Discount are plain decimals, so a missing key reads as 0, which looks the same
        /// as a real zero amount.
        /// </summary>
        [JsonProperty(PropertyName = "sum")]
        public decimal Sum { get; set; }

        [JsonProperty(PropertyName = "discount")]
        public decimal Discount { get; set; }

        [JsonProperty(PropertyName = "items")]
        public List<OrderItem>? Items { get; set; }

        [JsonProperty(PropertyName = "payments")]
        public List<PaymentItem>? Payments { get; set; }

        [JsonProperty(PropertyName = "customer")]
        public Customer? Customer { get; set; }

        [JsonProperty(PropertyName = "customerName")]
        public string? CustomerName { get; set; }

        [JsonProperty(PropertyName = "customerPhone")]
        public string? CustomerPhone { get; set; }

        [JsonProperty(PropertyName = "address")]
        public Address? Address { get; set; }

        [JsonProperty(PropertyName = "deliveryTerminal")]
        public DeliveryTerminalInfo? DeliveryTerminal { get; set; }

        /// <summary>
        /// All three dates are nullable, so code that sorts or displays orders by them must handle
        /// null.
        /// </summary>
        [JsonProperty(PropertyName = "createdTime")]
        public DateTime? CreatedTime { get; set; }

        [JsonProperty(PropertyName = "deliveryDate")]
        public DateTime? DeliveryDate { get; set; }

        [JsonProperty(PropertyName = "dateSort")]
        public DateTime? DateSort { get; set; }

        /// <summary>
        /// Ожидаемое время выполнения заказа в минутах
        /// </summary>
        [JsonProperty(PropertyName = "durationInMinutes")]
        public int? DurationInMinutes { get; set; }

        [JsonProperty(PropertyName = "customCheckFirst")]
        public string? CustomCheckFirst { get; set; }

        [JsonProperty(PropertyName = "customCheckSecond")]
        public string? CustomCheckSecond { get; set; }

        [JsonProperty(PropertyName = "deliveryIntervalId")]
        public Guid? DeliveryIntervalId { get; set; }

        /// <summary>
        /// This is the type declared in OrderRequestCustomData, so a missing key reads as None (0).
        /// </summary>
        [JsonProperty(PropertyName = "howTimesPeriodType")]
        public HowTimesPeriodTypeEnum HowTimesPeriodType { get; set; }

        [JsonProperty(PropertyName = "noCall")]
        public bool NoCall { get; set; }

        [JsonProperty(PropertyName = "isSelfInside")]
        public bool IsSelfInside { get; set; }

        [JsonProperty(PropertyName = "orderCount")]
        public int OrderCount { get; set; }

        [JsonProperty(PropertyName = "orderDuration")]
        public int OrderDuration { get; set; }

        /// <summary>
        /// IsChildOrder goes together with ParentOrderNumber and ParentOrderId, which link this
        /// order to another one. Both parent fields are nullable and may be empty on orders that
        /// are not child orders.
        /// </summary>
        [JsonProperty(PropertyName = "isChildOrder")]
        public bool IsChildOrder { get; set; }

        [JsonProperty(PropertyName = "parentOrderNumber")]
        public string? ParentOrderNumber { get; set; }

        [JsonProperty(PropertyName = "parentOrderId")]
        public Guid? ParentOrderId { get; set; }

        [JsonProperty(PropertyName = "isApplePay")]
        public bool IsApplePay { get; set; }

        [JsonProperty(PropertyName = "isGooglePay")]
        public bool IsGooglePay { get; set; }

        /// <summary>
        /// Both levels are nullable: CourierInfo itself and its Location, so callers must check
        /// each before reading the courier position.
        /// </summary>
        [JsonProperty(PropertyName = "courierInfo")]
        public OrderCourierInfo? CourierInfo { get; set; }
    }
}
