/*
 * Builds the order request by extending ApiDeliveryWorker.Request with extra keys for payment
 * method, delivery options, periodic orders and parent or child orders. Its two nested enums set
 * the period and deposit kind. OrderInfo imports HowTimesPeriodTypeEnum from here and returns
 * several of the same keys, so request and response fields line up by name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Поля запроса заказа сверх полей iiko: признаки оплаты, доставки и периодичности.
    /// </summary>
    public class OrderRequestCustomData : ApiDeliveryWorker.Request
    {
        /// <summary>
        /// Периодичность доставки; всё, кроме EveryTwoDays, показывается как ежедневная
        /// </summary>
        public enum HowTimesPeriodTypeEnum
        {
            /// <summary>
            /// None is 0, the default value of an enum property, so a newly created request has no
            /// period until EveryTwoDays is set.
            /// </summary>
            None = 0,
            EveryTwoDays = 1
        }

        /// <summary>
        /// Вид депозита; None не передаётся в запросе
        /// </summary>
        public enum DepositKindType
        {
            /// <summary>
            /// DepositKindType has only None, so DepositKind always holds None unless an integer
            /// value is cast to the enum.
            /// </summary>
            None = 0
        }

        /// <summary>
        /// An unset VerClient is written as 0.
        /// </summary>
        [JsonProperty(PropertyName = "verClient")]
        public int VerClient { get; set; }

        [JsonProperty(PropertyName = "isManualDeliveryDate")]
        public bool IsManualDeliveryDate { get; set; }

        [JsonProperty(PropertyName = "promoCode")]
        public string? PromoCode { get; set; }

        /// <summary>
        /// OnlinePayOrderId is a nullable string and IsOnlinePayConfirmed is a separate flag that
        /// defaults to false. Setting one does not change the other.
        /// </summary>
        [JsonProperty(PropertyName = "onlinePayOrderId")]
        public string? OnlinePayOrderId { get; set; }

        [JsonProperty(PropertyName = "isOnlinePayConfirmed")]
        public bool IsOnlinePayConfirmed { get; set; }

        [JsonProperty(PropertyName = "isGooglePay")]
        public bool IsGooglePay { get; set; }

        [JsonProperty(PropertyName = "isApplePay")]
        public bool IsApplePay { get; set; }

        /// <summary>
        /// TerminalAvailableList is nullable and stays null until a caller assigns a list.
        /// </summary>
        [JsonProperty(PropertyName = "terminalAvailableList")]
        public List<Guid>? TerminalAvailableList { get; set; }

        [JsonProperty(PropertyName = "noCall")]
        public bool NoCall { get; set; }

        [JsonProperty(PropertyName = "isSelfInside")]
        public bool IsSelfInside { get; set; }

        [JsonProperty(PropertyName = "customCheckFirst")]
        public string? CustomCheckFirst { get; set; }

        [JsonProperty(PropertyName = "customCheckSecond")]
        public string? CustomCheckSecond { get; set; }

        [JsonProperty(PropertyName = "contactlessDesc")]
        public string? ContactlessDesc { get; set; }

        [JsonProperty(PropertyName = "bookTable")]
        public string? BookTable { get; set; }

        [JsonProperty(PropertyName = "deliveryRestaurantName")]
        public string? DeliveryRestaurantName { get; set; }

        [JsonProperty(PropertyName = "customerAccessToken")]
        public string? CustomerAccessToken { get; set; }

        [JsonProperty(PropertyName = "traceData")]
        public string? TraceData { get; set; }

        [JsonProperty(PropertyName = "deliveryIntervalId")]
        public Guid? DeliveryIntervalId { get; set; }

        /// <summary>
        /// The same property exists in OrderInfo under the key howTimesPeriodType, so a value sent
        /// here can be read back from the server's order.
        /// </summary>
        [JsonProperty(PropertyName = "howTimesPeriodType")]
        public HowTimesPeriodTypeEnum HowTimesPeriodType { get; set; }

        [JsonProperty(PropertyName = "depositKind")]
        public DepositKindType DepositKind { get; set; }

        /// <summary>
        /// OrderCount, OrderDuration, IsChildOrder, ParentOrderNumber, ParentOrderId and DateSort
        /// use the same JSON keys as OrderInfo.
        /// </summary>
        [JsonProperty(PropertyName = "orderCount")]
        public int OrderCount { get; set; }

        [JsonProperty(PropertyName = "orderDuration")]
        public int OrderDuration { get; set; }

        [JsonProperty(PropertyName = "isChildOrder")]
        public bool IsChildOrder { get; set; }

        [JsonProperty(PropertyName = "parentOrderNumber")]
        public string? ParentOrderNumber { get; set; }

        [JsonProperty(PropertyName = "parentOrderId")]
        public Guid? ParentOrderId { get; set; }

        [JsonProperty(PropertyName = "dateSort")]
        public DateTime? DateSort { get; set; }
    }
}
