/*
 * Wraps one order in the local history list, pairing the request the app built (OrderRequest) with
 * the server's answer (OrderInfo) once one has been received. Many display properties choose their
 * source by the same rule: the request while OrderInfo is null or State is New, otherwise the
 * server data. UpdateSavedProperties replaces OrderInfo, carries over the creation time and the
 * customer when the new answer lacks them, and rebuilds the cached item and payment strings that
 * are stored with the JSON. The static GetState and GetStatus translate server status text into
 * the State enum and that enum into display text.
 */
using Android.Graphics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using static Android.Graphics.ColorSpace;
using static Android.Print.PrintAttributes;
using static Android.Provider.ContactsContract;
using static Android.Provider.Telephony;
using static DeliveryMobile.OrderRequestCustomData;

namespace DeliveryMobile
{
    public class History
    {
        /// <summary>
        /// Kind separates real order entries from a footer entry; it is excluded from JSON and both
        /// constructors set Order, so a Footer value has to be given in an object initializer.
        /// </summary>
        public enum HistoryKind
        {
            Order,
            Footer
        }

        /// <summary>
        /// Тип записи истории
        /// </summary>
        [JsonIgnore]
        public History.HistoryKind Kind { get; init; }

        /// <summary>
        /// Локальный идентификатор заказа
        /// </summary>
        [JsonProperty("localId")]
        public Guid LocalId { get; set; }

        /// <summary>
        /// Информация о заказе с сервера (если отправлен)
        /// </summary>
        [JsonProperty("orderInfo")]
        public OrderInfo? OrderInfo { get; set; }

        /// <summary>
        /// Заказ
        /// </summary>
        [JsonProperty("orderRequest")]
        public OrderRequest OrderRequest { get; private set; }

        /// <summary>
        /// Состав заказа
        /// </summary>
        [JsonProperty("orderItemString")]
        public string OrderItemString { get; private set; }

        /// <summary>
        /// Тип оплаты
        /// </summary>
        [JsonProperty("paymentTypeString")]
        public string PaymentTypeString { get; private set; }

        /// <summary>
        /// Отзыв клиента о визите
        /// </summary>
        [JsonProperty("opinion")]
        public ReviewOrderOpinion? Opinion { get; set; }


        /// <summary>
        /// Состав заказа
        /// </summary>
        [JsonIgnore]
        public List<OrderItem> OrderItemList
        {
            get
            {
                // Server items are used only once OrderInfo exists and the state has moved past
                // New; a sent order still in New shows what the user put in the request.
                var list = OrderInfo != null
                           && State != ApiDeliveryWorker.State.New
                            ? OrderInfo.Items
                            : OrderRequest.Order.Items;

                // A missing list becomes a new empty list so callers can enumerate without a null
                // check; that list is not stored back, so adding to it changes nothing.
                if (list == null)
                {
                    list = new List<OrderItem>();                    
                }

                return list;
            }
        }

        /// <summary>
        /// Результирующая платежная информация по заказу
        /// </summary>
        [JsonIgnore]
        public List<PaymentItem> PaymentItemList
        {
            get
            {                
                // Same source rule as OrderItemList, but the chosen list is returned as it is,
                // with no empty-list substitute.
                return OrderInfo == null ||
                       State == ApiDeliveryWorker.State.New
                        ? OrderRequest.Order.PaymentItems
                        : OrderInfo.Payments;                
            }
        }


        /// <summary>
        /// Обновить модель заказа с информацией о нем
        /// </summary>
        public void UpdateSavedProperties(OrderInfo? orderInfo)
        { 
            // The old customer is kept only when the new info has none, and it is copied with
            // GetCopy before OrderInfo is overwritten below.
            Customer? customerOld = null;
            if (orderInfo?.Customer == null)
            {
                customerOld = OrderInfo?.Customer?.GetCopy();
            }

            // Captured before the overwrite: the earlier server creation time wins, otherwise the
            // request's DateCreate; it is then put onto the new info so the creation time stays
            // the same across refreshes.
            var createdTime = OrderInfo?.CreatedTime ?? OrderRequest?.Order?.DateCreate;

            this.OrderInfo = orderInfo;

            if (this.OrderInfo != null
                && createdTime is not null)
            {
                this.OrderInfo.CreatedTime = createdTime;
            }


            // The saved customer is restored only onto a non-null new info; passing null clears
            // OrderInfo entirely and the order counts as local again (IsLocal).
            if (this.OrderInfo != null
            && customerOld != null)
            {
                if (orderInfo?.Customer == null)
                {
                    this.OrderInfo.Customer = customerOld;
                }
            }

            // The cached strings are rebuilt after OrderInfo changes because they read the server
            // info first and only fall back to the request.
            OrderItemString = GetOrderItemString();
            PaymentTypeString = GetPaymentTypeString();

            // Any non-null server answer sets the global AppSettings.OwnerIsAccepted flag; a null
            // answer leaves it as it was.
            if (orderInfo != null)
            {
                // Если статус после отправки был получен, значит владелец принял заказ
                AppSettings.OwnerIsAccepted = true;
            }
        }

        /// <summary>
        /// Номер заказа
        /// </summary>
        [JsonIgnore]
        public string Number => OrderInfo?.Number ?? string.Empty;

        /// <summary>
        /// Наименование
        /// </summary>
        [JsonIgnore]
        public string Name
        {
            get
            {
                // Without server info the order is shown as new; with it, as "Заказ №" plus
                // Number, which is empty when the server gave no number, giving just "Заказ №".
                if (OrderInfo == null)
                {
                    return "Новый заказ";
                }
                else
                {
                    return "Заказ №" + Number;
                }
            }
        }

        /// <summary>
        /// Сумма с учетом скидки
        /// </summary>
        [JsonIgnore]
        public decimal SumWithDiscount => Sum - Discount;

        /// <summary>
        /// Сумма (без учета скидки)
        /// </summary>
        [JsonIgnore]
        public decimal Sum => OrderInfo == null || State == ApiDeliveryWorker.State.New
                              ? OrderRequest.Order.FullSum
                              : OrderInfo.Sum;

        /// <summary>
        /// Дата создания заказа
        /// </summary>
        [JsonIgnore]
        public DateTime DateCreate => OrderInfo == null
                                      || State == ApiDeliveryWorker.State.New
                                      || OrderInfo.CreatedTime == null
                                      ? OrderRequest.Order.DateCreate
                                      : OrderInfo.CreatedTime.Value;

        /// <summary>
        /// Дата создания заказа (строка)
        /// </summary>
        [JsonIgnore]
        public string DateCreateStr
        {
            get
            {
                // DateTime.MinValue stands for no date; DateCreate already falls back to the
                // request when the server's CreatedTime is null, so this text appears only if the
                // request's date is MinValue too.
                if (DateCreate > DateTime.MinValue)
                {
                    // Creation time is shown with seconds, unlike the delivery date string.
                    return DateCreate.ToString("dd.MM.yyyy HH:mm:ss");
                }
                else
                {
                    return "Не определена";
                }
            }
        }

        /// <summary>
        /// Дата доставки
        /// </summary>
        [JsonIgnore]
        public DateTime DateDelivery
        {
            get
            {
                // The server delivery date wins whenever present, regardless of State.
                if (OrderInfo?.DeliveryDate is not null)
                {
                    return OrderInfo.DeliveryDate.Value;
                }
                else
                {
                    // The request keeps the delivery date as text; it is parsed with the current
                    // culture, and a null or unparseable value yields MinValue, which
                    // DateDeliveryStr shows as "Не определена".
                    if (!DateTime.TryParse(OrderRequest.Order.Date, out DateTime date))
                    {
                        return DateTime.MinValue;
                    }
                    else
                    {
                        return date;
                    }
                }
            }
        }

        /// <summary>
        /// Дата доставки (строка)
        /// </summary>
        [JsonIgnore]
        public string DateDeliveryStr
        {
            get
            {
                if (DateDelivery > DateTime.MinValue)
                {
                    return DateDelivery.ToString("dd.MM.yyyy HH:mm");
                }
                else
                {
                    return "Не определена";
                }
            }
        }

        /// <summary>
        /// Получатель
        /// </summary>
        [JsonIgnore]
        public string Recipient
        {
            get
            {
                // Request data is used until the server info has a customer; for example name "A"
                // and phone "123" render as "A (123)".
                if (OrderInfo == null
                    || State == ApiDeliveryWorker.State.New
                    || OrderInfo.Customer == null)
                {
                    return $"{this.OrderRequest.Customer?.Name} ({this.OrderRequest.Order?.Phone})";
                }
                else
                {
                    // The server's CustomerName and CustomerPhone take priority over the nested
                    // Customer's Name and Phone, each falling back on its own.
                    return $"{this.OrderInfo.CustomerName ?? this.OrderInfo.Customer.Name} ({this.OrderInfo.CustomerPhone ?? this.OrderInfo.Customer.Phone})";
                }
            }
        }

        /// <summary>
        /// Самовывоз
        /// </summary>
        [JsonIgnore]
        public bool IsSelfService
        {
            get
            {
                // From the server, self-service is inferred from the absence of a delivery address
                // rather than read from a flag.
                return OrderInfo == null 
                       || State == ApiDeliveryWorker.State.New
                    ? OrderRequest.Order.IsSelfService
                    : OrderInfo.Address == null;
            }
        }
        
        /// <summary>
        /// Адрес доставки
        /// </summary>
        [JsonIgnore]
        public string? AddressName
        {
            get
            {
                // Both sources format the address through GetName(true, true).
                return OrderInfo == null
                       || State == ApiDeliveryWorker.State.New
                       ? OrderRequest.Order.Address.GetName(true, true)
                       : OrderInfo.Address.GetName(true, true);
            }
        }

        /// <summary>
        /// Идентификатор терминала для доставки
        /// </summary>
        [JsonIgnore]
        public Guid? DeliveryTerminalId
        {
            get
            {                
                // Falls back to the request's terminal also when the server info carries no
                // DeliveryTerminal.
                return OrderInfo == null
                       || OrderInfo.DeliveryTerminal == null
                       || State == ApiDeliveryWorker.State.New
                       ? OrderRequest.DeliveryTerminalId
                       : OrderInfo.DeliveryTerminal.DeliveryTerminalId;
            }
        }

        /// <summary>
        /// Наименование терминала для доставки
        /// </summary>
        [JsonIgnore]
        public string? DeliveryTerminalName
        {
            get
            {
                // Uses the same condition as DeliveryTerminalId, so the terminal name and id
                // always come from one source.
                return OrderInfo == null
                       || OrderInfo.DeliveryTerminal == null
                       || State == ApiDeliveryWorker.State.New
                       ? OrderRequest.DeliveryRestaurantName
                       : OrderInfo.DeliveryTerminal.RestaurantName;
            }
        }

        /// <summary>
        /// Комментарий
        /// </summary>
        [JsonIgnore]
        public string Comment
        {
            get
            {                
                // The comment always comes from the request's original text, never from server
                // data.
                return OrderRequest.Order.CommentOriginal;                             
            }
        }

        /// <summary>
        ///  Скидка
        /// </summary>
        [JsonIgnore]
        public decimal Discount
        {
            get
            {
                // Discount follows the same source rule as Sum, so SumWithDiscount subtracts
                // values from one source; for example Sum 1000 and Discount 150 give 850.
                return OrderInfo == null || State == ApiDeliveryWorker.State.New
                    ? OrderRequest.Discount
                    : OrderInfo.Discount;
            }
        }

        /// <summary>
        /// Нет звоноков
        /// </summary>
        [JsonIgnore]
        public bool NoCall => OrderRequest.NoCall;


        /// <summary>
        /// Выпечка и свежая выпечка
        /// </summary>
        [JsonIgnore]
        public bool IsSelfInside => OrderRequest.IsSelfInside;

        /// <summary>
        ///  Периодичность доставки
        /// </summary>
        [JsonIgnore]
        private HowTimesPeriodTypeEnum HowTimesPeriodType
        {
            get
            {
                return OrderInfo == null || State == ApiDeliveryWorker.State.New
                               ? OrderRequest.HowTimesPeriodType
                               : OrderInfo.HowTimesPeriodType;
            }
        }

       
        /// <summary>
        /// Идентификатор выбранного интервала доставки
        /// </summary>
        [JsonIgnore]
        public Guid? DeliveryIntervalId
        {
            get
            {
                // Server interval id first, regardless of State, then the request's.
                return OrderInfo?.DeliveryIntervalId
                        ?? OrderRequest?.DeliveryIntervalId;                
            }
        }

        /// <summary>
        /// Доставка регулярная между днями
        /// </summary>
        [JsonIgnore]
        public string HowTimesPeriodTypeStr
        {
            get
            {
                // Only EveryTwoDays gets its own text; every other period value reads as daily.
                return HowTimesPeriodType == HowTimesPeriodTypeEnum.EveryTwoDays
                    ? "Раз в два дня"
                    : "Ежедневно";
            }

        }

        /// <summary>
        /// Количество заказа
        /// </summary>
        [JsonIgnore]
        public int OrderCount => OrderRequest?.OrderCount ?? 0;

        /// <summary>
        /// Длительность заказа
        /// </summary>
        [JsonIgnore]
        public int OrderDuration => OrderRequest?.OrderDuration ?? 0;

        /// <summary>
        /// Заказ является дочерним
        /// </summary>
        [JsonIgnore]
        public bool IsChildOrder => OrderInfo?.IsChildOrder ?? OrderRequest?.IsChildOrder ?? false;

        /// <summary>
        /// Номер родительского заказа
        /// </summary>
        [JsonIgnore]
        public string? ParentOrderNumber => OrderRequest?.ParentOrderNumber;

        /// <summary>
        /// Идентификатор родительского заказа
        /// </summary>
        [JsonIgnore]
        public Guid? ParentOrderId => OrderRequest?.ParentOrderId;

        /// <summary>
        /// Пользовательский чек за первый период времени
        /// </summary>        
        [JsonIgnore]
        public string? CustomCheckFirst => OrderRequest?.CustomCheckFirst;

        /// <summary>
        /// Пользовательский чек за все остальное время
        /// </summary>        
        [JsonIgnore]
        public string? CustomCheckSecond => OrderRequest?.CustomCheckSecond;

        /// <summary>
        /// Дата для сортировки
        /// </summary>
        public DateTime DateSort => OrderInfo?.DateSort ?? OrderRequest?.DateSort ?? OrderRequest?.Order.DateCreate ?? DateTime.MinValue;

        /// <summary>
        /// Заказ является локальным (еще не отправлен или с момента его отправки не удалось взять информацию с сервера)
        /// </summary>
        [JsonIgnore]
        public bool IsLocal => OrderInfo == null;

        /// <summary>
        /// Идентификатор заказа
        /// </summary>
        [JsonIgnore]
        public Guid? OrderId => OrderInfo?.OrderId
                                ?? OrderRequest?.Order?.ExternalId
                                ?? OrderIdSaved;

        /// <summary>
        /// Persisted under "orderId"; OrderId uses it as the last fallback after the server OrderId
        /// and the request's ExternalId.
        /// </summary>
        [JsonProperty("orderId")]
        public Guid OrderIdSaved { get; private set; }


        [JsonProperty("state")]
        private ApiDeliveryWorker.State StatePrivate { get; set; }

        /// <summary>
        /// Статус заказа
        /// </summary>
        public ApiDeliveryWorker.State State { get; set; }

        /// <summary>
        /// Статус заказа (строка)
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }


        private string GetOrderItemString()
        {
            var itemString = string.Empty;
            var list = OrderInfo?.Items;
            // Items come from the server info when it has at least one, otherwise from the
            // request; unlike OrderItemList this choice ignores State.
            if (list != null && list.Count > 0)
            {
                int itemNumber = 0;
                foreach (var item in OrderInfo!.Items!)
                {
                    itemNumber++;
                    // Entries are joined with CRLF: a separator goes before every name but the
                    // first.
                    if (!string.IsNullOrEmpty(itemString))
                    {
                        itemString += "\r\n";
                    }
                    itemString += item.Name;
                    // For the "befit" app type only names are listed, with no quantity and no
                    // cut-off.
                    if (AppConfig.AppType != "befit")
                    {
                        // Up to 8 items get " (N шт)" with the amount formatted as a whole number;
                        // on the 9th the name is followed by "..." and the loop stops, so 12 items
                        // give 9 lines.
                        if (itemNumber <= 8)
                        {
                            itemString += $" ({item.Amount:0} {"шт"})";                            
                        }
                        else
                        {
                            itemString += "...";
                            break;
                        }
                        
                    }                    
                }
            }
            else
            {
                // The request's items get the same formatting when the server has none.
                list = OrderRequest.Order.Items;
                if (list != null && list.Count > 0)
                {
                    int itemNumber = 0;
                    foreach (var item in OrderRequest.Order.Items)
                    {
                        itemNumber++;
                        if (!string.IsNullOrEmpty(itemString))
                        {
                            itemString += "\r\n";
                        }
                        itemString += item.Name;
                        if (AppConfig.AppType != "befit")
                        {
                            if (itemNumber <= 8)
                            {
                                itemString += $" ({item.Amount:0} {"шт"})";                                
                            }
                            else
                            {
                                itemString += "...";
                                break;
                            }
                        }
                    }
                }
            }
            // Empty when neither source has items.
            return itemString;
        }

        private string GetPaymentTypeString()
        {
            var onlinePayTypeCode = AppConfig.External.OnlinePayTypeCode;
            var paymentTypeString = string.Empty;
            var list = OrderInfo?.Payments;
            if (list != null
                && list.Count > 0)
            {
                foreach (var payment in OrderInfo!.Payments!)
                {
                    // Payment type names are joined with ", ".
                    if (!string.IsNullOrEmpty(paymentTypeString))
                    {
                        paymentTypeString += ", ";
                    }
                    paymentTypeString += payment.PaymentType.Name;
                    // Codes are compared case-insensitively by lowering both sides; on a match the
                    // Apple Pay suffix is appended if that flag is set, otherwise the Google Pay
                    // one, so at most one suffix is added per payment.
                    if (payment.PaymentType?.Code?.ToLower() == onlinePayTypeCode?.ToLower())
                    {
                        if (OrderInfo.IsApplePay)
                        {
                            paymentTypeString += " (\uF8FFPay)";
                        }
                        else if (OrderInfo.IsGooglePay)
                        {
                            paymentTypeString += " (Google Pay)";
                        }
                    }                    
                }
            }
            else
            {
                // Without server payments the request's payment items are used, and the wallet
                // flags are read from the request instead.
                list = OrderRequest?.Order.PaymentItems;
                if (list != null
                    && list.Count > 0)
                {
                    foreach (var payment in OrderRequest.Order.PaymentItems)
                    {
                        if (!string.IsNullOrEmpty(paymentTypeString))
                        {
                            paymentTypeString += ", ";
                        }
                        paymentTypeString += payment.PaymentType.Name;
                        if (payment.PaymentType?.Code?.ToLower() == onlinePayTypeCode?.ToLower())
                        {
                            if (OrderRequest.IsApplePay)
                            {
                                paymentTypeString += " (\uF8FFPay)";
                            }
                            else if (OrderRequest.IsGooglePay)
                            {
                                paymentTypeString += " (Google Pay)";
                            }
                        }
                    }
                }
            }
            // Empty when neither source has payments.
            return paymentTypeString;
        }

        

        public History()
        {
            Kind = HistoryKind.Order;
        }
        public History(OrderRequest orderRequest)
        {
            Kind = HistoryKind.Order;

            // A null request returns early, leaving OrderRequest, both cached strings and LocalId
            // at their defaults, so LocalId stays Guid.Empty.
            if (orderRequest is null)
            {
                return;
            }

            this.OrderRequest = orderRequest;
            // LocalId reuses the request's ExternalId when there is one, otherwise a fresh Guid.
            LocalId = orderRequest.Order.ExternalId ?? Guid.NewGuid();
            // OrderInfo is still null here, so both strings are built from the request.
            OrderItemString = GetOrderItemString();
            PaymentTypeString = GetPaymentTypeString();
        }

        /// <summary>
        /// Получить состояние для данного статуса
        /// </summary>
        /// <returns>Состояние</returns>
        public static ApiDeliveryWorker.State GetState(string status)
        {
            // Matching is on the upper-cased text, so "new" and "New" both map to New; status must
            // not be null because ToUpper is called on it.
            switch (status.ToUpper())
            {
                // Создан (не отправлен)
                case "НЕ ОТПРАВЛЕН":
                    // "Не отправлен" maps to Fail, which GetStatus turns back into "Не отправлен"
                    // through its default branch.
                    return ApiDeliveryWorker.State.Fail;
                // Новый
                case "UNCONFIRMED":
                case "NEW":
                case "НОВАЯ":
                case "НОВЫЙ":
                case "AWAITING":
                case "AWAITING DELIVERY":
                    return ApiDeliveryWorker.State.New;

                case "IN PROGRESS":
                case "ГОТОВИТСЯ":
                    return ApiDeliveryWorker.State.Cooking;

                // В пути или готовно к выдаче
                case "READY":
                case "ЖДЕТ ОТПРАВКИ":
                case "ГОТОВО":
                case "ON_WAY":                    
                case "WAITING":
                case "ON THE WAY":
                    return ApiDeliveryWorker.State.OnWay;

                // Отменен
                case "CANCELED":
                case "ОТМЕНЕНА":
                case "CANCELLED":
                case "ОТМЕНЕН":
                    return ApiDeliveryWorker.State.Canceled;

                // Доставлен
                default:
                    // Any unrecognised text, including an empty string, counts as Completed.
                    return ApiDeliveryWorker.State.Completed;
            }
        }

        /// <summary>
        /// Получить статус для данного состояния
        /// </summary>
        /// <param name="state">Состояние</param>
        /// <param name="isSelfService">Самовывоз</param>
        /// <returns>Статус</returns>
        public static string GetStatus(ApiDeliveryWorker.State state, bool isSelfService)
        {
            string status;
            switch (state)
            {
                // Новый заказ (зарегистрирован, но не подтвержден администратором)
                case ApiDeliveryWorker.State.Register:
                    // Register and New both display as "Новый".
                    status = "Новый";
                    break;

                // Новыый заказ (подтвержден администратором)
                case ApiDeliveryWorker.State.New:
                    status = "Новый";
                    break;

                // Готовится
                case ApiDeliveryWorker.State.Cooking:
                    status = "Готовится";
                    break;

                // В обработке
                case ApiDeliveryWorker.State.Processing:
                    status = "В обработке";
                    break;

                // В пути (готов к выдаче)
                case ApiDeliveryWorker.State.OnWay:
                    // OnWay and Completed wording depends on isSelfService: a pickup order reads
                    // "Готов к выдаче" and "Выполнен" instead of "В пути" and "Доставлен".
                    status = isSelfService
                             ? "Готов к выдаче"
                             : "В пути";
                    break;

                // Доставлен (выполнен)
                case ApiDeliveryWorker.State.Completed:
                    status = isSelfService
                             ? "Выполнен"
                             : "Доставлен";
                    break;

                // Отменен
                case ApiDeliveryWorker.State.Canceled:
                    status = "Отменен";
                    break;

                // Не отправлен
                default:
                    // Fail and any state without its own case land here.
                    status = "Не отправлен";
                    break;
            }
            return status;                
        }
    }
}
