/*
 * Builds the OrderRequest that creates an order from the checkout form values, the basket and
 * global AppSettings. PrepareOrderRequestAsync turns basket lines into order items and appends
 * service-fee and delivery lines when their sums are positive. It then applies loyalty discounts
 * and bonus payments from the check-in result and adds one payment for whatever remains. As a side
 * effect it writes the chosen address into AppSettings, and also the phone and name when the bonus
 * system is off. Properties are init-only except BasketList, which is loaded from the local
 * database when left null.
 */
using static DeliveryMobile.ApiDeliveryWorker.Bonus;
using DeliveryMobile.Extensions;

namespace DeliveryMobile;

public class CreateOrderHelper
{
    /// <summary>
    /// Телефон клиента
    /// </summary>
    public string Phone { get; init; }
    /// <summary>
    /// Имя клиента
    /// </summary>
    public string Name { get; init; }
    /// <summary>
    /// Заказ самовывоз
    /// </summary>
    public bool IsSelfService { get; init; }
    public bool IsSelfInside { get; init; }
    /// <summary>
    /// Адрес, если заказ доставкой
    /// </summary>
    public Address Address { get; init; }
    /// <summary>
    /// Терминал, если заказ самовывоз (ресторан)
    /// </summary>
    public DeliveryTerminal Terminal { get; init; }
    /// <summary>
    /// Количество персон
    /// </summary>
    public int PersonsCount { get; init; }
    /// <summary>
    /// Комментарий
    /// </summary>
    public string Comment { get; init; }
    /// <summary>
    /// Признак что время доставки выбрано вручную, если нет, значит от "Сейчас"
    /// </summary>
    public bool IsManualDeliveryDate { get; init; }
    /// <summary>
    /// Дата/время отправки заказа
    /// </summary>
    public DateTime DeliveryDate { get; init; }
    /// <summary>
    /// Код типа оплаты
    /// </summary>
    public string PaymentTypeCode { get; init; }
    /// <summary>
    /// Название типа оплаты
    /// </summary>
    public string PaymentTypeName { get; init; }
    /// <summary>
    /// Был ли использован заказ по промокоду
    /// </summary>
    public bool PromoCodeApplied { get; init; }
    /// <summary>
    /// Нет звонка
    /// </summary>
    public bool NoCall { get; init; }
    /// <summary>
    /// Описание бесконтактной доставки
    /// </summary>
    public string ContactlessDescription { get; init; }
    /// <summary>
    /// Забронировать столик
    /// </summary>
    public string BookTable { get; init; }
    /// <summary>
    /// Информация о товаре "Доставка"
    /// </summary>
    public DeliveryServiceProductInfo DeliveryServiceProduct { get; init; }
    /// <summary>
    /// Информация о товаре "Плата за обслуживание"
    /// </summary>
    public DeliveryServiceProductInfo ServiceFeeProduct { get; init; }
    /// <summary>
    /// Информация о скидке и бонусах
    /// </summary>
    public CheckinResultResponse CheckinResult { get; init; }
    /// <summary>
    /// Список оплаты бонусами
    /// </summary>
    public List<WalletCodeInfo> BonusPaymentList { get; init; }
    /// <summary>
    /// Источник запроса
    /// </summary>
    public RequestSourceEnum RequestSource { get; init; }
    /// <summary>
    /// Список блюд в корзине
    /// </summary>
    public List<Basket> BasketList { get; set; }
    /// <summary>
    /// Первый кастомный чекбокс
    /// </summary>
    public string CustomCheckFirst { get; init; }
    /// <summary>
    /// Второй кастомный чекбокс
    /// </summary>
    public string CustomCheckSecond { get; init; }

    /// <summary>
    /// Подготавливает запрос для создания заказа в корзине
    /// </summary>
    /// <returns></returns>
    public async Task<OrderRequest> PrepareOrderRequestAsync()
    {
        var orderRequest = new OrderRequest
        {
            VerClient = AppSettings.VersionCode
        };

        // Captured here but only copied to the request further down, in the same Terminal check
        // that sets the restaurant name.
        Guid? terminalId = null;

        // For delivery orders the chosen address becomes the stored current address. Its LocalId
        // is parsed through its string form, and the Guid constructor throws FormatException if
        // that string is not in GUID format.
        if (!IsSelfService && Address != null)
        {
            var addressId = Address.LocalId;

            AppSettings.AddressId = new Guid(addressId.ToString());
            AppSettings.AddressName = Address.GetName();
        }

        if (Terminal != null)
            terminalId = Terminal.Id;

        // When the bonus system is active, the stored owner phone is kept as is. The customer
        // phone then comes from AppSettings rather than the entered Phone, while Order.Phone below
        // still uses the entered value.
        if (!AppSettings.BonusSystem.IsActive)
        {
            AppSettings.OwnerPhone = Phone;
            AppSettings.OwnerName = Name;
        }

        orderRequest.Customer = new Customer {
            Phone = AppSettings.OwnerPhone,
            Name = Name
        };

        if (AppSettings.BonusSystem.IsActive)
        {
            orderRequest.Customer.Id = AppSettings.BonusSystem.CustomerId;
            orderRequest.Customer.Email = AppSettings.BonusSystem.Email;
            // Birthday is sent as a date only, in yyyy-MM-dd form.
            if (AppSettings.BonusSystem.Birthday != null)
                orderRequest.Customer.BirthdayStr = $"{AppSettings.BonusSystem.Birthday:yyyy-MM-dd}";
        }

        // A basket supplied by the caller is used as is; otherwise it is read from the local
        // database.
        BasketList ??= await DatabaseHelper.GetBasketListAsync();
        var fullSum = decimal.Zero;
        var orderItems = new List<OrderItem>();

        foreach (var basket in BasketList)
        {
            // Amount scales the piece count by the product's weight scale, e.g. 3 pieces with
            // scale 0.5 give 1.5. The item sum is the price for the active order type times that
            // amount, e.g. 200 × 1.5 = 300.
            var orderItem = new OrderItem {
                Id = basket.Product.Id,
                OrderItemId = basket.Id,
                Code = basket.Product.Code ?? string.Empty,
                Category = basket.Product.Category ?? string.Empty,
                Name = basket.Product.Name,
                Amount = basket.Count * basket.Product.WeightScale,
                Modifiers = basket.ModifierList
            };
            orderItem.Sum = basket.Product.GetPriceByTerminal(AppSettings.OrderTypeActive) * orderItem.Amount;
            if (basket.Product?.VatCode != null)
                orderItem.VatCode = basket.Product.VatCode;
            if (!string.IsNullOrEmpty(basket.Product?.KodIkpu))
                orderItem.KodIkpu = basket.Product.KodIkpu;
            if (!string.IsNullOrEmpty(basket.Product?.PackageCode))
                orderItem.PackageCode = basket.Product.PackageCode;

            orderItems.Add(orderItem);
            // The running total adds the basket line's own Sum, not the orderItem.Sum computed
            // above.
            fullSum += basket.Sum;
        }

        // An empty basket stops order creation here with an exception.
        if (orderItems == null || orderItems.Count == 0)
            throw new Exception("Exception. Отсутствуют блюда для отправки заказа");

        var order = new Order {
            FullSum = fullSum,
            Phone = Phone,
            DateCreate = DateTime.Now,
            Items = orderItems,
            IsSelfService = IsSelfService,
            OrderType = OrderType.DeliveryOrder,
            PersonsCount = PersonsCount,
            Comment = Comment
        };

        // A service fee with a zero sum or a null product is left out entirely. Otherwise it
        // becomes one extra line with Amount 1. Its OrderItemId equals the product id, so check-in
        // discounts can be matched to it like any basket line.
        if ((ServiceFeeProduct?.ProductSum ?? decimal.Zero) > decimal.Zero)
        {
            fullSum += ServiceFeeProduct.ProductSum;

            order.FullSum = fullSum;

            OrderItem item = new() {
                Id = ServiceFeeProduct.ProductId,
                Code = ServiceFeeProduct.ProductCode,
                Category = ServiceFeeProduct.ProductCategory,
                Sum = ServiceFeeProduct.ProductSum,
                Name = ServiceFeeProduct.ProductName,
                Amount = 1,
                IsServiceFee = true,
                OrderItemId = ServiceFeeProduct.ProductId
            };

            // Tax-related codes come from the locally stored product when one exists; otherwise
            // they stay unset.
            var productItem = await DatabaseHelper.GetProductAsync(ServiceFeeProduct.ProductId);

            if (productItem != null)
            {
                item.KodIkpu = productItem.KodIkpu;
                item.PackageCode = productItem.PackageCode;
            }

            order.Items.Add(item);
            item = null;
        }

        // Delivery is handled the same way as the fee. For example, basket 1000 plus fee 50 plus
        // delivery 150 gives a FullSum of 1200.
        if ((DeliveryServiceProduct?.ProductSum ?? decimal.Zero) > decimal.Zero)
        {
            fullSum += DeliveryServiceProduct.ProductSum;

            order.FullSum = fullSum;

            OrderItem item = new() {
                Id = DeliveryServiceProduct.ProductId,
                Code = DeliveryServiceProduct.ProductCode,
                Category = DeliveryServiceProduct.ProductCategory,
                Sum = DeliveryServiceProduct.ProductSum,
                Name = DeliveryServiceProduct.ProductName,
                Amount = 1,
                IsDeliveryService = true,
                OrderItemId = DeliveryServiceProduct.ProductId
            };

            var productItem = await DatabaseHelper.GetProductAsync(DeliveryServiceProduct.ProductId);

            if (productItem != null)
            {
                item.KodIkpu = productItem.KodIkpu;
                item.PackageCode = productItem.PackageCode;
            }

            order.Items.Add(item);
            item = null;
        }

        // The delivery time is sent with its UTC offset, e.g. "+03:00", appended after the time.
        order.Date = $"{DeliveryDate:yyyy-MM-dd HH:mm:ss zzz}";
        // Keeps the customer's comment as entered, before any warning is appended below.
        order.CommentOriginal = order.Comment;

        // When the menu revision is outdated, the configured warning is appended to the comment.
        // It is joined with ". " only if the comment already has text.
        if (AppSettings.IsNeedUpdate(AppSettings.RevisionClient, RevisionType.Nomenclature))
        {
            var nomenclatureRevisionWarning = AppConfig.External.NomenclatureRevisionWarning;

            if (nomenclatureRevisionWarning.IsNotNull())
                order.Comment +=
                    (order.Comment.IsNotNull() ? ". " : "") + nomenclatureRevisionWarning;
        }

        orderRequest.Order = order;
        orderRequest.IsManualDeliveryDate = IsManualDeliveryDate;

        if (Terminal != null)
        {
            orderRequest.DeliveryTerminalId = terminalId;
            orderRequest.DeliveryRestaurantName = Terminal.Name;
        }

        // Self-service orders, and delivery orders without an address, get an empty Address object
        // rather than null.
        if ((!IsSelfService) && Address != null)
            order.Address = Address;
        else
            order.Address = new Address();

        // The stored promo code is sent only if the customer applied one and the feature is
        // enabled in the external config.
        if (PromoCodeApplied && AppConfig.External.PromoCodeAvailable)
            orderRequest.PromoCode = AppSettings.PromoCode;

        // Bonus list and discount start cleared, so without a check-in result the order carries
        // neither.
        orderRequest.BonusPaymentList = null;
        orderRequest.Discount = decimal.Zero;

        if (CheckinResult != null)
        {
            var scale = AppConfig.External.BonusDecimalPlaces;

            decimal discountAmount = default;

            // Each check-in line is matched to the order line with the same OrderItemId, and only
            // the first match gets the discount. Each discount is passed through RoundFloor with
            // the configured bonus decimal places before being summed into the order discount.
            // Order lines with no match keep their existing discount.
            if (CheckinResult.OrderItemList != null)
            {
                foreach (OrderItem checkinItem in CheckinResult.OrderItemList)
                {
                    foreach (var item in orderRequest.Order.Items)
                        if (item.OrderItemId == checkinItem.OrderItemId)
                        {
                            item.Discount = checkinItem.Discount.RoundFloor(scale);
                            discountAmount += item.Discount;
                            break;
                        }
                }
            }

            orderRequest.Discount = discountAmount;

            var bonusPaymentList = BonusPaymentList;

            // Bonus payments are copied into a fresh list, and Bonus is the total of the wallet
            // sums. They are only used when a check-in result exists.
            if (bonusPaymentList is {Count: > 0})
            {
                orderRequest.BonusPaymentList = [];

                foreach (var wallet in BonusPaymentList)
                    orderRequest.BonusPaymentList.Add(wallet);

                orderRequest.Bonus = BonusPaymentList.Sum(b => b.Sum);
            }
        }

        // IsBonus is true only when a non-empty bonus list was copied above.
        orderRequest.IsBonus = orderRequest.BonusPaymentList != null;
        orderRequest.Order.FullSum = fullSum;

        var paymentItem = new PaymentItem();
        // What is left to pay is the full sum minus bonuses minus discount, e.g. 1200 − 200 − 100
        // = 900. A result of zero or less leaves PaymentItems as an empty list.
        var paymentSum = orderRequest.Order.FullSum - orderRequest.Bonus - orderRequest.Discount;
        order.PaymentItems = [];
        
        if (paymentSum > decimal.Zero)
        {
            paymentItem.Sum = paymentSum;
            // The payment counts as processed externally only when its code equals the configured
            // online-payment code.
            paymentItem.IsProcessedExternally = PaymentTypeCode == AppConfig.External.OnlinePayTypeCode;
            paymentItem.PaymentType = new PaymentType {
                Code = PaymentTypeCode,
                Name = PaymentTypeName
            };
            paymentItem.IsPreliminary = false;
            paymentItem.IsExternal = true;

            order.PaymentItems.Add(paymentItem);                
        }

        // Online-payment fields start unset and unconfirmed.
        orderRequest.OnlinePayOrderId = null;
        orderRequest.IsOnlinePayConfirmed = false;

        orderRequest.TerminalAvailableList = AppSettings.TerminalIdActiveList;
        // The source is sent as the enum member name; Enum.GetName returns null for a value that
        // is not a defined member.
        orderRequest.RequestSource = Enum.GetName(typeof(RequestSourceEnum), RequestSource);

        // Optional flags and texts are set only when true or non-empty; otherwise the request
        // keeps its own defaults.
        if (NoCall)
            orderRequest.NoCall = NoCall;

        if(IsSelfInside)
            orderRequest.IsSelfInside = IsSelfInside;

        if (CustomCheckFirst.IsNotNull())
            orderRequest.CustomCheckFirst = CustomCheckFirst;

        if(CustomCheckSecond.IsNotNull())
            orderRequest.CustomCheckSecond = CustomCheckSecond;

        if (ContactlessDescription.IsNotNull())
            orderRequest.ContactlessDesc = ContactlessDescription;

        if (BookTable.IsNotNull())
            orderRequest.BookTable = BookTable;

        return orderRequest;
    }
}
