using System;
using System.Collections.Generic;
using System.Linq;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile {
    /// <summary>
    /// Настройки приложения полученные с сервера
    /// </summary>
    public class ConfigExternal {

        /// <summary>
        /// Список вкладок
        /// </summary>
        [JsonProperty("tabList")]
        List<string> TabListPrivate { get; set; }

        /// <summary>
        /// Список вкладок
        /// </summary>
        public List<string> TabList {
            get {
                // A missing list gives the default four tabs. A present but empty list yields no
                // tabs at all rather than the defaults.
                if(TabListPrivate == null) {
                    return new List<string> { TabListEnum.Menu, TabListEnum.Profile, TabListEnum.Basket, TabListEnum.About };
                } else {
                    // Null entries are dropped and names lowered, so comparisons against
                    // TabListEnum constants work for any case sent by the server. The Where step
                    // must precede the ToLower call so it is never called on null.
                    return TabListPrivate.Where(x => x.IsNotNull()).Select(t => t.ToLower()).ToList();
                }
            }
        }

        public static class TabListEnum {
            /// <summary>
            /// The spelling "loyality" is the value compared against the lowered server tab names,
            /// so it must match what the server sends.
            /// </summary>
            public const string Loyalty = "loyality";
            public const string Menu = "menu";
            public const string Profile = "profile";
            public const string Basket = "basket";
            public const string About = "about";
            public const string AboutWeb = "aboutweb";
        }

        /// <summary>
        /// Нужно ли выбирать способ получения заказа
        /// </summary>
        [JsonProperty("orderTypeRequired")]
        public bool OrderTypeRequired { get; set; } = false;

        /// <summary>
        /// Email для связи
        /// </summary>
        [JsonProperty("organizationEmail")]
        public string OrganizationEmail { get; set; }

        /// <summary>
        /// Ссылка на пользовательское соглашение
        /// </summary>
        [JsonProperty("userAgreement")]
        public string WelcomeUserAgreement { get; set; } = null;

        /// <summary>
        /// Приветствие для нового клиента при вводе мобильного телефона
        /// </summary>
        [JsonProperty("newCustomerAuthWelcome")]
        public string NewCustomerAuthWelcome { get; set; } = null;

        /// <summary>
        /// Сообщение об изменении номенклатуры на сервере
        /// </summary>
        [JsonProperty("nomenclatureRevisionWarning")]
        public string NomenclatureRevisionWarning { get; set; } = null;

        /// <summary>
        /// Ссылка на группу Facebook
        /// </summary>
        [JsonProperty("facebookPageUrl")]
        public string FacebookPageUrl { get; set; } = null;

        ///<summary>
        /// Ссылка на инстаграм
        /// </summary>
        [JsonProperty("instagramPageUrl")]
        public string InstagramPageUr { get; set; } = null;

        /// <summary>
        /// Ссылка на группу Telegram
        /// </summary>
        [JsonProperty("telegramPageUrl")]
        public string TelegramPageUrl { get; set; }

        /// <summary>
        /// Ссылка на tiktok
        /// </summary>
        [JsonProperty("tiktokPageUrl")]
        public string TiktokPageUrl { get; set; } = null;

        /// <summary>
        /// Ссылка на группу VK
        /// </summary>
        [JsonProperty("vkPageUrl")]
        public string VkPageUrl { get; set; } = null;

        /// <summary>
        /// Ссылка на WhatsApp
        /// </summary>
        [JsonProperty("whatsappPageUrl")]
        public string WhatsappPageUrl { get; set; } = null;

        /// <summary>
        /// Ссылка на группу Youtube
        /// </summary>
        [JsonProperty("youtubePageUrl")]
        public string YoutubePageUrl { get; set; } = null;

        /// <summary>
        /// Рисовать все продукты в стоп-листе (только продукты, не группы и действия)
        /// </summary>
        [JsonProperty("productInStopListVisible")]
        public bool ProductInStopListVisible { get; set; } = false;

        /// <summary>
        /// Сортировать по имени группы модификаторов
        /// </summary>
        [JsonProperty("groupModifierSortAZ")]
        public bool GroupModifierSortAz { get; set; } = false;

        /// <summary>
        /// Сортировать по имени модификатора
        /// </summary>
        [JsonProperty("modifierSortAZ")]
        public bool ModifierSortAz { get; set; } = false;

        /// <summary>
        /// Скрыть цену в диалоге выбора модификатора
        /// </summary>
        [JsonProperty("switcherModifierPriceHidden")]
        public bool SwitcherModifierPriceHidden { get; set; } = false;

        /// <summary>
        /// Скрыть надпись Добавить в группе модификаторов
        /// </summary>
        [JsonProperty("productModifierGroupHidden")]
        public bool ProductModifierGroupHidden { get; set; } = false;

        /// <summary>
        /// Скрыть префикс у цены в группе и списке продуктовов
        /// </summary>
        [JsonProperty("productPricePrefixHidden")]
        bool? ProductPricePrefixHiddenPrivate { get; set; }

        /// <summary>
        /// Скрыть префикс у цены в группе и списке продуктовов
        /// </summary>
        public bool ProductPricePrefixHidden => ProductPricePrefixHiddenPrivate ?? AppConfig.ProductPricePrefixHidden;


        /// <summary>
        /// Ссылка на условия доставки
        /// </summary>
        [JsonProperty("deliveryInfoUrl")]
        public string DeliveryInfoUrl { get; set; } = null;

        /// <summary>
        /// Ссылка на пользовательское соглашение
        /// </summary>
        [JsonProperty("userAgreementUrl")]
        public string UserAgreementUrl { get; set; } = null;

        /// <summary>
        /// Ссылка на политику конфиденциальности
        /// </summary>
        [JsonProperty("privacyPolicyUrl")]
        public string PrivacyPolicyUrl { get; set; } = null;

        /// <summary>
        /// Ссылка на договор оферты
        /// </summary>
        [JsonProperty("contractOfferUrl")]
        public string ContractOfferUrl { get; set; } = null;

        /// <summary>
        /// Время самовывоза по умолчанию в минутах
        /// </summary>
        [JsonProperty("defaultSelfServiceDurationInMinutes")]
        public int DefaultSelfServiceDurationInMinutes { get; set; }

        /// <summary>
        /// Включить отображение получения баркода
        /// </summary>
        [JsonProperty("privateMenuEnabled")]
        public bool PrivateMenuEnabled { get; set; } = false;

        /// <summary>
        /// Вовод визуальных акций с бэка включён
        /// </summary>
        [JsonProperty("marketingActionAvailable")]
        bool MarketingActionAvailablePrivate { get; set; } = false;

        /// <summary>
        /// Вовод визуальных акций с бэка включён
        /// </summary>
        public bool MarketingActionAvailable => MarketingActionAvailablePrivate && (!MarketingActionMainHidden || !MarketingActionLoyaltyHidden);

        /// <summary>
        /// Частота смены слайдов в секундах
        /// </summary>
        public int MarketingActionSlideInterval => MarketingActionSlideIntervalPrivate ?? 5;

        /// <summary>
        /// Частота смены слайдов в секундах
        /// </summary>
        [JsonProperty("marketingActionSlideInterval")]
        int? MarketingActionSlideIntervalPrivate { get; set; }

        /// <summary>
        /// Скрыть акции на странице меню
        /// </summary>
        [JsonProperty("marketingActionMainHidden")]
        public bool MarketingActionMainHidden { get; set; } = false;

        /// <summary>
        /// Скрыть акции на странице лояльности
        /// </summary>
        [JsonProperty("marketingActionLoylityHidden")]
        public bool MarketingActionLoyaltyHidden { get; set; } = false;

        /// <summary>
        /// Скрыть выбор уровня лояльности, выводить всегда акции бесплатно от 1 уровня
        /// </summary>
        [JsonProperty("marketingActionLoylityFilterDisable")]
        public bool MarketingActionLoyaltyFilterDisable { get; set; } = false;

        /// <summary>
        /// Доступные способы авторизации
        /// </summary>
        [JsonProperty("authorizationType")]
        List<string> AuthorizationTypeStr { get; set; }

        /// <summary>
        /// Доступные способы авторизации
        /// </summary>
        public List<AuthorizationTypeEnum> GetAuthorizationTypeList(bool isTelegramAvailable) {

            // Order of the result is Telegram, Call, Sms. Matching ignores case and skips null
            // entries, and a repeated entry in the server list still adds each type once.
            var list = new List<AuthorizationTypeEnum>();

            // Telegram is added only when both the caller reports it available and the server
            // lists it. It is always checked first, so it heads the returned list.
            if(isTelegramAvailable) {
                if(AuthorizationTypeStr != null && AuthorizationTypeStr.Any(x => x.IsNotNull() && x.ToLower() == "telegram")) {
                    list.Add(AuthorizationTypeEnum.Telegram);
                }
            }

            if(AuthorizationTypeStr != null && AuthorizationTypeStr.Any(x => x.IsNotNull() && x.ToLower() == "call")) {
                list.Add(AuthorizationTypeEnum.Call);
            };

            if(AuthorizationTypeStr != null && AuthorizationTypeStr.Any(x => x.IsNotNull() && x.ToLower() == "sms")) {
                list.Add(AuthorizationTypeEnum.Sms);
            }

            // Reserve list, used only when Telegram is unavailable on this device and the main
            // list gave neither Call nor Sms. It lets the server offer a different set of sign-in
            // options for devices without Telegram.
            if(!isTelegramAvailable && !list.Any()) {
                if(AuthorizationTypeTelegramReserveStr != null && AuthorizationTypeTelegramReserveStr.Any(x => x.IsNotNull() && x.ToLower() == "call")) {
                    list.Add(AuthorizationTypeEnum.Call);
                };

                if(AuthorizationTypeTelegramReserveStr != null && AuthorizationTypeTelegramReserveStr.Any(x => x.IsNotNull() && x.ToLower() == "sms")) {
                    list.Add(AuthorizationTypeEnum.Sms);
                }
            }

            // An empty result from both lists, or both lists being null, falls back to Call then
            // Sms. The method never returns an empty list.
            if(list.Count == 0) {
                list.Add(AuthorizationTypeEnum.Call);
                list.Add(AuthorizationTypeEnum.Sms);
            }

            return list;
        }

        /// <summary>
        /// Доступные способы авторизации без телеграм
        /// </summary>
        [JsonProperty("authorizationTypeTelegramReserve")]
        List<string> AuthorizationTypeTelegramReserveStr { get; set; }

        /// <summary>
        /// Только номер телефона при авторизации
        /// </summary>
        [JsonProperty("phoneNumberOnlyAuth")]
        public bool PhoneNumberOnlyAuth { get; set; } = false;

        /// <summary>
        /// Скрыть чекбокс сохранения адреса доставки в истории
        /// </summary>
        [JsonProperty("saveAddressDisable")]
        public bool SaveAddressDisable { get; set; } = false;

        /// <summary>
        /// Показывать поле для ввода промокода
        /// </summary>
        [JsonProperty("promoCodeAvailable")]
        public bool PromoCodeAvailable { get; set; } = false;

        /// <summary>
        /// Обязательные поля при создании карточки пользователя
        /// </summary>
        [JsonProperty("userPartsRequired")]
        public List<string> UserPartsRequired { get; set; }

        /// <summary>
        /// Обязательные поля при создании карточки пользователя
        /// </summary>
        public bool UserPartsRequiredSex => UserPartsRequired?.Any(x => x == "sex") == true;

        /// <summary>
        /// Обязательные поля при создании карточки пользователя
        /// </summary>
        public bool UserPartsRequiredEmail => UserPartsRequired?.Any(x => x == "email") == true;

        /// <summary>
        /// Обязательные поля при создании карточки пользователя
        /// </summary>
        public bool UserPartsRequiredBirthday => UserPartsRequired?.Any(x => x == "birthday") == true;

        /// <summary>
        /// Обязательные поля при создании карточки пользователя
        /// </summary>
        public bool UserPartsRequiredCardNumber => UserPartsRequired?.Any(x => x?.ToLower() == "cardNumber".ToLower()) == true;

        /// <summary>
        /// Требовать подтверждения для неизмененного емайл перед оплатой
        /// </summary>
        [JsonProperty("userEmailByOnlinePayNeedConfirm")]
        public bool UserEmailByOnlinePayNeedConfirm { get; set; } = false;

        /// <summary>
        /// Для отправки заказа нужно авторизоваться
        /// </summary>
        [JsonProperty("orderSendAuthorizationRequired")]
        public bool OrderSendAuthorizationRequired { get; set; } = false;

        /// <summary>
        /// Настройка пользовательского уведомления, если неизвестна
        /// </summary>
        [JsonProperty("userPushNotificationDefault")]
        public bool UserPushNotificationDefault { get; set; } = false;

        /// <summary>
        ///Доступен статус посетителя на кассовом терминале
        /// </summary>
        [JsonProperty("reviewTerminalVisible")]
        public bool ReviewTerminalVisible { get; set; } = false;

        /// <summary>
        /// Активировать динамическую карту пользователя с ключом
        /// </summary>
        [JsonProperty("customerCardDynamic")]
        public bool CustomerCardDynamic { get; set; } = false;

        /// <summary>
        /// Таймаут обновления кода карточки пользователя
        /// </summary>
        [JsonProperty("customerCardTimeout")]
        public int CustomerCardTimeout { get; set; }

        /// <summary>
        /// Ключ для шифрования карточки пользователя
        /// </summary>
        [JsonProperty("customerCardEncryptKey")]
        public string CustomerCardEncryptKey { get; set; } = null;

        /// <summary>
        /// Список событий для записи в Метрику
        /// </summary>
        [JsonProperty("metricaEventList")]
        public List<string> MetricEventList { get; set; }

        /// <summary>
        /// Список событий для записи в Метрику
        /// </summary>
        public bool MetricEventListInitApp => MetricEventList != null && MetricEventList.Any(x => x.ToLower() == "init");

        /// <summary>
        /// Список событий для записи в Метрику
        /// </summary>
        public bool MetricEventListStartApp => MetricEventList != null && MetricEventList.Any(x => x.ToLower() == "start");

        /// <summary>
        /// Список событий для записи в Метрику
        /// </summary>
        public bool MetricEventListLoginUser => MetricEventList != null && MetricEventList.Any(x => x.ToLower() == "login");

        /// <summary>
        /// Список событий для записи в Метрику
        /// </summary>
        public bool MetricEventListGroupSelect => MetricEventList != null && MetricEventList.Any(x => x.ToLower() == "group");

        /// <summary>
        /// Список событий для записи в Метрику
        /// </summary>
        public bool MetricEventListActionSelect => MetricEventList != null && MetricEventList.Any(x => x.ToLower() == "action");

        /// <summary>
        /// Список событий для записи в Метрику
        /// </summary>
        public bool MetricEventListProductSelect => MetricEventList != null && MetricEventList.Any(x => x.ToLower() == "product");

        /// <summary>
        /// Список событий для записи в Метрику
        /// </summary>
        public bool MetricEventListAddBasket => MetricEventList != null && MetricEventList.Any(x => x.ToLower() == "basket");

        /// <summary>
        /// Список событий для записи в Метрику
        /// </summary>
        public bool MetricEventListCheckoutOrder => MetricEventList != null && MetricEventList.Any(x => x.ToLower() == "checkout");

        /// <summary>
        /// Список событий для записи в Метрику
        /// </summary>
        public bool MetricEventListOrderSendPrepare => MetricEventList != null && MetricEventList.Any(x => x.ToLower() == "ordersendprepare");

        /// <summary>
        /// Список событий для записи в Метрику
        /// </summary>
        public bool MetricEventListOrderSend => MetricEventList != null && MetricEventList.Any(x => x.ToLower() == "ordersend");

        /// <summary>
        /// Доступно почекиниться на заказ у кассира
        /// </summary>
        [JsonProperty("checkinOrderAvailable")]
        public bool CheckinOrderAvailable { get; set; } = false;

        /// <summary>
        /// Скрыть кнопку добавления фотографии для отправки в чек-ине
        /// </summary>
        [JsonProperty("checkinOrderCameraHidden")]
        public bool CheckinOrderCameraHidden { get; set; } = false;

        /// <summary>
        /// Скрыть правое меню
        /// </summary>
        [JsonProperty("groupListHidden")]
        public bool GroupListHidden { get; set; } = false;

        /// <summary>
        /// Количество колонок в групповом углу
        /// </summary>
        [JsonProperty("groupListColumnCount")]
        int GroupListColumnCountPrivate { get; set; }

        /// <summary>
        /// Количество колонок в групповом углу
        /// </summary>
        public int GroupListColumnCount => GroupListColumnCountPrivate > 0 ? GroupListColumnCountPrivate : 1;

        /// <summary>
        /// Соотноешение высоты к ширине для группы
        /// </summary>
        [JsonProperty("groupListItemHeightAspect")]
        float GroupListItemHeightAspectPrivate { get; set; }

        /// <summary>
        /// Соотноешение высоты к ширине для группы
        /// </summary>
        public float GroupListItemHeightAspect => GroupListItemHeightAspectPrivate > 0 ? GroupListItemHeightAspectPrivate : 2.4f; //2.4f - выведено эмпирически


        /// <summary>
        /// Скрывать кнопку положить на страницах с товарами
        /// </summary>
        [JsonProperty("buttonProductListToBasketHidden")]
        public bool ButtonProductListToBasketHidden { get; set; } = false;

        /// <summary>
        /// Скрыть кнопку поиска
        /// </summary>
        [JsonProperty("searchButtonHidden")]
        public bool SearchButtonHidden { get; set; } = false;

        /// <summary>
        /// Сразу выбирать город (подразделения) после запуска
        /// </summary>
        [JsonProperty("regionSelectAfterStart")]
        public bool RegionSelectAfterStart { get; set; } = false;

        /// <summary>
        /// Количество отображаемых (полностью) на странице выбора городов элементов
        /// </summary>
        [JsonProperty("departmentItemCount")]
        float DepartmentItemCountPrivate { get; set; }

        /// <summary>
        /// Количество отображаемых (полностью) на странице выбора городов элементов
        /// </summary>
        public float DepartmentItemCount => !DepartmentItemCountPrivate.Equals(0.0f) ? DepartmentItemCountPrivate : 3.3f;

        /// <summary>
        /// Соотноешение ширины к высоте для выбора городов
        /// </summary>
        [JsonProperty("departmentItemWidthToHeightAspect")]
        float DepartmentItemWidthToHeightAspectPrivate { get; set; }

        /// <summary>
        /// Соотноешение ширины к высоте для выбора городов
        /// </summary>
        public float DepartmentItemWidthToHeightAspect => !DepartmentItemWidthToHeightAspectPrivate.Equals(0.0f) ? DepartmentItemWidthToHeightAspectPrivate : 1.3f;//1.3f - выведено эмпирически

        /// <summary>
        /// Показать все элементы на странице выбора городов при запуске
        /// </summary>
        [JsonProperty("departmentFullShowAtStart")]
        public bool DepartmentFullShowAtStart { get; set; } = false;

        /// <summary>
        /// Скрыть название городов на странице выбора городов
        /// </summary>
        [JsonProperty("departmentNameHidden")]
        public bool DepartmentNameHidden { get; set; } = false;

        /// <summary>
        /// Использовать выставление баркода
        /// </summary>
        [JsonProperty("barcodeCardAvailable")]
        public bool BarcodeCardAvailable { get; set; } = false;

        /// <summary>
        /// Использовать вывод на экран номера карты
        /// </summary>
        [JsonProperty("barcodeCardShowNumber")]
        public bool BarcodeCardShowNumber { get; set; } = false;

        /// <summary>
        /// Из-за сильной нагрузки включить плагин workbreak
        /// </summary>
        [JsonProperty("workBreakPluginEnable")]
        public bool WorkBreakPluginEnable { get; set; } = false;

        /// <summary>
        /// Скрыть отображение департамента доставки в таблице корзины
        /// </summary>
        [JsonProperty("deliveryServiceOnBasketHidden")]
        public bool DeliveryServiceOnBasketHidden { get; set; } = false;

        /// <summary>
        /// При нажатии на продукт акции 'Бесплатно на выбор', если не выбран ни какой продукт из группы,
        /// то положить первый в корзину, т.е. исключить диалог выбора одного продукта
        /// </summary>
        [JsonProperty("freeProductAddBasketAuto")]
        public bool FreeProductAddBasketAuto { get; set; } = false;

        /// <summary>
        /// Текст статичного оповещения в корзине.
        /// </summary>
        [JsonProperty("textStaticBasketNotification")]
        public string TextStaticBasketNotification { get; set; }

        /// <summary>
        /// Доступные способы получения заказа
        /// </summary>
        [JsonProperty("orderTypeAvailable")]
        string OrderTypeAvailableStr { get; set; }

        /// <summary>
        /// Доступные способы получения заказа
        /// </summary>
        public List<OrderTypeEnum> OrderTypeListAvailable {
            get {
                var result = new List<OrderTypeEnum>();

                // Exactly "delivery" or "selfservice", in any case, limits the choice to one type.
                // Null or any other text offers both, Delivery first.
                switch(OrderTypeAvailableStr?.ToLower()) {
                    case "delivery": result.Add(OrderTypeEnum.Delivery); break;
                    case "selfservice": result.Add(OrderTypeEnum.SelfService); break;
                    default: result.Add(OrderTypeEnum.Delivery); result.Add(OrderTypeEnum.SelfService); break;
                }

                // SelfInside is appended after the base types whenever enabled, even when only one
                // base type was configured.
                if(SelfServiceInsideAvailable) {
                    result.Add(OrderTypeEnum.SelfInside);
                }
                return result;
            }
        }

        /// <summary>
        /// Отображать данные для оплаты терминалом курьера
        /// </summary>
        [JsonProperty("checkoutOrderShowAlwaysDeliveryTerminal")]
        public bool CheckoutOrderShowAlwaysDeliveryTerminal { get; set; } = false;

        /// <summary>
        /// Отображап способ оплаты - Наличными, при создании заказа
        /// </summary>
        [JsonProperty("deliveryPaymentCashVisible")]
        public bool DeliveryPaymentCashVisible { get; set; } = false;

        /// <summary>
        /// Доступен выбор способа получени заказа - Самовывоз - На месте
        /// </summary>
        [JsonProperty("selfServiceInsideAvailable")]
        public bool SelfServiceInsideAvailable { get; set; } = false;

        /// <summary>
        /// Переопределить текст способа получения заказа - Самовывоза - На месте
        /// </summary>
        [JsonProperty("selfServiceInsideText")]
        public string SelfServiceInsideText { get; set; } = null;

        /// <summary>
        /// Способ получения заказа - Самовывоз - На месте - Значением по умолчанию
        /// </summary>
        [JsonProperty("selfServiceInsideDefaultValue")]
        public bool SelfServiceInsideDefaultValue { get; set; } = false;

        /// <summary>
        /// Доступен ввод комментария о необходимости забронирования столика, 
        /// если выбран способ получени заказа - Самовывоз - На месте
        /// </summary>
        [JsonProperty("selfInsideBookTableVisible")]
        public bool SelfInsideBookTableVisible { get; set; } = false;


        /// <summary>
        /// Скрыть выбор даты и времени доставки
        /// </summary>
        [JsonProperty("orderDateTimeHidden")]
        public bool OrderDateTimeHidden { get; set; } = false;

        /// <summary>
        /// При изменении параметров заказа, разрешено изменить дату и в период работы студии
        /// </summary>
        [JsonProperty("orderDateIsChange")]
        public bool OrderDateIsChange { get; set; } = false;

        /// <summary>
        /// Скрыть выбор времени доставки
        /// </summary>
        [JsonProperty("orderTimeHidden")]
        public bool OrderTimeHidden { get; set; } = false;

        /// <summary>
        /// Скрыть время расчетного времени готовности
        /// </summary>
        [JsonProperty("orderDateTimeCalcHidden")]
        public bool OrderDateTimeCalcHidden { get; set; } = false;

        /// <summary>
        /// Скрыть выбор количества персон
        /// </summary>
        [JsonProperty("personCountHidden")]
        public bool PersonCountHidden { get; set; } = false;

        /// <summary>
        /// Boolean flag read straight from the server, defaulting to false when omitted.
        /// </summary>
        [JsonProperty("commentPayOnlineIdHidden")]
        public bool CommentPayOnlineIdHidden { get; set; } = false;

        /// <summary>
        /// Очищать корзину при смене подразделения
        /// </summary>
        [JsonProperty("clearBasketAfterChangeDepartment")]
        public bool ClearBasketAfterChangeDepartment { get; set; } = false;

        /// <summary>
        /// Отправлять заказ асинхронно
        /// </summary>
        [JsonProperty("sendOrderAsync")]
        public bool SendOrderAsync { get; set; } = false;

        /// <summary>
        /// Отправлять упавший заказ при перезапуски приложения
        /// </summary>
        [JsonProperty("orderSendCrashRestore")]
        public bool OrderSendCrashRestore { get; set; } = false;

        /// <summary>
        /// Проверять корректность адреса перед отправкой
        /// </summary>
        [JsonProperty("checkOrderAddressBeforeSend")]
        public bool CheckOrderAddressBeforeSend { get; set; } = false;

        /// <summary>
        /// Проверять корректность времени работы заведения перед отправкой
        /// </summary>
        [JsonProperty("checkWorkTimeBeforeSend")]
        public bool CheckWorkTimeBeforeSend { get; set; } = false;

        /// <summary>
        /// Подтверждать заказ, показав в email введённый в форму
        /// </summary>
        [JsonProperty("sendEmailAllOrder")]
        public bool SendEmailAllOrder { get; set; } = false;

        /// <summary>
        /// Подтверждать заказ, показав в email введённый в форму, с обязательным заполнением формы
        /// </summary>
        [JsonProperty("sendEmailAllOrderRequired")]
        public bool SendEmailAllOrderRequired { get; set; } = false;

        /// <summary>
        /// Сообщение, которое будет показано после успешного создания заказа, только после звонка
        /// this.sendOrderResultPhone == 2 - Звонок   
        /// </summary>
        [JsonProperty("createOrderResultNotConfirmedMessagePhone")]
        public string CreateOrderResultNotConfirmedMessagePhone { get; set; } = null;

        /// <summary>
        /// Сообщение, которое будет показано после успешного создания заказа, если неизвестен
        /// ConfirmType
        /// this.sendOrderResultPhone == 0 - Неизвестно
        ///this.sendOrderResultPhone == 1 - СМС
        ///this.sendOrderResultPhone == 2 - Звонок   
        ///this.sendOrderResultPhone == 3 - СМС, далее автоматом Звонок
        /// </summary>
        [JsonProperty("createOrderResultNotConfirmedMessage")]
        public string CreateOrderResultNotConfirmedMessage { get; set; } = null;

        /// <summary>
        /// Сообщение, которое будет показано после успешного создания заказа, ConfirmType = 0(Неизвестно) или 1(СМС)
        /// </summary>
        [JsonProperty("createOrderResultConfirmedMessage")]
        public string CreateOrderResultConfirmedMessage { get; set; } = null;

        /// <summary>
        /// Сообщение, которое будет показано после успешного создания предзаказа на доставку, ConfirmType = 0(Неизвестно) или 1(СМС)
        /// </summary>
        [JsonProperty("createPrepareOrderResultConfirmedMessage")]
        public string CreatePrepareOrderResultConfirmedMessage { get; set; } = null;


        /// <summary>
        /// Сообщение, которое будет показано после успешного создания заказа, ConfirmType = 0(Неизвестно) или 1(СМС)
        /// </summary>
        [JsonProperty("createOrderResultSelfServiceConfirmedMessage")]
        public string CreateOrderResultSelfServiceConfirmedMessage { get; set; } = null;

        /// <summary>
        /// Сообщение, которое будет показано после успешного создания предзаказа на самовывоз, ConfirmType = 0(Неизвестно) или 1(СМС)
        /// </summary>
        [JsonProperty("createPrepareOrderResultSelfServiceConfirmedMessage")]
        public string CreatePrepareOrderResultSelfServiceConfirmedMessage { get; set; } = null;


        /// <summary>
        /// Полностью скрыть выбор Не звонить курьеру
        /// </summary>
        [JsonProperty("noCallLayoutHidden")]
        public bool NoCallLayoutHidden { get; set; } = false;

        /// <summary>
        /// Поставить чекбокс Не звонить курьеру по умолчанию
        /// </summary>
        [JsonProperty("noCallLayoutDefault")]
        public bool NoCallLayoutDefault { get; set; } = false;

        /// <summary>
        /// Показывать выбор нужно ли столовые приборы
        /// </summary>
        [JsonProperty("needCutleryVisible")]
        public bool NeedCutleryVisible { get; set; } = false;

        /// <summary>
        /// Выбор нужно ли столовые приборы по умолчанию.  true - нужно, false - не нужно
        /// </summary>
        [JsonProperty("needCutleryDefault")]
        public bool NeedCutleryDefault { get; set; } = false;

        /// <summary>
        /// Скрыть выбор бесконтактной доставки
        /// </summary>
        [JsonProperty("contactlessDeliveryHidden")]
        public bool ContactlessDeliveryHidden { get; set; } = false;

        /// <summary>
        /// Ограничение на оформления предзаказа на доставку (календарных дней вперед) для всех, отрицательное число - запрещено для всех
        /// </summary>
        [JsonProperty("preorderDeliveryMaxDay")]
        public int? PreorderDeliveryMaxDayPrivate { get; set; }

        /// <summary>
        /// Ограничение на оформления предзаказа на доставку (календарных дней вперед) для всех, отрицательное число - запрещено для всех
        /// </summary>
        public int PreorderDeliveryMaxDay => PreorderDeliveryMaxDayPrivate ?? AppConfig.PreorderDeliveryMaxDay;

        /// <summary>
        /// Ссылка на политику конфиденциальности в форме создания заказа
        /// </summary>
        [JsonProperty("privacyPolicyUrlInOrderCheckout")]
        public bool PrivacyPolicyUrlInOrderCheckout { get; set; } = false;

        /// <summary>
        /// Ссылка на договор оферты в форме создания заказа
        /// </summary>
        [JsonProperty("contractOfferUrlInOrderCheckout")]
        public bool ContractOfferUrlInOrderCheckout { get; set; } = false;

        /// <summary>
        /// Тип первого открывающегося экрана при выборе адреса доставки
        /// </summary>
        [JsonProperty("addressListFormPageDefault")]
        string AddressListFormPageDefaultPrivate { get; set; } = null;

        /// <summary>
        /// Тип первого открывающегося экрана при выборе адреса доставки
        /// </summary>
        public AddressListFormPageDefaultType AddressListFormPageDefault {
            get {
                // The value is compared in lower case. Only a missing value consults the app-level
                // default for the New page. An unrecognised string goes straight to Auto,
                // bypassing that default.
                switch(AddressListFormPageDefaultPrivate?.ToLower()) {
                    case "list": return AddressListFormPageDefaultType.List;
                    case "maps": return AddressListFormPageDefaultType.Maps;
                    case "new": return AddressListFormPageDefaultType.New;
                    // This case is reached only when the server omitted the field, because the
                    // null-conditional ToLower keeps null.
                    case null:
                        if(AppConfig.AddressFormPageNewDefault) {
                            return AddressListFormPageDefaultType.New;
                        }
                        break;
                }
                return AddressListFormPageDefaultType.Auto;
            }
        }

        public enum AddressListFormPageDefaultType {
            /// <summary>
            /// These numeric values may be stored or compared elsewhere, so keep them stable when
            /// adding members.
            /// </summary>
            Auto = 0,
            List = 1,
            Maps = 2,
            New = 3,
        }

        /// <summary>
        /// Скрыть кнопку в форме создания заказа с выбором адреса на карте
        /// </summary>
        [JsonProperty("addressOnMapDisable")]
        public bool AddressOnMapDisable { get; set; } = false;

        /// <summary>
        /// Проверять город при вводе адреса на карте
        /// </summary>
        [JsonProperty("addressCheckCityOnMap")]
        public bool AddressCheckCityOnMap { get; set; } = false;

        /// <summary>
        /// Показывать кнопку местоположения курьера
        /// </summary>
        [JsonProperty("courierLocationButtonVisible")]
        public bool CourierLocationButtonVisible { get; set; } = false; 

        /// <summary>
        /// Скрыть кнопку обратной связи
        /// </summary>
        [JsonProperty("feedbackButtonHidden")]
        public bool FeedbackButtonHidden { get; set; } = false;

        /// <summary>
        /// При переходе в форму Заказ обновлять состояние заказа
        /// </summary>
        [JsonProperty("orderStatusUpdateAfterOpenForm")]
        public bool OrderStatusUpdateAfterOpenForm { get; set; } = false;

        /// <summary>
        /// При переходе в форму Список заказов обновлять состояния заказов
        /// </summary>
        [JsonProperty("orderListStatusUpdateAfterOpenForm")]
        public bool OrderListStatusUpdateAfterOpenForm { get; set; } = false;

        /// <summary>
        /// Интервал автоматического обновления списка заказов, в секундах
        /// </summary>
        [JsonProperty("orderListStatusAutoUpdateInterval")]
        public int OrderListStatusAutoUpdateInterval { get; set; } = 0;

        /// <summary>
        /// Интервал автоматического обновления состояния заказа, в секундах
        /// </summary>
        [JsonProperty("orderStatusAutoUpdateInterval")]
        public int OrderStatusAutoUpdateInterval { get; set; } = 0;

        /// <summary>
        /// Скрыть кнопку Повторить в истории заказов
        /// </summary>
        [JsonProperty("historyOrderRepeatButtonHidden")]
        public bool HistoryOrderRepeatButtonHidden { get; set; } = false;

        /// <summary>
        /// Показывать кнопку Повторить в истории заказов только для выполненных
        /// </summary>
        [JsonProperty("historyOrderRepeatButtonOnlyClosed")]
        public bool HistoryOrderRepeatButtonOnlyClosed { get; set; } = false;

        /// <summary>
        /// Использовать полноэкраннный слайдер картинок для показа после запуска приложения
        /// </summary>
        [JsonProperty("splashScreenUrl")]
        string SplashScreenUrlPrivate { get; set; } = null;

        /// <summary>
        /// Использовать полноэкраннный слайдер картинок для показа после запуска приложения
        /// </summary>
        public string SplashScreenUrl => SplashScreenUrlPrivate ?? String.Empty;


        /// <summary>
        /// Заставка при запуске приложения.
        /// </summary>
        [JsonProperty("splashScreenWelcome")]
        public string SplashScreenWelcome { get; set; } = null;

        /// <summary>
        /// Скрыть подписи к углам групповых
        /// </summary>
        [JsonProperty("groupNameHidden")]
        public bool GroupNameHidden { get; set; } = false;

        /// <summary>
        /// Скрыть примерное время доставки
        /// </summary>
        [JsonProperty("deliveryDurationHidden")]
        public bool DeliveryDurationHidden { get; set; } = false;

        /// <summary>
        /// Максимальное расстояние для доставки, в несуществующих 'income:m'
        /// </summary>
        [JsonProperty("deliveryAvailableMaxDistance")]
        public int? DeliveryAvailableMaxDistance { get; set; } = null;

        /// <summary>
        /// Разрешить отрицательное расстояние, т.е. что меньше минимального расстояния возможно
        /// </summary>
        [JsonProperty("deliveryAvailableDistanceNegative")]
        public bool DeliveryAvailableDistanceNegative { get; set; } = false;

        /// <summary>
        /// Использовать для определения местоположения только провайдер LocationManager.GpsProvider, LocationAccuracy setting to Priority.HighAccuracy
        /// </summary>
        [JsonProperty("locationOnlyGpsProvider")]
        public bool LocationOnlyGpsProvider { get; set; } = false;

        /// <summary>
        /// Способ оплаты заказа онлайн
        /// </summary>
        [JsonProperty("onlinePayType")]
        public string OnlinePayTypeStr { get; set; } = null;

        /// <summary>
        /// Способ оплаты заказа онлайн
        /// </summary>
        [JsonIgnore]
        public OnlinePayType OnlinePayType {
            get {
                // Names are matched case-insensitively. Any unknown or missing name gives None,
                // which leaves online payment without a provider.
                switch(OnlinePayTypeStr?.ToLower()) {
                    case "cloudpayments": return OnlinePayType.CloudPayments;
                    case "tiptoppay": return OnlinePayType.TipTopPay;
                    case "tinkoff": return OnlinePayType.Tinkoff;
                    case "bepaid": return OnlinePayType.Bepaid;
                    case "sberbank": return OnlinePayType.Sberbank;
                    case "paysera": return OnlinePayType.Paysera;
                    case "yandexkassa": return OnlinePayType.YandexKassa;
                    case "ecommpay": return OnlinePayType.Ecommpay;
                    case "yookassa": return OnlinePayType.Yookassa;
                    case "payme": return OnlinePayType.Payme;
                    case "jetpay": return OnlinePayType.Jetpay;
                    case "kevin": return OnlinePayType.Kevin;
                }
                return OnlinePayType.None;
            }
        }

        /// <summary>
        /// Код способа оллаты для сервера
        /// </summary>
        [JsonProperty("onlinePayTypeCode")]
        public string OnlinePayTypeCode { get; set; } = null;

        /// <summary>
        /// Скрыть элемент запоминания карты при оплате онлайн
        /// </summary>
        [JsonProperty("onlinePaySaveCardHidden")]
        public bool OnlinePaySaveCardHidden { get; set; } = false;

        /// <summary>
        /// По умолчанию отключать сохранение карты, если онлайн платежка включена
        /// </summary>
        [JsonProperty("onlinePaySaveCardDefaultDisable")]
        public bool OnlinePaySaveCardDefaultDisable { get; set; } = false;

        /// <summary>
        /// Страница пользовательского соглашения платежной системы
        /// </summary>
        [JsonProperty("onlinePayAgreementUrl")]
        public string OnlinePayAgreementUrl { get; set; } = null;

        /// <summary>
        /// Страница пользовательского соглашения платежной системы
        /// </summary>
        [JsonProperty("onlinePayAgreementInOrderCheckout")]
        public bool OnlinePayAgreementInOrderCheckout { get; set; } = false;

        /// <summary>
        /// Разрешить только оплату терминалом курьера
        /// </summary>
        [JsonProperty("onlinePayOnlyTerminal")]
        public bool OnlinePayOnlyTerminal { get; set; } = false;

        /// <summary>
        /// Рекламный баннер, для страницы кассы, 
        /// </summary>
        [JsonProperty("paymentCashPromoImageUrl")]
        public string PaymentCashPromoImageUrl { get; set; } = null;

        /// <summary>
        /// Рекламный баннер, для страницы выбора способа оплаты
        /// </summary>
        [JsonProperty("paymentCardCourierPromoImageUrl")]
        public string PaymentCardCourierPromoImageUrl { get; set; } = null;

        /// <summary>
        /// Рекламный баннер, для страницы выбора способа оплаты
        /// </summary>
        [JsonProperty("paymentCardOnlinePromoImageUrl")]
        public string PaymentCardOnlinePromoImageUrl { get; set; } = null;

        /// <summary>
        /// Ссылка на страницу просмотра и управления баллами лояльности
        /// </summary>
        [JsonProperty("bonusInfoUrl")]
        public string BonusInfoUrl { get; set; } = null;

        /// <summary>
        /// Описание для баллов, будет выведено в заказе и на кассе
        /// </summary>
        [JsonProperty("bonusDescription")]
        public string BonusDescription { get; set; } = null;

        /// <summary>
        /// Есть возможность использовать накопленные бонусы
        /// </summary>
        [JsonProperty("bonusAvailable")]
        public bool BonusAvailable { get; set; } = false;

        /// <summary>
        /// Количество знанков после запятой при расчете бонусов от заказа
        /// </summary>
        [JsonProperty("bonusDecimalPlaces")]
        public int BonusDecimalPlaces { get; set; } = 0;

        /// <summary>
        /// Разрешить изменять значение бонусов
        /// </summary>
        [JsonProperty("bonusSumIsChange")]
        public bool BonusSumIsChange { get; set; } = false;

        /// <summary>
        /// Оклеить расчетной суммы бонусов с точностью
        /// </summary>
        [JsonProperty("bonusRoundSumUnit")]
        int? BonusRoundSumUnitPrivate { get; set; } = null;

        /// <summary>
        /// Оклеить расчетной суммы бонусов с точностью
        /// </summary>
        public int BonusRoundSumUnit => BonusRoundSumUnitPrivate ?? Convert.ToInt16("1");

        /// <summary>
        /// Скрыть историю начислений и списаний бонусов
        /// </summary>
        [JsonProperty("bonusHistoryDisable")]
        public bool BonusHistoryDisable { get; set; } = false;

        /// <summary>
        /// Выводить наименование программы лояльности на каждой акции
        /// </summary>
        [JsonProperty("loyaltyDiscountNameVisible")]
        public bool LoyaltyDiscountNameVisible { get; set; } = false;

        /// <summary>
        /// Ссылка на свою страницу о нас
        /// </summary>
        [JsonProperty("aboutFormUrl")]
        public string AboutFormUrl { get; set; } = null;

        /// <summary>
        /// URL получения данных для страниц из внешней системы
        /// </summary>
        [JsonProperty("otherAccountApiUrl")]
        public string OtherAccountApiUrl { get; set; } = null;

        /// <summary>
        /// Часть для url получения новостей
        /// </summary>
        [JsonProperty("otherAccountNewsPartUrl")]
        public string OtherAccountNewsPartUrl { get; set; } = null;

        /// <summary>
        /// Часть для url получения отзывов
        /// </summary>
        [JsonProperty("otherAccountReviewPartUrl")]
        public string OtherAccountReviewPartUrl { get; set; } = null;

        /// <summary>
        /// Часть для url сохранения отзыва
        /// </summary>
        [JsonProperty("otherAccountSendReviewPartUrl")]
        public string OtherAccountSendReviewPartUrl { get; set; } = null;

        /// <summary>
        /// Часть для url получения контактной информации
        /// </summary>
        [JsonProperty("otherAccountContactPartUrl")]
        public string OtherAccountContactPartUrl { get; set; } = null;

        /// <summary>
        /// Значения кнопок в профиле
        /// </summary>
        [JsonProperty("profileList")]
        List<string> ProfileListPrivate { get; set; }

        /// <summary>
        /// Значения кнопок в профиле
        /// </summary>
        public List<string> GetProfileList() {
            // Both a null list and an empty list give the default pair "history", "message".
            // Otherwise the server list is returned as is, with no filtering of nulls or case.
            if((ProfileListPrivate?.Count ?? 0) <= 0) {
                return new List<string> { "history", "message" };
            } else {
                return ProfileListPrivate;
            }
        }

        /// <summary>
        /// Список url для отображения на странице профиля
        /// </summary>
        [JsonProperty("profileUrlList")]
        public List<ProfileUrl> ProfileUrlList { get; set; }


        /// <summary>
        /// Показывать плашку уведомлений на странице Меню
        /// </summary>
        [JsonProperty("menuNotificationVisible")]
        public bool MenuNotificationVisible { get; set; } = false;


        /// <summary>
        /// Показывать баркод на странице Меню для чекина или получения карточки
        /// </summary>
        [JsonProperty("menuBarCodeVisible")]
        bool MenuBarCodeVisiblePrivate { get; set; } = false;

        /// <summary>
        /// Показывать баркод на странице Меню для чекина или получения карточки
        /// </summary>
        public bool MenuBarCodeVisible => MenuBarCodeVisiblePrivate && (CheckinOrderAvailable || BarcodeCardAvailable);

        /// <summary>
        /// Показывать кнопку забронировать столик в Меню
        /// </summary>
        [JsonProperty("menuBookTableVisible")]
        public bool MenuBookTableVisible { get; set; } = false;

        /// <summary>
        /// Тип баркода
        /// </summary>
        [JsonProperty("barCodeType")]
        public string BarCodeTypeStr { get; set; }

        /// <summary>
        /// Тип баркода
        /// </summary>
        public BarCodeTypeEnum BarCodeType {
            get {
                // Only the exact lower-case "qr" selects QR. Any other value, including "QR" or
                // null, gives Code128.
                switch(BarCodeTypeStr) {
                    case "qr": return BarCodeTypeEnum.Qr;
                }
                return BarCodeTypeEnum.Code128;
            }
        }

        /// <summary>
        /// Кнопка для обратной связи
        /// </summary>
        [JsonProperty("menuFeedbackUrl")]
        public string MenuFeedbackUrl { get; set; }

        /// <summary>
        /// Вид обратной связи
        /// </summary>
        [JsonProperty("menuFeedbackType")]
        public string MenuFeedbackType { get; set; }

        /// <summary>
        /// Оценка за обратную связь по умолчанию
        /// </summary>
        [JsonProperty("feedbackRankDefault")]
        public int FeedbackRankDefault { get; set; }

        /// <summary>
        /// Показывать обратную связь после успешной отправки заказа, секунд задержки
        /// </summary>
        [JsonProperty("feedbackAfterOrderSendPause")]
        public int FeedbackAfterOrderSendPause { get; set; } = 0;

        /// <summary>
        /// Показывать обратную связь после успешной отправки заказа, секунд задержки
        /// </summary>
        [JsonProperty("feedbackAfterOrderSendRepeat")]
        public int FeedbackAfterOrderSendRepeat { get; set; } = 0;

        /// <summary>
        /// Дополнительная кнопка меню web
        /// </summary>
        [JsonProperty("menuExternalUrl")]
        public string MenuExternalUrl { get; set; }

        /// <summary>
        /// Дополнительная кнопка меню web
        /// </summary>
        [JsonProperty("menuExternalTitle")]
        public string MenuExternalTitle { get; set; }

        /// <summary>
        /// Дополнительная кнопка меню web
        /// </summary>
        [JsonProperty("menuExternalDescription")]
        public string MenuExternalDescription { get; set; }

        /// <summary>
        /// Показывать кнопку Бесплатно на странице Меню
        /// </summary>
        [JsonProperty("menuFreeProductVisible")]
        public bool MenuFreeProductVisible { get; set; } = false;

        /// <summary>
        /// Таймаут перезапуска приложения при крэше в UI потоке, секунд, по умолчанию 60 сек.
        /// </summary>
        [JsonProperty("restartAppTimeout")]
        int? RestartAppTimeoutPrivate { get; set; }

        /// <summary>
        /// Таймаут перезапуска приложения при крэше в UI потоке, секунд, по умолчанию 60 сек.
        /// </summary>
        public int RestartAppTimeout => RestartAppTimeoutPrivate ?? 60;

        /// <summary>
        /// Интервал загрузки данных из сервера, в секундах
        /// </summary>
        [JsonProperty("nomenclatureDownloadGap")]
        public int NomenclatureDownloadGap { get; set; }

        /// <summary>
        /// Интервал загрузки настроек из сервера, в секундах
        /// </summary>
        [JsonProperty("configDownloadGap")]
        public int ConfigDownloadGap { get; set; }

        /// <summary>
        /// Количество раз загрузки номенклатуры и настроек
        /// </summary>
        [JsonProperty("configDownloadFailMax")]
        public int DownloadFailMax { get; set; }

        /// <summary>
        /// Разрешит полное логирование запросов
        /// </summary>
        [JsonProperty("loggingFullEnable")]
        public bool LoggingFullEnable { get; set; } = false;

        /// <summary>
        /// Минимальная версия приложения для Google Play Android
        /// </summary>
        [JsonProperty("updateMinBuildAndroid")]
        public int UpdateMinBuildGooglePlay { get; set; } = 0;

        /// <summary>
        /// Минимальная рекомендуемая версия приложения для Google Play Android
        /// </summary>
        [JsonProperty("updateMinBuildAndroidRecommended")]
        public int UpdateMinBuildGooglePlayRecommended { get; set; } = 0;

        /// <summary>
        /// Минимальная версия приложения для App Gallery Huawei
        /// </summary>
        [JsonProperty("updateMinBuildAppGallery")]
        public int UpdateMinBuildAppGallery { get; set; } = 0;

        /// <summary>
        /// Минимальная рекомендуемая версия приложения для App Gallery Huawei
        /// </summary>
        [JsonProperty("updateMinBuildAppGalleryRecommended")]
        public int UpdateMinBuildAppGalleryRecommended { get; set; } = 0;

        /// <summary>
        /// Минимальная версия приложения для iOS
        /// </summary>
        [JsonProperty("updateMinBuildIos")]
        public int UpdateMinBuildIos { get; set; } = 0;

        /// <summary>
        /// Минимальная рекомендуемая версия приложения для iOS
        /// </summary>
        [JsonProperty("updateMinBuildIosRecommended")]
        public int UpdateMinBuildIosRecommended { get; set; } = 0;

        /// <summary>
        /// Ссылка обновления Android
        /// </summary>
        [JsonProperty("updateLinkAndroid")]
        public string UpdateLinkGooglePlay { get; set; } = null;

        /// <summary>
        /// Ссылка обновления Huawei
        /// </summary>
        [JsonProperty("updateLinkAppGallery")]
        public string UpdateLinkAppGallery { get; set; } = null;


        /// <summary>
        /// Ссылка обновления iOS
        /// </summary>
        [JsonProperty("updateLinkIos")]
        public string UpdateLinkIos { get; set; } = null;

        /// <summary>
        /// Добавочный текст в уведомлении об обновлении
        /// </summary>
        [JsonProperty("updateNotification")]
        public string UpdateNotification { get; set; } = null;

        /// <summary>
        /// Ошибочное слово firebaseAnalitycs, в признак отправки в firebase, выставить firebaseAnalytics = true !!! 
        /// </summary>
        [JsonProperty("firebaseAnalitycs")]
        bool FirebaseAnalyticsDeprecate { get; set; } = false;

        /// <summary>
        /// M признак отправки вв firebase
        /// </summary>
        [JsonProperty("firebaseAnalytics")]
        bool FirebaseAnalyticsPrivate { get; set; } = false;

        /// <summary>
        /// M признак отправки вв firebase
        /// </summary>
        public bool FirebaseAnalytics => FirebaseAnalyticsPrivate || FirebaseAnalyticsDeprecate;

        /// <summary>
        /// настройка appsFlyerDevKey
        /// </summary>
        [JsonProperty("appsFlyerDevKey")]
        string AppsFlyerDevKeyPrivate { get; set; } = null;

        /// <summary>
        /// настройка appsFlyerDevKey
        /// </summary>
        public string AppsFlyerDevKey => AppsFlyerDevKeyPrivate.IsNull() ? null : AppsFlyerDevKeyPrivate;

        /// <summary>
        /// AppleAppId
        /// </summary>
        [JsonProperty("appleAppId")]
        public string AppleAppId { get; set; } = null;

        /// <summary>
        /// Тип карт, для Android, Huawei
        /// </summary>
        [JsonProperty("mapsType")]
        string MapsTypePrivate { get; set; } = null;

        /// <summary>
        /// Тип карт, для Android, Huawei
        /// </summary>
        public MapsTypeEnum MapsType {
            get {
                // Yandex is chosen only on Android and only for a case-insensitive "yandex". Every
                // other platform or value gives Google.
                return AppConstant.IsAndroid && MapsTypePrivate.IsNotNull() && MapsTypePrivate.Equals("yandex", StringComparison.InvariantCultureIgnoreCase)
                                    ? MapsTypeEnum.Yandex
                                    : MapsTypeEnum.Google;
            }
        }

        /// <summary>
        /// Ключ для гуглокарт
        /// </summary>
        [JsonProperty("googleMapsApiKey")]
        string GoogleMapsApiKeyExternal { get; set; } = null;

        /// <summary>
        /// Ключ для гуглокарт
        /// </summary>
        public string GoogleMapsApiKey => GoogleMapsApiKeyExternal.IsNotNull() ? GoogleMapsApiKeyExternal : AppConfig.GoogleMapsApiKey;

        /// <summary>
        /// Ключ для яндекскарт
        /// </summary>
        [JsonProperty("yandexMapsApiKey")]
        public string YandexMapsApiKey { get; set; } = null;

        /// <summary>
        /// Сервис для отправки писем - сервер, или яндекс или проверка яндекс с переходом на внутренний
        /// </summary>
        [JsonProperty("emailService")]
        public string EmailService { get; set; } = null;

        /// <summary>
        /// Сервис для отправки писем - сервер, или яндекс или проверка яндекс с переходом на внутренний
        /// </summary>
        [JsonProperty("emailServiceExternal")]
        public string EmailServiceExternal { get; set; } = null;


        /// <summary>
        /// Email заказа от
        /// </summary>
        [JsonProperty("emailOrderFromEncrypt")]
        string EmailOrderFromEncrypt { get; set; } = null;

        /// <summary>
        /// Email заказа от
        /// </summary>
        public List<SmtpSettings> EmailOrderFromList {
            get {
                if(EmailOrderFromEncrypt.IsNull()) {
                    return null;
                }
                // The stored value goes through two layers before it is JSON. It is first
                // AES-decrypted to a Base64 string, then decoded below to UTF-8 text. An empty
                // decrypt result stops here with null.
                string emailOrderFromJson = AesCrypt.DecryptString(EmailOrderFromEncrypt, UtilShared.ReverseString(@"=w0TIV0QBxEUflVRL9FVQllUDVERfJVREJ1TfxUSB1UR"));

                if(emailOrderFromJson.IsNull()) {
                    return null;
                }
                // The decrypted text is Base64, not JSON. Only after this decode and the UTF-8
                // conversion does it become the SMTP settings list.
                byte[] bb = Convert.FromBase64String(emailOrderFromJson);
                emailOrderFromJson = System.Text.Encoding.UTF8.GetString(bb);

                if(emailOrderFromJson.IsNull()) {
                    return null;
                }

                // A malformed JSON payload yields null instead of throwing. Callers therefore see
                // null both when the setting is absent and when it cannot be parsed.
                try {
                    return JsonConvert.DeserializeObject<List<SmtpSettings>>(emailOrderFromJson);
                } catch {
                    return null;
                }
            }
        }

        /// <summary>
        /// Ограничивать, блокировать действие пользователей в приложении, если нужна обязательная обновления данных
        /// </summary>
        [JsonProperty("isLockAppTask")]
        public bool IsLockAppTask { get; set; } = false;
        /// <summary>
        /// Text that goes with IsLockAppTask. It is null when the server sends none.
        /// </summary>
        [JsonProperty("lockAppText")]
        public string LockAppText { get; set; } = null;

        /// <summary>
        /// Удалить все фотографии из галлереи
        /// </summary>
        [JsonIgnore]
        public bool IsDeleteAllPhotoTask {
            get {
                // A missing or unparsable date means the task is off. The task runs only while the
                // last successful start is earlier than the given date, so once a start succeeds
                // after that moment it stops firing without a server change.
                if(!DateTime.TryParse(DeleteAllPhotoTaskStr, out DateTime taskDatetime)) {
                    return false;
                }
                return AppSettings.StartSuccessLastDateTime < taskDatetime;
            }
        }

        /// <summary>
        /// Удалить все фотографии из галлереи
        /// </summary>
        [JsonProperty("deleteAllPhotoTask")]
        string DeleteAllPhotoTaskStr { get; set; } = null;





        /// <summary>
        /// Удалить все адреса
        /// </summary>
        [JsonIgnore]
        public bool IsDeleteAllAddressTask {
            get {
                // Same one-off rule as the photo task. An unparsable date disables it, and it
                // fires only while the last successful start precedes the date.
                if(!DateTime.TryParse(DeleteAllAddressTaskStr, out DateTime taskDatetime)) {
                    return false;
                }
                return AppSettings.StartSuccessLastDateTime < taskDatetime;
            }
        }

        /// <summary>
        /// Удалить все адреса
        /// </summary>
        [JsonProperty("deleteAllAddressTask")]
        string DeleteAllAddressTaskStr { get; set; } = null;





        /// <summary>
        /// Обновить номенклатуру принудительно
        /// </summary>
        [JsonIgnore]
        public bool IsUpdateNomenclatureTask {
            get {
                // Same one-off rule as the photo task. It fires only while the last successful
                // start precedes the parsed date.
                if(!DateTime.TryParse(UpdateNomenclatureTaskStr, out DateTime taskDatetime)) {
                    return false;
                }
                return AppSettings.StartSuccessLastDateTime < taskDatetime;
            }
        }

        /// <summary>
        /// Обновить номенклатуру принудительно
        /// </summary>
        [JsonProperty("updateNomenclatureTask")]
        string UpdateNomenclatureTaskStr { get; set; } = null;





        /// <summary>
        /// Обновить информацию о типах оплаты
        /// </summary>
        [JsonIgnore]
        public bool IsUpdatePaymentTypeListTask {
            get {
                // Same one-off rule as the photo task. It fires only while the last successful
                // start precedes the parsed date.
                if(!DateTime.TryParse(UpdatePaymentTypeListTaskStr, out DateTime taskDatetime)) {
                    return false;
                }
                return AppSettings.StartSuccessLastDateTime < taskDatetime;
            }
        }

        /// <summary>
        /// Обновить информацию о типах оплаты
        /// </summary>
        [JsonProperty("updatePaymentTypeListTask")]
        string UpdatePaymentTypeListTaskStr { get; set; } = null;





        /// <summary>
        /// Признак необходимости обновить информацию о ревизии перед заказом(группы и действия)
        /// </summary>
        [JsonProperty("revisionServer")]
        public RevisionState RevisionServer { get; set; }

        /// <summary>
        /// класс для конфигурации профиля внешней компании
        /// </summary>
        public class ProfileUrl {
            /// <summary>
            /// App, Url and Title are taken from the server as given. UrlList nests further entries
            /// of the same shape, so the structure can be any depth.
            /// </summary>
            [JsonProperty("app")]
            public string App { get; set; }

            [JsonProperty("url")]
            public string Url { get; set; }

            [JsonProperty("urlList")]
            public List<ProfileUrl> UrlList { get; set; }

            [JsonProperty("title")]
            public string Title { get; set; }

            [JsonProperty("description")]
            public string Description { get; set; }
        }

    }
}
