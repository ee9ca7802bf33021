/// \file
/// \brief Localization module.

using System;
using System.Linq;
using Android.Content;
using System.Resources;
using static Android.Content.Res.Resources;

namespace DeliveryMobile
{
    /// \brief Localization module
    public struct AppLocalization
    {
        /// \brief Lebel of the form 'About'
        public struct AboutForm
        {
            /// <summary>
            /// Every member is a const String. Its value is built into each calling assembly when
            /// that assembly compiles, so a change here only reaches callers that are rebuilt.
            /// </summary>
            public const String btnMenu = "_";                                                          ///< Url button on main form.
            /// <summary>
            /// {0} is the version text.
            /// </summary>
            public const String lblVersion = "Версия {0}";                                              ///< Application version.
            public const String Detail = "Подробнее...";                                                ///< 'More details' text.
            public const String lblContactCaption = "Контакты";                                         ///< Form name.
            public const String lblShareApp = "Поделиться приложением";                                 ///< Application URL sharing.
            public const String lblAdditionalCaption = "Дополнительно";                                 ///< Form name.
            public const String lblTerminalCaption = "Где забрать";                                     ///< Form name.
            public const String lblCardAgreement = "Информация по оплате банковской картой";            ///< Form name.
            public const String lblDeliveryInfo = "Условия доставки заказа";                            ///< Url caption.
            public const String lblBonusInfo = "Условия бонусной системы";                              ///< Url caption.
            public const String lblUserAgreement = "Пользовательское соглашение";                       ///< Url caption.
            public const String lblPrivacyPolicy = "Политика конфиденциальности";                       ///< Url caption.
            public const String lblContractOffer = "Оферта";                                            ///< Url caption.
            public const String btnMaps = "На карте";                                                   ///< Caption on button.
        }

        /// \brief Lebel of the form 'ActionForm'
        public struct ActionForm
        {
            public const String btnBack = "Акция";                                                      ///< Form name.
            public const String AddBasketError = "Не удалось добавить товар в корзину";                ///< Error message when adding a product a basket.
            /// <summary>
            /// {0} is the product name. The sentence reads with the name as its subject.
            /// </summary>
            public const String AddBasketOk = "{0} добавлен в корзину";                                 ///< Confirmation message when adding a product to a basket.
            public const String LinkOpenError = "Не удается открыть ссылку";                            ///< Error message when opens url.
            /// <summary>
            /// {0} takes the whole period text. Common.PeriodFromPrefix and PeriodToPrefix can be
            /// used to build it.
            /// </summary>
            public const String lblDate = "Период действия {0}";                                        ///< 'Action period' text.
        }

        /// \brief Lebel of the form 'AddressForm'
        public struct AddressForm
        {
            public const String btnBackNew = "Новый адрес";                                             ///< Form name when adding a new address.
            public const String btnBackEdit = "Изменение адреса";                                       ///< Form name when address editing.
            public const String lblCityCaption = "Населенный пункт";                                    ///< 'City' caption.
            public const String lblCityDetail = "Нажмите для смены населенного пункта";                 ///< Tip for setting city.
            public const String lblStreetCaption = "Улица";                                             ///< 'Street' caption.
            public const String lblStreet = "Улица не выбрана";                                         ///< Tip for setting street.
            public const String lblStreetDetail = "Нажмите для выбора улицы";                           ///< Tip for setting street.
            public const String lblAddressCaption = "Адрес";                                            ///< 'Address' caption.
            public const String lblHome = "Дом";                                                        ///< 'House' caption.
            public const String lblHousing = "Корпус";                                                  ///< 'Housing' caption.
            public const String lblApartment = "Кв./Офис";                                              ///< 'Apartment' caption.
            public const String lblEntrance = "Подъезд";                                                ///< 'Entrance' caption.
            public const String lblFloor = "Этаж";                                                      ///< 'Floor' caption.
            public const String lblDoorphone = "Домофон";                                               ///< 'Doorphone' caption.
            public const String lblCommentCaption = "Дополнительная информация";                        ///< 'Additional info' caption.
            public const String EditHint = "Введите текст...";                                          ///< Hint for additional address info field.
            public const String btnSave = "Сохранить";                                                  ///< Save caption on button.
            public const String StreetIsRequired = "Необходимо выбрать улицу";                          ///< Validation message when street is empty.
            public const String HomeIsRequired = "Необходимо ввести № дома";                            ///< Validation message when home number is empty.
            public const String AddressSaveError = "Не удалось сохранить адрес";                        ///< Error message when saving address failed.
            public const String GeocodingWaitMessage = "Проверяем адрес";                               ///< Text of a message about the wait to check the address.
        }

        /// \brief Lebel of the form 'AddressListForm'
        public struct AddressListForm
        {
            public const String btnBack = "Адреса";                                                     ///< Form name.
            public const String rbList = "Список";                                                      ///< Caption for selection mode 'Address list'.
            public const String rbNew = "Новый";                                                        ///< Caption for selection mode 'New address'.
            public const String rbMaps = "Карта";                                                       ///< Caption for selection mode 'Maps'.
            public const String btnSelect = "Выбрать";                                                  ///< Caption on button.
            public const String lblLocationSettings = "Для определения своих координат, необходимо включить определение местоположения"; ///< Message about geolocation feature.
            public const String GeoCodingError = "Мы не смогли распознать ваш адрес. Пожалуйста, введите адрес вручную";  ///< End of dialog questioning.
            public const String GeoCodingCityError = "Мы не смогли определить ваш населенный пункт. Пожалуйста, введите адрес вручную";  ///< End of dialog questioning.
            public const String lblAddressCaption = "Адрес доставки";                                   ///< Form name.
            public const String lblEmptyList = "Список адресов пуст";                                    ///< Empty list message.
        }

        /// \brief Lebel of the form 'BankCardForm'
        public struct BankCardForm
        {
            public const String btnBack = "Мои карты";                                                  ///< Form name.
            public const String lblTitle = "Привязка карты";                                            ///< Caption text.
            public const String btnAddCard = "Добавить карту";                                          ///< Caption on button.
            /// <summary>
            /// {0} is the sum that is charged and later returned. Pass it already formatted with
            /// its currency.
            /// </summary>
            public const String RefundMinSum = "Со счёта будет списана сумма в размере {0}. Мы автоматически вернём списанную сумму после привязки карты.";  ///< Message when card refunds.
            public const String RemoveCardQuestion = "Вы уверены, что хотите удалить карту?";           ///< Question on deleting card.
            public const String SetDefaultCardQuestion = "Выбрать карту по умолчанию?";                 ///< Question on setting default card.
            public const String Prefix = "Карта";                                                       ///< Prefix text.
            public const String AddCardSuccess = "Карта успешно добавлена";                             ///< Message when card added success.
            public const String lblEmptyList = "Список карт пуст";                                       ///< Empty list message.
        }

        /// \brief Lebel of helpers with bank functions.
        public struct BankHelper
        {
            public const String lblDescription = "Подождите, обрабатываем платежа...";             ///< Description for payment dialog.
            public const String lblDescriptionInit = "Инициализируем платеж..."; ///< Initializing text for payment dialog.
            public const String lblDescriptionCancel = "Отменяем платеж...";                        ///< Cancel text for payment dialog.
            public const String lblDescriptionProcessing = "Обрабатываем платеж...";                ///< Processing text for payment dialog.
            public const String lblDescriptionComplete = "Завершаем платеж...";                     ///< Completing text for payment dialog.
            /// <summary>
            /// The text contains line breaks and escaped quotes around the cancel caption. That
            /// caption has to stay the same as Common.btnCancel for the instruction to make sense.
            /// </summary>
            public const String lblDescriptionCompleteSbp = "Обрабатываем платеж.\nЕсли перевод СБП завершен, заказ будет отправлен автоматически.\n\nЕсли вы хотите выбрать другой способ оплаты, нажмите кнопку \"Отмена\"."; ///< Sbp payment processing in payment dialog.
            /// <summary>
            /// The same layout as the Sbp text above, with the same reference to the cancel
            /// caption.
            /// </summary>
            public const String lblDescriptionCompletePayme = "Обрабатываем платеж.\nЕсли перевод PayMe завершен, заказ будет отправлен автоматически.\n\nЕсли вы хотите выбрать другой способ оплаты, нажмите кнопку \"Отмена\"."; ///< Payme payment processing in payment dialog.
            public const String PaymentIsnt = "Платеж банковской картой невозможен"; ///< Error message when processing payment.
            public const String OrderIikoNumber = "Номер заказа";                                   ///< Iiko order number.
            public const String PaymentReject = "Платеж отклонен"; ///< Payment declined.
            public const String PaymentError = "Ошибка проведения платежа"; ///< PaymentError message.
            public const String CardNoMoney = "Недостаточно средств на карте"; ///< Not enough money on the card
            /// <summary>
            /// The payment error texts here are shown as given, with no format arguments.
            /// </summary>
            public const String CardExpired = "Истек срок действия карты";                          ///< Card expired.
            public const String CardNumberBad = "Проверьте правильность ввода карточных данных";    ///< Incorrect card data.
            public const String ThreeDSecureFailed = "Неверный код подтверждения платежа";          ///< Incorrect 3DsSecure code.
            public const String ExpiredOnConfirmation = "Истек срок оплаты";                        ///< Payment time expired.
            public const String FraudSuspected = "Платеж заблокирован";                             ///< Payment declined by bank.
            /// <summary>
            /// {0} is the payment identifier. NotConfirmed wraps the same identifier in a warning.
            /// </summary>
            public const String PayOrderId = "Онлайн-платеж {0}";                                   ///< Payment Id mask text.
            public const String NotConfirmed = "Онлайн-платеж {0} НЕ ПОДТВЕРЖДЕН!!!";              ///< Payment is not confirmed text.
            public const String RefundSuccess = "Денежные средства будут возвращены на карту";      ///< Message when refund started.
            public const String RefundError = "Для отмены платежа и возврата денежных средств необходимо связаться с оператором"; ///< Message when refund withd error.
            public const String RefundSuccessPushTitle = "Возврат денежных средств";               ///< Push message title when refund success.
            public const String RefundSuccessPushDesc = "Нам не удалось создать заказ. Денежные средства будут возвращены на карту."; ///< Push message description when refund success.
        }

        /// \brief Lebel of the form 'BarCodeForm'
        public struct BarCode
        {
            public const String btnMenu = "Бонусная карта";                                         ///< Form name.
            public const String lblDescriptionOk = "Поднесите код к сканеру";                       ///< Description when barcode success.
            /// <summary>
            /// The quoted button name must match btnRepeat, written in uppercase.
            /// </summary>
            public const String lblDescriptionFail = "Не удалось сформировать код. Нажмите кнопку \"ОБНОВИТЬ\"";  ///< Description when barcode error.
            public const String btnRepeat = "Обновить";                                             ///< Caption on button.
            public const String ExpiresTo = "Действует до";                                         ///< Expires to info text.
        }

        /// \brief Lebel of the form 'BasketForm'
        public struct BasketForm
        {
            public const String btnBack = "Корзина";                                                ///< Form name.
            public const String btnPromoCode = "Промокод";                                          ///< Caption on promo code button.
            public const String EditHint = "Введите текст…";                                        ///< Hint for promo code field.
            public const String PromoCodeNotFound = "Промокод не найден";                           ///< Message when promo code is not found.
            public const String PromoCodeApply = "Промокод применен";                               ///< Message when promo code applied.
            public const String btnOrder = "Оформить заказ";                                        ///< Caption on make order button.
            public const String lblCountFooterTitle = "Всего позиций";                              ///< Caption on footer with product count.
            public const String lblSumFooterTitle = "Сумма заказа";                                 ///< Caption on footer with order sum.
            public const String lblDiscountFooterTitle = "Скидка";                                  ///< Caption on footer with order discount.
            public const String lblMarkupFooterTitle = "Сервисный сбор";                            ///< Caption on footer with service charge.
            public const String lblDiscountByPromoCodeFooterTitle = "Промокод";                     ///< Caption on footer with promo code discount.
            public const String lblSumDeliveryFooterTitle = "Стоимость доставки";                   ///< Caption on footer with delivery sum.
            public const String lblPayFooterTitle = "Итого к оплате";                               ///< Caption on footer with order sum to pay.
            public const String lblBonusReg = "Проверить бонусы";                                   ///< Text of slider for registration when paying bonuses.
            public const String lblBonusRefresh = "Обновить";                                       ///< Text of slider for refresh when paying bonuses.
            public const String lblIsSaleByTerminalPart = "Блюдо недоступно для заказа в текущем заведении"; ///< Message for disabled for terminal product.
            public const String lblIsSaleByTerminalCity = "Блюдо недоступно для заказа в текущем городе";    ///< Message for disabled for city product.
            public const String lblIsSaleByTerminalRegion = "Блюдо недоступно для заказа в текущем регионе"; ///< Message for disabled for region product.
            public const String lblNameBonusUpdate = "Скидки и бонусы";                             ///< Form name when paying bonuses.
            public const String lblNameBonusComplete = "Можно оплатить";                            ///< Form name when paying bonuses.
            public const String lblEmptyList = "Корзина пуста";                                      ///< Message when basket is not contain products.
            public const String lblUpSaleCategory = "Добавьте к заказу";                            ///< Title of the upsale category.
            public const String lblFreeProductCategory = "Добавь подарок в корзину";                ///< Title of the free products category.
            public const String PopupMenuRemoveAll = "Очистить корзину";                            ///< Text of the popup menu for removing all products.
            public const String OrderTypeUnionFail = "Совместный заказ позиций для разных типов заказа недоступен"; ///> Message when adding a product to a basket if its order type is not equal.
            public const String ProductByOrderTypeUnavailable = "Недоступны к заказу";              ///> 'Not available for order' caption.
            public const String ProductByOrderTimeUnavailable = "недоступно";                       ///> 'Not available' text.
            public const String ProductByOrderTimeUnavailableReject = "Недоступно на данный момент";        ///> 'Not available at the moment' message.
        }

        /// \brief Lebel of the form 'BasketForm'
        public struct BonusInfoForm
        {
            public const String lblTitle = "Бонусы";                                               ///< Form name.
            public const String rbTransaction = "Операции";                                        ///< Caption on transaction history tab.
            public const String lblTransactionPeriodTitle = "Операции за";                         ///< Caption on selector for transaction history period.
            public const String lblEmptyTransactionList = "Список операций пуст";                      ///< Message when transaction list is not contain transactions.
            public const String lblTransactionHeaderSumInc = "Начислено";                          ///< Caption on header for transaction history period with increment.
            public const String lblTransactionHeaderSumDec = "Списано";                            ///< Caption on header for transaction history period with decrement.
            public const String RefillWalletInc = "Пополнение счёта";                              ///< Transaction comment on refill wallet.
            public const String RefillWalletDec = "Списание со счёта";                             ///< Transaction comment on decrement wallet.
            public const String ResetRefillWallet = "Сгорание пополнения счёта";                   ///< Transaction comment on refill wallet to reset.
            public const String PayFromWallet = "Оплата заказа со счёта";                          ///< Transaction comment on payment for order from the wallet.
            public const String CancelPayFromWallet = "Отмена оплаты заказа со счёта";             ///< Transaction comment on payment cancel for order from the wallet.
            public const String RefillWalletFromOrder = "Пополнение счёта из заказа";              ///< Transaction comment on refill wallet from order.
            public const String CancelRefillWalletFromOrder = "Отмена пополнения баланса из заказа"; ///< Transaction comment on cancel refill wallet from order.
            public const String AutomaticRefillWalletInc = "Автоматическое пополнение счёта";      ///< Transaction comment on automatic refill wallet.
            public const String AutomaticRefillWalletDec = "Автоматическое списание со счёта";     ///< Transaction comment on automatic decrement wallet.
            public const String ResetAutomaticRefillWallet = "Сгорание периодического пополнения счёта"; ///< Transaction comment on automatic refill wallet to reset.
            public const String AbortOrder = "Отмена заказа";                                      ///< Transaction comment on order aborting.
            public const String ChangeGuestCategory = "Изменение категории";                       ///< Transaction comment change student category.
            public const String Order = "Заказ";                                                   ///< 'Order' prefix.
            public const String rbBonusInfo = "Информация";                                        ///< Caption on help tab.
            public const String lblRankDescription = "Процент бонусов, который Вы получаете с каждого заказа"; ///< Title of level description.
        }

        /// \brief Lebel of the form 'BookTableForm'
        public struct BookTableForm
        {
            public const String lblTitle = "Забронировать стол";                                        ///< Form and card name.
            public const String lblTerminalCaption = "Где";                                             ///< 'Where' caption on monbile terminal selector text.
            public const String lblTerminalName = "Место не выбрано";                                   ///< 'Adddress is not selected' caption.
            public const String lblTerminalDetail = "Нажмите для выбора места";                         ///< Tip 'Press to choose the place'.

            public const String lblName = "Имя";                                                        ///< 'Name' caption on name text.
            public const String lblPhone = "Телефон";                                                   ///< 'Phone' caption on phone text.
            public const String lblDateTimeCaption = "Когда";                                           ///< 'When' caption on selector text.
            public const String btnDate = "Сегодня";                                                    ///< 'Today' caption in date picker.
            public const String lblPersonCaption = "Сколько вас";                                       ///< 'How many are' caption on selector text.
            public const String lblTableCaption = "№ стола";                                            ///< 'Table #' caption on selector text.
            public const String lblCommentCaption = "Комментарий";                                      ///< 'Comment' caption on comment text.
            public const String btnBook = "Забронировать";                                              ///< Caption on button.

            public const String NameIsNull = "Необходимо ввести имя";                                   ///< Validation text when name is empty.
            public const String PhoneIsNull = "Необходимо ввести телефон";                              ///< Validation text when phone is empty.
            public const String TerminalIsNull = "Необходимо выбрать ресторан";                         ///< Validation text when mobile terminal is not select.
            public const String TimeErrorLess = "Указано некорректное время";                           ///< Validation text when datetime is less or current datetime.
            /// <summary>
            /// {0} takes the nearest allowed time as display text.
            /// </summary>
            public const String TimeErrorBookTableGapMinInMinute = "К сожаление, выбранное время недоступно. Ближайшее доступное время — {0}"; ///< Validation text when gap is invalid.
            /// <summary>
            /// {0} takes the latest allowed time as display text.
            /// </summary>
            public const String TimeErrorBookTableGapMaxInMinute = "К сожаление, выбранное время недоступно. Доступное время — до {0}"; ///< Validation text when gap is invalid.
            public const String TableIsNull = "Необходимо указать № стола";                             ///< Validation text when table number is empty.

            public const String Error = "Не удалось забронировать стол. Попробуйте повторить позднее"; ///< Error message when book table failed.
            public const String Complete = "Спасибо! Ваша заявка на бронь стола принята";               ///< Message when book table success.
            public const String EmailSubject = "Новая бронь стола";                                     ///< Subject for email when book table success.
        }

        /// \brief Lebel of the form 'CheckCreateOrder'
        public struct CheckCreateOrder
        {
            /// <summary>
            /// {0} takes the formatted minimum sum, currency included, because the string adds no
            /// currency of its own.
            /// </summary>
            public const String RejectMinSum1 = "Минимальная сумма заказа {0}";                         ///< Message when min order sum is invalid.
            public const String RejectWorkTime2 = "Сейчас мы закрыты. Ждем ваших заказов в рабочее время!";    ///< Message when not work time.
            public const String RejectByZone3 = "Заказ не может быть доставлен по указанному адресу. Обратите внимание на условия доставки."; ///< Message when delivery zone is not complete.
            /// <summary>
            /// An empty string. Any text built from it shows nothing for this case.
            /// </summary>
            public const String RejectStopList4 = "";                                                   ///< Message on error validation products in stop list.
            /// <summary>
            /// The trailing ": " lets the names of the unavailable items be appended directly.
            /// </summary>
            public const String RejectStopList = "Приносим свои извинения!\nНекоторые позиции (добавки) недоступны в данном кафе: ";  ///< Message on error validation products in stop list.
            /// <summary>
            /// An empty string, the same as RejectStopList4.
            /// </summary>
            public const String RejectPriceList5 = "";                                                  ///< Message about changing prices in the basket due to updating.
            public const String RejectWorkBreakDelivery = "Приносим свои извинения!\nКафе закрыто на технический перерыв.";     ///< Message on error validation not work break delivery.
            public const String RejectWorkBreakSelfService = "Приносим свои извинения!\nКафе закрыто на технический перерыв.";  ///< Message on error validation not work break self service.
            public const String RejectAddress = "Доставка по данному адресу не осуществляется";         ///< Validation 'Invalid delivery address'.
            public const String RejectBase = "Что-то пошло не так";                                     ///< Uncknown error.
        }

        /// \brief Lebel of the form 'Checkin'
        public struct Checkin
        {
            public const String ErrorDefault = "Не удается получить доступ к заказу";                  ///< 'Can not get access to the order' error message.
            public const String CannotFindOrderByCode = "Неверный код. Попробуйте ещё раз";             ///< 'Invalid code. Please try again' error message.
            public const String AmbiguousOrderByCode = "Найдено несколько заказов";                     ///< 'Found multiple order' error message.
            public const String ExceptionWhileCallingToPos = "Ошибка POS-сервера";                      ///< 'Pos-server error' error message.
            public const String CannotGetLockForOrder = "Обратитесь за помощью к сотруднику заведения"; ///< 'Please contact a staff member of the establishment' error message.
            public const String IikoFrontTimeout = "Таймаут кассы";                                     ///< 'Cashier timeout' error message.
            public const String InvalidOrderStatusForCheckin = "Заказ закрыт";                          ///< 'Order closed' error message.
        }

        /// \brief General localization
        public struct Common
        {
            /// <summary>
            /// This is a two-letter country code in the ISO 3166 style. It pairs with the ISO 4217
            /// currency code below.
            /// </summary>
            public const String LocaleCode = "BY";                                                      ///< Locale code.
            public const String CurrencyCode = "BYN";                                                    ///< Currency code.
            /// <summary>
            /// This is kept as text with a comma as the decimal separator. Parse it with a culture
            /// that uses a comma for decimals. Under the invariant culture the comma counts as a
            /// group separator, so "0,05" is read as 5 rather than 0.05.
            /// </summary>
            public const String MinSumTransaction = "0,05";                                             ///< Minimal sum transaction for payment by bonuses.
            /// <summary>
            /// The letters follow a day.month.year notation, not .NET custom date format syntax. In
            /// .NET format strings "m" means minutes, so the value must be converted before it is
            /// given to DateTime.ToString.
            /// </summary>
            public const String DateFormat = "d.m.Y";                                                   ///< Date format.
            /// <summary>
            /// The prefix is kept with its leading "+". The example string below leaves the "+"
            /// out.
            /// </summary>
            public const String PhonePrefix = "+375";                                                   ///< Phone format.
            /// <summary>
            /// The string is "375" followed by nine asterisks, 12 characters in all. That equals
            /// PhoneMinLength.
            /// </summary>
            public const String PhoneExample = "375*********";                                          ///< Phone example.
            public const String PhonePrefixDefault = "+375";                                            ///< Phone prefix allowed by default when entering.
            /// <summary>
            /// Lengths are stored as strings and must be parsed to integers before they are
            /// compared.
            /// </summary>
            public const String PhoneMinLength = "12";                                                  ///< Phone min length.
            /// <summary>
            /// "+375" plus nine digits is 13 characters, which matches this default length.
            /// </summary>
            public const String PhoneDefaultLength = "13";                                              ///< Phone default length.
            /// <summary>
            /// The maximum leaves room for 3 characters beyond the default length of 13.
            /// </summary>
            public const String PhoneMaxLength = "16";                                                  ///< Phone max length.
            public const String CountShortStr = "шт";                                                   ///< <i>Piece</i> short string.
            public const String GramShortStr = "г";                                                     ///< <i>Gram</i> short string.
            public const String KilogramShortStr = "кг";                                                ///< <i>Kilogram</i> short string.
            public const String MilliliterShortStr = "мл";                                              ///< <i>Milliliter</i> short string.
            public const String LiterShortStr = "л";                                                    ///< <i>Liter</i> short string.
            public const String MinuteShortStr = "мин";                                                 ///< <i>Minute</i> short string.
            public const String SecondShortStr = "сек";                                                 ///< <i>Second</i> short string.
            public const String HourShortStr = "ч";                                                     ///< <i>Hour</i> short string.
            public const String MonthSortStr = "мес";                                                   ///< <i>Month</i> short string.
            public const String CurrencyStr = "руб";                                                    ///< <i>Ruble</i> string.
            public const String CurrencyShortStr = "р";                                                 ///< <i>Ruble</i> short string.
            /// <summary>
            /// The arguments are swapped on output, so argument 1 is printed first.
            /// String.Format(CurrencySumFormat, "р", "12,50") gives "12,50 р", with the sum before
            /// the currency word.
            /// </summary>
            public const String CurrencySumFormat = "{1} {0}";                                          ///< Format money.
            /// <summary>
            /// The rounding step is kept as text and must be parsed before arithmetic. "1" rounds
            /// bonus sums to whole units.
            /// </summary>
            public const String BonusRoundSumUnit = "1";                                                ///< Rounding of the bonus amount.
            public const String Number = "№";                                                           ///< <i>Number</i> string.
            public const String btnYes = "Да";                                                          ///< Yes caption.
            public const String btnNo = "Нет";                                                          ///< No caption.
            public const String btnOk = "OK";                                                          ///< OK caption.
            public const String btnCall = "Позвонить";                                                  ///< Caption on call button.
            public const String btnNotNow = "Не сейчас";                                                ///< Caption on cancel button.
            public const String btnCancel = "Отмена";                                                   ///< Caption on cancel button.
            public const String btnNext = "Далее";                                                      ///< Caption on next button.
            public const String btnMaps = "Открыть место на карте";                                     ///< Caption on open in maps button.
			public const String MapsOpenError = "Не удается отобразить место на карте";                 ///< Error message when open on map failed.
            public const String btnPhone = "Осуществить вызов";                                         ///< Caption on close call dialog.
			public const String PhoneOpenError = "Не удается вызвать номер";                            ///< Error message when opens phone number.
			public const String btnEmail = "Написать письмо";                                           ///< Caption on send mail button.
			public const String EmailOpenError = "Не удается отправить письмо";                         ///< Error message when opens send mail dialog.
            public const String btnWww = "Открыть ссылку";                                              ///< Caption on open link button.
			public const String WwwOpenError = "Не удается открыть ссылку";                             ///< Error message when opens url.
            public const String IsOffline = "Отсутствует подключение";                                  ///< Error message theres is not connection.
            public const String ServerError = "Произошла ошибка на сервере";                            ///< Error message when something wrong on server.
            public const String MondayShort = "Пн";                                                     ///< <i>Monday</i> short string.
            public const String TuesdayShort = "Вт";                                                    ///< <i>Tuesday</i> short string.
            public const String WednesdayShort = "Ср";                                                  ///< <i>Wednesday</i> short string.
            public const String ThursdayShort = "Чт";                                                   ///< <i>Thursday</i> short string.
            public const String FridayShort = "Пт";                                                     ///< <i>Friday</i> short string.
            public const String SaturdayShort = "Сб";                                                   ///< <i>Saturday</i> short string.
            public const String SundayShort = "Вс";                                                     ///< <i>Sunday</i> short string.
            public const String StreetShort = "ул";                                                     ///< <i>Street</i> short string.
            public const String HomeShort = "д";                                                        ///< <i>Home</i> short string.
            public const String HousingShort = "кор";                                                   ///< <i>Housing</i> short string.
            public const String ApartmentShort = "кв";                                                  ///< <i>Apartment</i> short string.
            public const String EntranceShort = "под";                                                  ///< <i>Entrance</i> short string.
            public const String FloorShort = "эт";                                                      ///< <i>Floor</i> short string.
            public const String DoorphoneShort = "домоф";                                               ///< <i>Doorphone</i> short string.
            public const String AdditionalShort = "доп";                                                ///< <i>Additional</i> short string.
            public const String PeriodFromPrefix = "с";                                                 ///< Period 'from' prefix.
            public const String PeriodToPrefix = "до";                                                  ///< Period 'to' prefix.
            public const String PeriodFromCurrencyPrefix = "от";                                        ///< Price currency 'from' prefix.
            public const String SexNotSpecified = "Не определен";                                       ///< Undefined gender.
            public const String SexMale = "Мужской";                                                    ///< <i>Male</i> gender.
            public const String SexWomen = "Женский";                                                   ///< <i>Female</i> gender.
            public const String NotificationChannel = "Уведомления";                                    ///< Notification channel title.
            public const String AppStore = "App Store";                                                 ///< App store url name.
            public const String GooglePlay = "Google Play";                                             ///< Google play store url name.
            public const String Waiting = "Ожидайте";                                                   ///< 'Waiting' message.
        }

        /// \brief Lebel of the form 'Config'
        public struct Config
        {
            public const String LockAppTextDefault = "Приложение временно закрыто на технические работы. Приносим свои извинения за причиненные неудобства.";                                                 ///< Message from locked file.
        }

        /// \brief Lebel of the form 'ConfigExternal'
        public struct ConfigExternal
        {
            /// <summary>
            /// There are no placeholders, so the waiting time in this text is fixed and never
            /// filled in.
            /// </summary>
            public const String CreateOrderResultNotConfirmedMessagePhone = "Ваш заказ принят!\nПроверьте статус заказа через 10 минут";                    ///< Message when order not confirmed.
            public const String CreateOrderResultNotConfirmedMessage = "Ваш заказ принят!\nПроверьте статус заказа через 10 минут";                       ///< Message when order not confirmed.
            /// <summary>
            /// {Time} is a named token, not a numeric composite-format index. It has to be replaced
            /// by name, for example with String.Replace. Passed to String.Format as it stands, the
            /// text raises a FormatException.
            /// </summary>
            public const String CreateOrderResultConfirmedMessage = "Ваш заказ принят!\nОжидайте курьера в течение {Time}";                                ///< Message when order confirmed.
            public const String CreateOrderResultSelfServiceConfirmedMessage = "Ваш заказ принят!";                                                   ///< Message when order confirmed for self service.
            public const String UpdateNotification = "Ваша версия устарела,\nтребуется обновление приложения"; ///< Application update require message.

        }

        /// \brief Lebel of the form 'BankCardForm'
        public struct ContactListForm
        {
            public const String btnMenu = "Контакты";                                               ///< Form name.
            public const String lblEmptyList = "Список контактов пуст";                                  ///< Empty list message.
        }

        /// \brief Lebel of the form 'CreateOrder'
        public struct CreateOrder
        {
            public const String NewOrderSuccess = "Новый заказ доставки";                          ///< Subject for email when create order success.
            public const String NewOrderFail = "Не удалось создать заказ";                         ///< Subject for email when create order fail.
        }

        /// \brief Lebel of the mail sender helpers.
        public struct EmailHelper
        {
            public const String SubjectOrderNew = "Новый заказ доставки";                                                       ///< Subject for email when create order success.
            public const String SubjectOrderError = "Не удалось создать заказ";                                                 ///< Subject for email when create order fail.
        }

        /// \brief Lebel of helpers with geocoding functions.
        public struct Geocoding
        {
            public const String GeoCodingError = "Мы не смогли распознать ваш адрес. Пожалуйста, введите адрес вручную"; ///< Geocoding error message.
        }

        /// \brief Lebel of the form 'GroupListForm'
        public struct GroupListForm
        {
            public const String btnBack = "Меню";                                                      ///< Form name.
            public const String ActionListCaption = "Акции";                                        ///< Form name.
            public const String StatusAllUpdateComplete = "Обновление статусов завершено";          ///< Status message on complete refresh.
            public const String StatusUpdateError = "Не удалось обновить статус заказа";            ///< Status message on refresh error.
            /// <summary>
            /// {0} is the order number, which is shown inside the sentence.
            /// </summary>
            public const String StatusUpdateIsChange = "Статус заказа {0} обновлен";                ///< Status message is changed.
            /// <summary>
            /// {0} is the order number, the same as in StatusUpdateIsChange.
            /// </summary>
            public const String StatusUpdateIsntChange = "Статус заказа {0} не изменился";          ///< Status message is't changed.
            public const String ExitMessage = "Нажмите ещё раз для выхода";                         ///< Message to close application.
            public const String ClearBasketAfterChangeDepartment = "При смене заведения корзина будет очищена. Вы хотите продолжить?"; ///< Dialog question.
            public const String ClearBasketAfterChangeOrderType = "При смене типа заказа или изменении адреса корзина будет очищена. Вы хотите продолжить?"; ///< Dialog question.
            public const String lblDepartmentTitle = "Рестораны";                                   ///< Iiko department title text.
            public const String btnDepartment = "все >";                                            ///< Iiko departments list button.
            public const String departmentUnavailableByAddress = "Недоступно для выбранного адреса";       ///< Iiko department is unavailable by selected address text.
            public const String departmentUnavailableByDeliveryTerminal = "Недоступно для выбранной точки"; ///< Iiko department is unavailable by selected mobile terminal text.
        }

        /// \brief Lebel of the form 'HistoryForm'
        public struct HistoryForm
        {
            public const String btnBack = "Заказ";                                                  ///< Form name.
            public const String lblStatusCaption = "Статус";                                        ///< Order status.
            public const String lblDeliveryTypeCaption = "Вид доставки";                            ///< Order delivery type caption.
            public const String lblHowTimesCaption = "Регулярность";                                ///< Journal order delivery period caption.
            public const String lblOrderCountCaption = "Длител. (недель)";                          ///< Journal order duration caption.
            public const String lblDurationCaption = "Количество дней";                             ///< Uniq order duration caption.
            public const String lblCustomCheckFirst = "Nutrio мне порекомендовал друг";             ///< The recommendation of a friend.
            public const String lblCustomCheckSecond = "Мне нужен комплект столовых приборов";      ///< I need a set of cutlery.
            public const String lblPayCaption = "Способ оплаты";                                    ///< Order payment of caption.
            public const String lblDeliverySumCaption = "Сумма доставки";                           ///< Order of delivery sum caption.
            public const String lblSumCaption = "Итого";                                            ///< Order sum caption.
            public const String lblSumWithDiscountCaption = "Итого (со скидкой)";                   ///< Order sum with discount caption.
            public const String lblRecipientCaption = "Получатель";                                 ///< Recipient caption.
            public const String lblCommCaption = "Комментарий";                                     ///< Additional info caption.
            public const String lblOrderCaption = "Блюда в заказе";                                 ///< Products caption.
            public const String btnLocationCourier = "Отследить курьера";                           ///< Caption on track courier button.
            public const String btnCall = "Позвонить";                                              ///< Caption on call button.
            public const String btnRepeat = "Повторить";                                            ///< Caption on repeat button.
            public const String btnOpinion = "Оставить отзыв";                                      ///< Caption on open feedback button.
            public const String RepeatOrderException = "Заказ не может быть продублирован";        ///< Error message when a problem with repeat order.
            public const String RepeatOrderItemError = "Заказ изменен, некоторые позиции на данный момент недоступны для заказа"; ///< Error message when some products of the old order are currently unavailable. 
            public const String RepeatOrderError = "Данный заказ не может быть продублирован. Ни один из товаров не доступен для заказа";   ///< Error message when all products of the old order are currently unavailable.
            public const String NoNumber = "Без номера";                                            ///< Caption when order has not sent yet.
            public const String SelfService = "С+СОБОЙ";                                            ///< Self-service caption.
            public const String Delivery = "С+ДОСТАВКОЙ";                                           ///< Delivery caption.
            public const String OrderLoadError = "Информация о заказе недоступна";                  ///< Error message when order load failed.
            public const String CourierLocationError = "Не удается отследить курьера. Попробуйте повторить позднее"; ///< Error message when couriers location error.
            public const String LocalStatusNotSent = "Не отправлен";                                ///< localStatus.notSent message.
            public const String LocalStatusNew = "Новый";                                           ///< localStatus.new message.
            public const String LocalStatusWait = "Ждет отправки";                                  ///< localStatus.wait message.
            public const String LocalStatusOnWay = "В пути";                                        ///< localStatus.onWay message.
            public const String LocalStatusOnReady = "Готов к выдаче";                              ///< localStatus.onReady message.
            public const String LocalStatusInProgress = "Готовится";                                ///< localStatus.inProgress message.
            public const String LocalStatusClose = "Закрыт";                                        ///< localStatus.close message.
            public const String LocalStatusCancel = "Отменен";                                      ///< localStatus.cancel message.
            public const String LocalStatusDelivery = "Доставлен";                                  ///< localStatus.delivery message.
            public const String LocalStatusReady = "Выполнен";                                      ///< localStatus.ready message.
            public const String LocalStatusUnconfirm = "Не подтвержден";                            ///< localStatus.unconfirm message.
            public const String LocalStatusProcessing = "В обработке";                              ///< localStatus.processing message.
            public const String NewOrder = "Новый заказ";                                           ///< New order caption.
            public const String Undefined = "Не определена";                                        ///< Bonus discount not determined.
            public const String Bonus = "Бонусы";                                                   ///< Bonus caption.
			public const String AddressRepeatConfirm = "Вы хотите повторить заказ на тот же адрес?";///< Confirm dialog when repeating order on an address with the same settings.
            public const String TerminalRepeatConfirm = "Вы хотите забрать заказ на той же точке?"; ///< Confirm dialog when repeating order on an terminal with the same settings.
        }

        /// \brief Lebel of the form 'HistoryListForm'
        public struct HistoryListForm
        {
            public const String btnBack = "Мои заказы";                                             ///< Form name.
            public const String lblEmptyList = "Список заказов пуст";                                  ///< Message when order history list is empty.
            public const String NewOrder = "Новый заказ";                                           ///< Message on swipe left history list item text.
			public const String RemoveError = "Нельзя удалить заказ пока выполняется синхронизация";    ///< Message on swiper remove event while sync is progresss.
			/// <summary>
			/// {0} is the number of days left. The "дн." abbreviation follows it.
			/// </summary>
			public const String OrderExpiredDayDesc = "До завершения программы осталось {0} дн.";   ///< Message in order header before the completion of the program.
            public const String OrderExpiredDesc = "Программа завершена";                           ///< Message in order header at the end of the program.
            public const String btnRepeat = "Повторить";                                            ///< Caption on repeat button.
        }

        /// \brief Lebel of the form 'HistoryListForm'
        public struct LoyaltyForm
        {
            public const String btnDownload = "Загрузить"; ///< Caption on download fulldata.
            /// <summary>
            /// Argument 0 is a button caption shown in quotes. Argument 1 goes on a new line, also
            /// in quotes. Both arguments are required.
            /// </summary>
            public const String lblDescription = "Для продолжения нажмите кнопку \"{0}\", мы загрузим все необходимые данные\n\"{1}\"";
            public const String downloadTitle = "Загрузка"; ///< Title text on download tullDate dialog.
            /// <summary>
            /// {0} is a name shown in quotes.
            /// </summary>
            public const String downloadMessage = "Сейчас будут загружены данные \"{0}\" (~10MB).\nВы согласны?";  ///< Message text on download fulldata dialog.
        }

        /// \brief Labels of manager push notifications
        public struct ManagerNotification
        {
            public const String SupportRequired = "Вам необходимо обратиться в вашу службу технической поддержки IIKO"; ///< Notify when remote session is error or internal error.
            public const String AllProductProhibitedToSale = "iiko. Нет продуктов доступных на всех точках, расчет адреса доставки недоступен"; ///< Notify when all products prohibited to sale in all terminals.
        }

        /// \brief Lebel of the form 'MenuForm'
        public struct MenuForm
        {
            public const String lblTitle = "Профиль";                                               ///< Form name.
            public const String lblRankCaption = "Статус";                                          ///< Rank name.
            public const String lblBonusRefresh = "Обновить";                                       ///< Text of slider for refresh when paying bonuses.
            public const String lblReferral = "Пригласить друга";                                   ///< Form name.
            public const String lblReferralDescription = "Делитесь реферальным кодом со своими друзьями";  ///< Description
            public const String lblHistory = "Мои заказы";                                          ///< Form name.
            public const String lblHistoryDescription = "Информация и статус заказов, оформленных ранее";  ///< Description
            public const String lblBankCard = "Мои карты";                                          ///< Form name.
            public const String lblBankCardDescription = "Сохраненные банковские карты";            ///< Description
            public const String lblMessage = "Уведомления";                                         ///< Form name.
			public const String lblMessageDescription = "Новости, акции, информация об изменении статуса заказов в виде push-уведомлений";   ///< Description
            public const String lblBarCode = "Бонусная карта";                                      ///< Form name.
            public const String lblBarCodeDescription = "Ваша бонусная карта. Для использования бонусной карты покажите код на кассе";  ///< Description
            public const String lblBookTable = "Забронировать стол";                                ///< Form name.
            public const String lblBookTableDescription = "Бесплатный и быстрый способ зарезервировать стол в нашем заведении";  ///< Description
            public const String lblFreeProduct = "Мои подарки";                                     ///< Form name.
            public const String lblFreeProductDescription = "Информация о подарочных блюдах, которые доступны для заказа";         ///< Description
            public const String lblNews = "Новости";                                                ///< Form name.
            public const String lblNewsDescription = "Новости и акции";                             ///< Description
            public const String lblReviewList = "Отзывы";                                           ///< Form name.
            public const String lblReviewListDescription = "Отзывы о нашей работе";                 ///< Description
            public const String lblSupport = "Связаться с нами";                                    ///< Form name.
            public const String lblSupportDescription = "Нажмите, чтобы связаться с нашей поддержкой";          ///< Description
            public const String lblFeedback = "Оставить отзыв";                                     ///< Form name.
            public const String lblFeedbackDescription = "Оставьте свой отзыв о нашей работе";      ///< Description
            public const String lblExternalUrl = "Внешняя ссылка";                                  ///< Form name.
            public const String lblExternalUrlDescription = "Дополнительная информация по ссылке";  ///< Description
            public const String ReferralCodeGenError = "Не удалось сгенерировать реферальный код. Попробуйте повторить позже";
        }

        /// \brief Lebel of the form 'MessageListForm'
        public struct MessageListForm
        {
            public const String btnBack = "Уведомления";                                            ///< Form name.
            public const String lblEmptyList = "Список пуст";                                       ///< Empty pager title message.
            public const String btnNews = "Новости";                                                ///< Caption pager title.
            public const String btnNotification = "Сообщения";                                      ///< Caption pager title.
            public const String btnOk = "Перейти";                                                  ///< Caption on button to go to order.
            public const String Copy = "Скопировать текст";                                         ///< Menu item to copy a text of a message.
            public const String Copied = "Скопировано";                                             ///< Message on copy a text of a message.
            public const String lblOrderTitle = "Изменился статус заказа";                          ///< Message title on go to order.
        }

        /// \brief Lebel of the form 'Metrics'
        public struct Metrics
        {
            /// <summary>
            /// These values are analytics event keys, not text for the user. Renaming one sends its
            /// events under a new key.
            /// </summary>
            public const String MetricsInitApp = "dmEventInitApp"; ///< Metrics key for init application.
            public const String MetricsStartApp = "dmEventStartApp"; ///< Metrics key for start application.
            public const String MetricsLoginUser = "dmEventLoginUser"; ///< Metrics key for login user.
            public const String MetricsGroupSelect = "dmEventGroupSelect"; ///< Metrics key for group select.
            public const String MetricsActionSelect = "dmEventActionSelect"; ///< Metrics key for action select.
            public const String MetricsProductSelect = "dmEventProductSelect"; ///< Metrics key for product select.
            public const String MetricsAddBasket = "dmEventAddBasket"; ///< Metrics key for add to basket.
            public const String MetricsCheckoutOrder = "dmEventCheckoutOrder"; ///< Metrics key for checkout order.
            public const String MetricsSendOrderPrepare = "dmEventSendOrderPrepare"; ///< Metrics key for send order prepare.
            public const String MetricsSendOrder = "dmEventSendOrder"; ///< Metrics key for send order finish.
            public const String MetricsPushAlert = "dmEventPushAlert"; ///< Metrics key for receive push alert.
            public const String MetricsPushEnabled = "dmEventPushEnabled"; ///< Metrics key for receive push enabled.
            public const String MetricsPushDisabled = "dmEventPushDisabled"; ///< Metrics key for receive push disabled.
        }

        /// \brief Lebel of the form 'NewsListForm'
        public struct NewsListForm
        {
            public const String btnMenu = "Новости";                                                ///< Form name.
            public const String lblEmptyList = "Список новостей пуст";                                 ///< Message when news list is not contain news.
        }

        /// \brief NomenclatureEntity Localization
        public struct Nomenclature
        {
            public const String OrderTimeRejectMessage = "Пока нельзя заказать:"; ///< Message when time not contained in nomenclature order time sheet.
        }

        /// \brief Lebel of the form 'OpinionForm'
        public struct OpinionForm
        {
            public const String btnBack = "Оставить отзыв";                                         ///< Form name.
            public const String lblRate = "Общая оценка";                                           ///< Caption before rate bar.
            public const String eCommentHint = "Комментарий…";                                      ///< Hint for additional entery.
            public const String btnSend = "Отправить";                                              ///< Caption on button open form.
            public const String btnClose = "Закрыть";                                               ///< Caption on button close form.
            public const String TypeCommon = "Общие впечатления";                                   ///< Com feedback caption.
            public const String TypeCourier = "Скорость";                                           ///< Courier feedback caption.
            public const String TypeDeliveryOperator = "Колл-центр";                                ///< Delivery operator feedback caption.
            public const String TypeDeliveryFood = "Качество еды";                                  ///< Delivery food feedback caption.
            public const String SaveCheck = "Необходимо ответить на один из вопросов";              ///< Validation 'You must answer one of the questions'.
            public const String lblImageCaption = "Фото";                                           ///< Caption before image bar.
            public const String lblImageDesc = "Добавить фото";                                   ///< Caption on image button when image is default.
        }

        /// \brief Lebel of the form 'OrderCheckoutForm'
        public struct OrderCheckoutForm
        {
            public const String btnBack = "Оформление";                                             ///< Form name.
            public const String btnSendOrder = "Далее";                                             ///< Button caption.
            public const String lblRecipientCaption = "Получатель";                                 ///< Label name.
            public const String eNameHint = "Имя";                                                  ///< Editor hint.
            public const String ePhoneHint = "Телефон";                                             ///< Editor hint.
            public const String lblTypeCaption = "Тип заказа";                                      ///< Label name.
            public const String lblDelivery = "С+ДОСТАВКОЙ";                                        ///< Order menu item.
            public const String lblSelfService = "С+СОБОЙ";                                         ///< Order menu item.
            public const String lblAddressCaption = "Адрес доставки";                               ///< Label name.
            public const String btnDeliveryInfo = "Информация о доставке";                          ///< Label name.
            public const String lblAddressName = "Адрес не выбран";                                 ///< Address name.
            public const String lblAddressDetail = "Нажмите для выбора адреса";                     ///< Label name.
            public const String lblTerminalCaption = "Где забрать";                                 ///< Label name.
            public const String lblTerminalName = "Точка самовывоза не выбрана";                    ///< Self service terminal name.
            public const String lblTerminalDetail = "Нажмите для выбора точки самовывоза";          ///< Label name.
            public const String lblTerminalCaption2 = "Откуда привезти";                            ///< Label name.
            public const String lblTerminalName2 = "Место приготовления не выбрано";                ///< Terminal name.
            public const String lblTerminalDetail2 = "Нажмите для выбора места приготовления";      ///< Label name.
			public const String lblChangeBasketProductCaption = "Количество дней в курсе";          ///< Label main product caption for change basket.
			public const String lblHowTimesCaption = "Регулярность доставки";                       ///< Label how times caption when check change basket.
            public const String btnHowTimesPeriodFirst = "Ежедневно";                               ///< Journal order how times button.
            public const String btnHowTimesPeriodSecond = "Раз в два дня";                          ///< Journal order how times button.
            public const String lblHowTimesPeriodCaption = "Время доставки";                        ///< Journal order delivery period caption.
			public const String lblOrderCount = "Продолжительность (недель)";                       ///< Journal order order count caption.
			public const String lblCustomCheckFirst = "Nutrio мне порекомендовал друг";             ///< Label how times caption when check change basket.
			public const String lblCustomCheckSecond = "Мне нужен комплект столовых приборов";      ///< Label how times caption when check change basket.
            public const String lblContactless = "Бесконтактная доставка";                          ///< Label checkbox contactless.
            public const String lblContactlessHint = "Укажите где оставить (не обязательно)";       ///< Editor hint.
            public const String lblPaymentCaption = "Оплата";                                       ///< Label name.
            public const String lblCardAgreement = "Соглашение об оплате";                          ///< Label name.
            public const String lblCash = "Наличные";                                               ///< Checkbox caption.
            public const String lblDeposit = "Сдача с...";                                          ///< Editor hint.
            /// <summary>
            /// The currency text is appended straight after the digits with no space. With
            /// CurrencyShortStr this gives "20р".
            /// </summary>
            public const String lbl500 = "20{0}";                                                    ///< Array editor content.
            /// <summary>
            /// The same pattern as the line above: digits, then {0} with no space between.
            /// </summary>
            public const String lbl1000 = "50{0}";                                                   ///< Array editor content.
            /// <summary>
            /// The same pattern: digits, then {0} with no space between.
            /// </summary>
            public const String lbl2000 = "100{0}";                                                  ///< Array editor content.
            /// <summary>
            /// There is no placeholder here, so this entry takes no format argument, unlike the
            /// three before it.
            /// </summary>
            public const String lbl5000 = "уточнить сдачу у оператора";                                  ///< Array editor content.
            public const String lblDepositCustom = "Другое";                                        ///< Hint for custom dennomination editor text.
            public const String lblDepositCustomHint = "Введите сумму";                             ///< Hint for custom dennomination editor text.
            /// <summary>
            /// Stored as text. Three digits caps a custom amount at 999.
            /// </summary>
            public const String DepositCustomMaxDigits = "3";                                       ///< Max number of digits in editor for custom dennomination.
            public const String lblCard = "Банковская карта (онлайн)";                              ///< Checkbox caption.
            public const String lblCardApplePay = "Apple Pay";                                      ///< Checkbox caption.
            public const String lblCardApplePayLogo = "\uF8FFPay";                                      ///< Checkbox caption.
            public const String lblCardGooglePay = "Google Pay";                                    ///< Checkbox caption.
            public const String lblCardSbp = "Система быстрых платежей";                            ///< Checkbox caption.
            public const String lblCardDesc = "Доставка оплачивается наличными отдельно";           ///< Checkbox description.
            public const String lblCardCourier = "Банковская карта (курьеру)";
            public const String lblRoom = "Списать на номер";                                       ///< Checkbox caption.
            /// <summary>
            /// {0} is the bonus amount, appended after the words.
            /// </summary>
            public const String lblChkBonus = "Оплатить бонусами {0}";                              ///< Checkbox caption.
            public const String lblPersonCaption = "Сколько вас";                                   ///< Label name.
            public const String lblCommentCaption = "Комментарий";                                  ///< Label name.
            public const String eCommHint = "Введите текст…";                                       ///< Editor hint.
            public const String eCommTextTest = "Тестовый заказ. Не готовить";                      ///< Use for test order comment.
            public const String NameIsNull = "Необходимо ввести имя получателя";                    ///< Error notification coursed by empty recipient name.
            public const String PhoneIsNull = "Необходимо ввести телефон получателя";               ///< Error notification coursed by empty recipient phone.
            public const String PhoneBad = "Неверно введен номер телефона получателя";              ///< Error notification coursed by wrong phone number.
            public const String AddressIsNull = "Необходимо ввести адрес доставки";                 ///< Error notification coursed by empty delivery address.
            public const String PaymentNotAvailable = "Отсутствуют доступные типы оплаты. Выберите другой тип заказа"; ///< Error notification coursed by not available order type.
            public const String TerminalIsNull = "Необходимо выбрать точку для самовывоза";         ///< Error notification coursed by empty self service terminal selector.
            public const String TerminalIsNull2 = "Необходимо выбрать место приготовления";         ///< Error notification coursed by empty terminal selector.
			public const String CustomCheckFirstNull = "Необходимо заполнить номер телефона друга, порекомендовавшего Вам Nutrio";   ///< Error notification coursed by empty custom check first.
			public const String DepositBad = "Сумма сдачи указана некорректно";                     ///< Error notification coursed by invalid number in editor for custom dennomination.
            /// <summary>
            /// Unlike the editor entries above, this one has a space before the currency
            /// placeholder.
            /// </summary>
            public const String Deposit500 = "Подготовить сдачу с 20 {0}";                          ///< Order notification.
            public const String Deposit1000 = "Подготовить сдачу с 50 {0}";                         ///< Order notification.
            public const String Deposit2000 = "Подготовить сдачу с 100 {0}";                        ///< Order notification.
            public const String Deposit5000 = "Уточнить сдачу у оператора";                        ///< Order notification.
            /// <summary>
            /// Argument 0 is the amount and argument 1 is the currency. For example,
            /// String.Format(DepositCustom, 150, "р") gives "Подготовить сдачу с 150 р".
            /// </summary>
            public const String DepositCustom = "Подготовить сдачу с {0} {1}";                      ///< Order notification.
            public const String AddressSelectError = "Не удалось выбрать адрес";                    ///< Error notification coursed by current base content violation.
            public const String TerminalSelectError = "Не удалось выбрать точку самовывоза";        ///< Error notification coursed by current base content violation.
            public const String OrderSendError = "Отправка заказа";                                 ///< Error notification coursed by cannot create order.
            public const String PhoneOpen = "Позвонить";                                            ///< Open phone number button caption.
            public const String rbTimeNow = "Сейчас";                                        ///< Radio button caption.
            public const String rbTimeManual = "Ко времени";                                          ///< Radio button caption.
            public const String btnTime = "Сейчас";                                             ///< Time selector button caption.
            public const String btnDate = "Сегодня";                                            ///< Date selector button caption.
            /// <summary>
            /// {0} is a ready-made duration text. The sentence continues with a question after it.
            /// </summary>
            public const String MinDeliveryTimeError = "Минимальное время приготовления и доставки {0}. Установить минимальное время?"; ///< Notification dialog.
            public const String MinSelfServiceTimeError = "Минимальное время приготовления {0}. Установить минимальное время?";         ///< Notification dialog.
            /// <summary>
            /// {0} is a count of days. The "дн" abbreviation follows it, so pass a bare number.
            /// </summary>
            public const String TimeError = "Заказ можно оформить максимум за {0} дн от текущей даты"; ///< Notification dialog.
            public const String WorkTimeError = "К сожалению в указанное время заведение не работает"; ///< Notification dialog.
            public const String lblTimeCaption = "Когда";                                           ///< Label name.
            public const String lblOrderTypeAnyUnavailable = "Отсутствуют доступные типы заказа";   ///< Notification dialog when uncompartible order types.
            public const String lblDeliverySumTitle = "Сумма доставки";                             ///< Label name for deliver sum.
            public const String lblDeliveryDurationTitle = "Время доставки";                        ///< Label name for deliver duration.
            public const String lblNoCall = "Перезвоните мне";                                     ///< Note about a shipment to a cafe via a courier.
            public const String preorderAvailableDateTime = "Ближайшее время на которое доступен предзаказ"; ///< Notification dialog.
            public const String preorderNotAvailableDateTime = "Предзаказ на выбранное время недоступен"; ///< Notification dialog.
            public const String dateChangeWarning = "Внимание! Изменилась дата вашего заказа";      ///< Warning about order date change.
        }

        /// \brief Lebel of the form 'OrderCheckoutPayForm'
        public struct OrderCheckoutPayForm
        {
            public const String btnBack = "Оплата";                                                 ///< Form name.
            public const String lblSumPayTitle = "К оплате";                                        ///< Label name.
            public const String lblPaymentTypeTitle = "Выберите способ оплаты";                     ///< Label name.
            public const String btnSendOrder = "Отправить";                                         ///< Button caption.
            public const String btnSendOrderNext = "Далее";                                     	///< Button caption.

            public const String CardOnlineNew = "Новая карта";                                      ///< Payment type pin code.
            public const String CardOnlineRemoveTitle = "Удаление карты";                            ///< Dialog title.
            public const String lblSaveCardOnline1 = "Сохранить карту";                       ///< Checkbox caption.
            public const String CardOnlineRemoveMessage = "Вы уверены, что хотите удалить данные банковской карты?"; ///< Dialog message.

            public const String lblAgreementTitle = "Продолжая, Вы принимаете";                ///< Help text.
            /// <summary>
            /// The quoted button name must match the "Далее" caption, written in uppercase.
            /// </summary>
            public const String lblAgreementTitleNext = "Нажимая \"ДАЛЕЕ\" вы принимаете";          ///< Help text.
            public const String btnPrivacyPolicy = "Политика конфиденциальности";                   ///< Policy url caption.
            public const String btnContractOffer = "Договор оферты";                                ///< Offer url caption.
            public const String StartAppWithoutInternet = "В случае изменения заказа с вами свяжется оператор колл-центра"; ///< Notification dialog.
            /// <summary>
            /// {0} is the balance, which usually already carries its currency.
            /// </summary>
            public const String lblBalance = "Баланс {0}";                                          ///< Label balance to write off.
            public const String eSumHint = "Введите сумму списания";                                ///< Editor hint.
            public const String lblFullSumTitle = "Доступно к списанию";                            ///< 'Available to be deducted' message.
            public const String lblFullSumDetail = "Максимально доступная сумма к списанию";        ///< 'The maximum amount available to be deducted' message.
            public const String lblRoundSumTitle = "Округлить сумму оплаты";                        ///< 'Round the payment amount' message.
            /// <summary>
            /// {0} is the rounded target sum.
            /// </summary>
            public const String lblRoundSumDetail = "Округлить сумму оплаты до {0}";                 ///< 'Round the payment amount to {0}' message.
            public const String paymentApplicationError = "Выбранный тип оплаты недоступен"; /// < Message of the selected payment type is not available.
        }

        /// \brief Lebel of the form 'OrderSendForm'
        public struct OrderSendForm
        {
            public const String btnBack = "Отправка заказа";                                        ///< Back button caption to 'Sending an order'.
            public const String lblCaption = "Оплата заказа";                                       ///< 'Payment of the order' message.
            public const String lblCaptionCancel = "Отмена оплаты";                                 ///< 'Payment Cancellation' message.
            public const String btnBackComplete = "Заказ отправлен";                                ///< Back button caption to 'Order sent'.
            public const String lblCaptionProcessing = "Заказ обрабатывается";                      ///< 'Order processing' message.
            public const String lblFinishProcessing = "Мы пытаемся отправить Ваш заказ. Вы можете перейти в карточку заказа для отслеживания актуального статуса.\nПерейти в карточку заказа?";  ///< Contains message to the user about the status of the order.
            public const String lblDescription = "Подождите, идет отправка заказа…";               ///< Description while sending order.
            public const String lblDescription1 = "Ваш заказ успешно принят";                       ///< Description after order has been sended.
            public const String lblDescription2 = "Номер заказа";                                   ///< Iiko order number.
            public const String lblSumTitle = "Сумма заказа";                                       ///< Label name.
            public const String lblCommTitle = "Комментарий";                                       ///< Label name.
            public const String btnMain = "На главную";                                    ///< Button caption.
            public const String btnGoOrder = "К заказу";                                    ///< Button caption.
            public const String OrderSendError = "Не удалось отправить заказ";                      ///< Error message about incorrect sent order.
			public const String OrderSendErrorRefundCall = "Не удалось отправить заказ. Для отмены платежа и возврата денежных средств необходимо связаться с оператором"; ///< Message when refund withd error.
			public const String OrderSendErrorRefund = "Не удалось отправить заказ. Денежные средства будут возвращены на карту"; ///< Message when refund withd error.
            public const String PayBonusError = "Не удается оплатить заказ бонусами";               ///< Error message when the order is attempted to be paid with bonuses.
            public const String RestIsClosed = "К сожалению заведение уже закрыто. Доставка невозможна"; ///< Error message when the order is attempted paid while the institution is closed.
			public const String RejectByMCard = "Платеж банковской картой невозможен";              ///< Error message when make pay.
            public const String DeliveryAddressIsntComplete = "Заказ не может быть доставлен по указанному адресу"; ///< Declaretion of the alternative.
            public const String lblTypeDelivery = "С+ДОСТАВКОЙ";                                    ///< 'Delivery' label name.
            public const String lblTypeSelfService = "С+СОБОЙ";                                     ///< 'Self-service' label name.
            public const String lblAddressTitle = "Адрес";                                          ///< Label name.
            public const String lblTerminalTitle = "Точка";                                         ///< Label name.
            public const String lblSumBonusTitle = "Оплачено бонусами";                             ///< 'Paid with bonus' label name.
            public const String lblSumCardTitle = "Оплачено картой";                                ///< 'Paid by card' label name.
            public const String lblSumCashTitle = "К оплате";                                       ///< Descr. after registration, for cash payment.
            public const String lblPayed = "Заказ оплачен";                                         ///< Label name.
			public const String lblOrderIsChanged = "В заказе произошли изменения. Для просмотра изменений пройдите в карточку заказа"; ///< Descr. after registration, for cash payment.
            /// <summary>
            /// {0} is the sum to pay.
            /// </summary>
            public const String lblCardTitle = "К оплате {0}";                                      ///< 'To be paid' label name text.
            public const String lblCardNumber = "Номер карты";                                      ///< Editor hint of card number.
            public const String lblCardMonth = "Месяц";                                             ///< Editor hint of card month.
            public const String lblCardYear = "Год";                                                ///< Editor hint of card year.
            public const String lblCardHolder = "Владелец карты";                                   ///< Editor hint of card holder.
            public const String chkCardSave = "Сохранить данные карты";                             ///< Label name.
            public const String btnCardSend = "Оплатить";                                           ///< Button caption.
            public const String CustomerCardNotFound = "Карта гостя не зарегистрирована";           ///< Error message when the MCard not found.
            public const String lblBasketTitle = "Состав";                                          ///< Product composition.
            public const String lblFeedbackTitle = "Оценить приложение";                            ///< Rate app title.
            public const String lblFeedbackDescription = "Оцените наше приложение. Нам важно ваше мнение"; ///< Rate app description.
            public const String btnFeedbackOk = "Оценить";                                          ///< Rate button caption.
            public const String btnFeedbackNotNow = "Напомнить позже";                              ///< Rate button caption.
            public const String btnFeedbackCancel = "Нет, спасибо";                                 ///< Rate button caption.
            public const String lblFeedbackMarketTitle = "Оставить отзыв";                          ///< Rate app title.
            /// <summary>
            /// {0} is a store name such as Common.GooglePlay. Everything after the closing quote
            /// and semicolon is a comment only, so it is not part of the string.
            /// </summary>
            public const String lblFeedbackMarketDescription = "Благодарим за вашу оценку! Оставьте отзыв в {0}";// ///< Rate app description.
            public const String btnFeedbackMarketOk = "Оставить отзыв";                             ///< Rate button caption.
            public const String OrderInfo = "Информация о заказе";                                  ///< Information caption for feedback.
            public const String OrderDateTimeDelivery = "Дата и время доставки";                    ///< Delivery datatime caption for feedback.
            public const String PersonCount = "Количество персон";                                  ///< Person caption for feedback.
            public const String NameProduct = "Название";                                           ///< Name 'Название'.
            public const String Sum = "Сумма";                                                      ///< Sum 'Сумма'.
            public const String Payed = "Оплачено";                                                 ///< Payed 'Оплачено'.
            public const String PayNotConfirmed = "Платеж не подтвержден";                          ///< PayNotConfirmed 'Платеж не подтвержден'.
            public const String ErrorDescription = "Описание ошибки";                               ///< ErrorDescription 'Описание ошибки'.
        }

        /// \brief Lebel of the form 'PopupChangeName'
        public struct PopupChangeName
        {
            public const String lblTitle = "Введите имя";                                           ///< Message title.
            public const String btnCancel = "Отмена";                                               ///< Button caption.
            public const String ChangeNameError = "Не удалось изменить имя. Повторите позже";       ///< Message 'Error changing name'.
        }

        /// \brief Lebel of the form 'PopupCityChange'
        public struct PopupCityChange
        {
            public const String lblTitle = "Выберите город";                                        ///< Message title.
            public const String lblTitleDesc = "При смене города корзина будет очищена. Вы хотите продолжить?"; ///< Message description.
            public const String btnCancel = "Отмена";                                               ///< Button caption.
        }

        /// \brief Lebel of the form 'PopupMenu'     
        public struct PopupMenu
        {
            public const String btnEdit = "Изменить";                                               ///< Edit button caption.
            public const String btnRemove = "Удалить";                                              ///< Remove button caption.
            public const String btnOk = "Удалить все";                                              ///< Remove button caption.
        }

        /// \brief Lebel of the form 'PopupProfileLogout'
        public struct PopupProfileLogout
        {
            public const String lblTitle = "Личный кабинет";                                        ///< Message title.
            public const String lblMessage = "Вы действительно хотите выйти из личного кабинета?";  ///< Message.
            public const String btnLogout = "Выйти";                                                ///< Button caption.
            public const String btnCancel = "Отмена";                                               ///< Button caption.
			public const String lblMessageDelete = "Вы действительно хотите удалить аккаунт?";      ///< Message.
        }

        /// \brief Lebel of the form 'PopupRegionChange'
        public struct PopupRegionChange
        {
            public const String lblTitle = "Выберите регион";                                       ///< Message title.
            public const String lblTitleDesc = "При смене региона корзина будет очищена. Вы хотите продолжить?"; ///< Message description.
            public const String btnCancel = "Отмена";                                               ///< Button caption.
        }

        /// \brief Lebel of the form 'PopupStartFail'
        public struct PopupStartFail
        {
            public const String lblTitle = "Запуск приложения";                                     ///< Message title.
            public const String btnRepeat = "Повторить";                                            ///< Button caption.
        }

        /// \brief Lebel of the form 'PopupUserAgreement'
        public struct PopupUserAgreement
        {
            public const String lblTitle = "Соглашение";                                            ///< Message title.
            public const String btnAccept = "Согласен";                                             ///< Button caption.
        }

        /// \brief Lebel of the form 'ProductForm'
        public struct ProductForm
        {
            public const String btnToBasket = "В корзину";                 ///< Button caption.
            public const String btnRemove = "Удалить";                          ///< Button caption.
            public const String btnSave = "Сохранить";                      ///< Button caption.
            public const String lblDescriptionCaption = "Описание блюда";   ///< Form label.
            public const String lblWeight = "Вес";                          ///< Short label.
            public const String lblWeightLiquid = "Объем";                  ///< Short label.
            public const String lblFoodCaption = "Пищевая ценность";        ///< Form label.
            public const String lblFoodBelkiCaption = "Белки";              ///< Short label.
            public const String lblFoodJiryCaption = "Жиры";                ///< Short label.
            public const String lblFoodUglevodyCaption = "Углеводы";        ///< Short label.
            public const String lblFoodKKalCaption = "кКал";                ///< Short label.
            public const String lblFood = "Порция";                         ///< Short label.
            public const String lblFood100 = "100г";                        ///< Short label.
            public const String lblFood100ml = "100мл";                     ///< Short label.
            /// <summary>
            /// {0} is the product name. IsBasket and IsBasketAdd below use the same single
            /// argument.
            /// </summary>
            public const String Remove = "{0} удален из корзины";           ///< Status message.
            public const String ToBasketError = "Не удалось добавить товар в корзину";  ///< Status message.
            public const String IsSave = "Изменения сохранены";             ///< Status message.
            public const String IsBasket = "{0} в корзине";                 ///< Status message.
            public const String IsBasketAdd = "{0} добавлен в корзину";     ///< Status message.
            public const String OtherGroupName = "Закажи к блюду";          ///< Label group name.
            /// <summary>
            /// {0} is the count, followed by "шт".
            /// </summary>
            public const String MaxOrderCountLimit = "Максимальное количество {0} шт";          ///< Message to the quantity limits.
            public const String AddBasketError = "Ошибка добавления";       ///< Error caption.
            /// <summary>
            /// Argument 0 is the group name in quotes and argument 1 is the count.
            /// </summary>
            public const String GroupModifierMinLimit = "Минимальное количество дополнений в разделе \"{0}\" {1} шт.";  ///< Message 'Min limit modifiers'.
            /// <summary>
            /// The same argument order as the line above: group name, then count.
            /// </summary>
            public const String GroupModifierMaxLimit = "Максимальное количество дополнений в разделе \"{0}\" {1} шт.";  ///< Message 'Max limit modifiers'.
            /// <summary>
            /// There are three arguments: the modifier name, then the group name, then the count.
            /// Swapping the first two puts each name in the wrong quotes.
            /// </summary>
            public const String ModifierMinLimit = "Минимальное количество дополнения \"{0}\" в разделе \"{1}\" {2} шт.";  ///< Message 'Min limit modifiers'.
            /// <summary>
            /// The same three-argument order as ModifierMinLimit.
            /// </summary>
            public const String ModifierMaxLimit = "Максимальное количество дополнения \"{0}\" в разделе \"{1}\" {2} шт.";  ///< Message 'Max limit modifiers'.
	    	/// <summary>
	    	/// {0} is the order type caption, shown in quotes.
	    	/// </summary>
	    	public const String IsOrderTypeAvailable = "Только для типа заказа \"{0}\"";  ///< Message 'Этот товар доступен только для выбранного типа заказа'.
        }

        /// \brief Lebel of the form 'ProductListForm'
        public struct ProductListForm
        {
            public const String btnPrice = "В корзину";                  ///< Is button caption.
            public const String lblUnavailable = "Нет в наличии";               ///< Is button caption.
            public const String btnPriceWithModifierSwitcher = "Выбрать";       ///< Is button caption.
            public const String lblIsSelfServiceOnly = "Только с+собой";        ///< Label tag.
            public const String lblFooterByCategoryFoodTitle = "За день";       ///< Label at the bottom in category food.
            public const String lblEmptyList = "Список блюд пуст";              ///< Message when product list is not contain products.
            public const String lblEmptyFreeProductList = "Список подарков пуст"; ///< Message when product list is not contain products.
        }

        /// \brief Lebel of the form 'ProductSearch'
        public struct ProductSearch
        {
            public const String eSearchHint = "Поиск...";                    ///< Hint for search editor.
            public const String lblEmptyList = "Список блюд пуст";              ///< Message when product list is not contain products.
            public const String lblSearchDescription = "Определите условия поиска";   ///< Message before start search.
        }

        /// \brief Lebel of the form 'ProfileForm'
        public struct ProfileForm
        {
            public const String lblBack = "Профиль";                                                ///< Form name.
            public const String lblPhone = "Телефон";                                               ///< Label tag.
            public const String btnLogout = "Выйти";                                                ///< Caption on logout button.
            public const String btnDeleteAccount = "Удалить аккаунт";                               ///< Caption on logout button.
            public const String lblName = "Имя";                                                    ///< Label tag.
            public const String lblCardNumber = "№ карты";                                          ///< Label tag.
			/// <summary>
			/// {0} is a button caption. It is inserted without quotes, so it is shown as given.
			/// </summary>
			public const String lblCardNumberDescription = "Если у вас есть карта лояльности, введите ее номер и нажмите {0}"; ///< Description before editor .
            public const String lblEmail = "Эл. адрес";                                             ///< Label tag.
            public const String lblSex = "Пол";                                                     ///< Label tag.
            public const String lblBirthday = "День рожд.";                                         ///< Label tag.
            public const String btnBirthdayChange = "Изменить";                                     ///< Caption on change birthday button.
            public const String BirthdayNotDetermined = "Не задан";                                 ///< Caption on change birthday button.
            public const String lblPush = "Получать PUSH-уведомления";                              ///< Label tag.
			public const String lblReferrerCodeShort = "Реф. код";                                  ///< Referral code short.
			public const String lblReferrerCode = "Реферальный код";                                ///< Referral code.
            public const String btnSave = "Сохранить";                                              ///< Caption on or save personal data.
            public const String btnRefresh = "Обновить";                                            ///< Caption on or save personal data.
            public const String btnFind = "Далее";                                                  ///< Caption on or find customer data.
            public const String eNameIsEmpty = "Введите имя";                                           ///< Message 'Name is empty'.
            public const String eCardNumberIsEmpty = "Пользователь с таким № карты уже есть. Создать нового пользователя?";  ///< Message 'Card number is already assigned'.
            public const String CustomerNotFoundByCardNumber = "Пользователь с таким № карты не найден. Создать нового пользователя?";  ///< Message 'Customer not found'.
            public const String eSexIsEmpty = "Укажите пол";                                       ///< Message 'Sex is empty'.
            public const String eEmailIsEmpty = "Введите email";                                        ///< Message 'Email is empty'.
            public const String eEmailIsBad = "Неверный email";                                    ///< Message 'Wrong email format'.
            public const String btnEmailConfirm = "Подтвердить";                                    ///< Confirmation button.
            public const String lblEmailConfirmed = "Подтвержден";                                  ///< Email is conorimed.
            public const String lblEmailConfirmCodeTitleOnlinePay = "Для онлайн-оплаты необходимо подтвердить Ваш электронный адрес";    ///< Confirmation dialog title.
            /// <summary>
            /// A line break comes before {0}, so the e-mail address starts on its own line.
            /// </summary>
            public const String lblEmailConfirmCodeTitle = "Пожалуйста, введите код, отправленный на\n{0}";   ///< Confirmation dialog title.
            /// <summary>
            /// {0} is the remaining time, shown in parentheses.
            /// </summary>
            public const String lblEmailConfirmCodeTimer = "Осталось ({0})";    ///< Confirmation dialog repeat text.
            public const String lblEmailConfirmCodeMismatch = "Неверный код";   ///< Confirmation dialog code mismatch.
            /// <summary>
            /// {0} is a button caption, shown in escaped quotes.
            /// </summary>
            public const String lblEmailConfirmSuccess = "Электронный адрес успешно подтвержден, для продолжения нажмите \"{0}\""; ///< Email confirmation success.
            public const String lblEmailConfirmFail = "Ошибка подтверждения email";   ///< Email confirmation fail.
            public const String lblEmailConfirmRateLimit = "Превышено количество попыток"; ///< Email confirmation repeat error.
            /// <summary>
            /// {0} starts the subject line, and a period follows it.
            /// </summary>
            public const String EmailVerifySubject = "{0}. Код подтверждения электронного адреса"; ///< Email subject.
            public const String EmailVerifyMessage = "Пожалуйста, подтвердите ваш электронный адрес.\nВведите указанный ниже код в мобильном приложении."; ///< Email message.
            public const String eBirthdayIsEmpty = "Укажите дату рождения";                       ///< Message 'Birthday is empty'.
            public const String LoadFail = "Не удалось загрузить личные данные";                    ///< Error message when the load fails.
            public const String SaveFail = "Не удалось сохранить личные данные";                    ///< Error message when the save fails.
            public const String SaveSuccess = "Личные данные сохранены";                            ///< Message 'Personal data saved'.
            public const String lblCheckinOrder = "Введите код с вашего чека";                      ///< Label before editor.
            public const String btnCheckinOrder = "Открыть заказ";                                  ///< Caption on checkin order button.
			public const String ShortCodeFail = "Ваш код неверный";                                 ///< Error message when the shortcode is wrong.
			public const String CheckinResultTitle = "Заказ";                                       ///< Title on checkin result dialog.
            public const String CheckinResultDefaultSuccess = "Вы успешно авторизовались в заказе"; ///< Success message when checkin order.
            public const String CheckinResultDefaultFail = "Не удалось открыть заказ";              ///< Error message when checkin order is not successful.
			public const String ReferrerCodeNotFound = "Реферальный код неверный";                  ///< Error message when customer not found by referral code.
			public const String PermissionTitle = "Чтобы не пропустить важные сообщения и обновления, необходимо включить уведомления в настройках."; ///< Popup title on permission
            public const String PermissionEnable = "Включить";                                      ///< Popup button on permission
        }

        /// \brief Lebel of the form 'ProfileLoginConfirmForm'
        public struct ProfileLoginConfirmForm
        {
            public const String btnBack = "Подтверждение";                                          ///< Form name.

            public const String btnNext = "Далее";                                 ///< Next button caption.
            public const String btnIncomingCallForce = "Получить код по звонку"; ///< Button caption.
            public const String btnSmsForce = "Получить код по СМС";               ///< Button caption.
            public const String btnOutgoingCallForce = "Не получили код?";       ///< Button caption.
            public const String btnOutgoingCall = "Позвонить";                   ///< Button caption.
            public const String btnOutgoingCallCancel = "Отменить";             ///< Button caption.
            /// <summary>
            /// {0} is the phone number as it should be shown.
            /// </summary>
            public const String lblPhone = "Мы отправили смс на номер {0}";          ///< Label caption.
            /// <summary>
            /// The quoted "ДАЛЕЕ" refers to btnNext and has to change with it.
            /// </summary>
            public const String lblCodeCaptionPush = "Для подтверждения авторизации, введите код из Push-уведомления и нажмите \"ДАЛЕЕ\""; ///< Label help.
            public const String lblCodeCaptionIncomingCall = "Для завершения авторизации, введите код, полученный во входящем звонке, и нажмите \"ДАЛЕЕ\""; ///< Label help.
            public const String lblCodeCaptionSms = "Для завершения авторизации, введите код из SMS и нажмите \"ДАЛЕЕ\""; ///< Label help.
            public const String lblCodeCaptionTelegram = "Ожидайте подтверждения авторизации через Telegram"; ///< Label help.
            /// <summary>
            /// {0} is the number to call. The button name in quotes must match btnOutgoingCall in
            /// uppercase.
            /// </summary>
            public const String lblOutgoingCaption = "Для завершения авторизации, необходимо осуществить бесплатный подтверждающий звонок на номер {0}.\nНажмите \"ПОЗВОНИТЬ\"";
            /// <summary>
            /// {0} is the number being waited on.
            /// </summary>
            public const String lblOutgoingCallbackCaption = "Ожидание подтверждения исходящего звонка на номер {0}";
            public const String lblCodeFooter = "Если смс не пришло, запросите код повторно.\nЭто можно будет сделать через 10 мин"; ///< Label tag.
            public const String lblCallFooter = "Если входящего звонка не было, запросите его повторно.\nЭто можно будет сделать через 10 мин"; ///< Label tag.
            public const String LoadCustomerError = "Не удалось загрузить информацию о пользователе"; ///< Message 'Error loading customer data'.
            public const String CustomerDefaultName = "Гость";                       ///< Default user text.
            public const String btnAuthorizationSms = "По SMS";                       ///< Button caption.
            public const String IncorrectCode = "Неверный код авторизации";                  ///< Message 'Incorrect authorization code'.
            public const String AuthorizationUnavailable = "Авторизация на данный момент недоступна";                ///< Message 'Authorization not available now'.
            /// <summary>
            /// {0} is a whole number of seconds. The "сек" unit is already in the text.
            /// </summary>
            public const String CountDownCaption = "Осталось подождать {0} сек";                                 ///< Message 'Authorization not available now'.
            public const String CodeIsEmpty = "Необходимо ввести код";                                 ///< Message 'Empty code'.
            public const String AuthSessionTimeout = "Время авторизации истекло, повторите вход";
            public const String TelegramRedirectInstruction = "Вы будете перенаправлены в безопасный Telegram-чат \"DELIVERYmobile Bot\".\nПосле открытия чата, нажмите кнопку \"Старт\" и следуйте инструкциям.";
            public const String TelegramSharePhone = "Подтвердить номер";
            public const String TelegramSharePhoneDescription = "Для продолжения, нажмите кнопку \"Подтвердить номер\"";
            public const String TelegramSessionTimeout = "Время авторизации истекло, необходимо вернуться в приложение и повторить вход";
            public const String TelegramAuthConfirm = "Вы успешно авторизованы, для продолжения вернитесь в приложение";
            public const String AuthFailPhone = "Не удалось подтвердить номер телефона";
            public const String AuthFail = "Не удалось подтвердить авторизацию";
        }

        /// \brief Lebel of the form 'ProfileLoginForm'
        public struct ProfileLoginForm
        {
            public const String btnBack = "Авторизация";                                            ///< Form name.

            public const String btnNext = "Далее";                                 ///< Next button caption.
            public const String btnNextSwitch = "Войти по СМС"; ///< Next button caption.
            public const String btnTelegram = "Войти через Telegram";                        ///< Next button caption.
            public const String btnHaveCode = "У меня уже есть код";               ///< Have code button caption.
            public const String lblPhoneCaptionSwitch = "Укажите телефон и выберите один\nиз способов входа";      ///< Label caption.
            public const String lblPhoneCaptionTelegram = "Укажите телефон и нажмите кнопку \"Войти через Telegram\"";
            public const String lblPhoneCaption = "Для оформления заказа войдите в личный кабинет";      ///< Label caption.
            public const String lblPhoneCaptionCall = "Укажите телефон и нажмите \"ДАЛЕЕ\",\nзатем введите код полученный во входящем звонке или код из СМС";      ///< Label caption.
            /// <summary>
            /// The same rule as above: the quoted caption must match btnNext, written in uppercase.
            /// </summary>
            public const String lblAgreementCaption = "Нажимая на кнопку \"ДАЛЕЕ\" вы принимаете";  ///< Label help.
            public const String lblAgreement = "Ограничение ответственности и условия представления услуги"; ///< Label caption.
            public const String lblAgreementSingle = "Нажимая на кнопку, Вы принимаете\nусловия предоставления услуги"; ///< Label caption.
            public const String PhoneIsBad = "Неверный формат телефонного номера";  ///< Message 'Wrong phone number format'.
            public const String btnAuthorizationCall = "По звонку";                       ///< Button caption.
            public const String btnAuthorizationSms = "По SMS";                       ///< Button caption.
			public const String ServiceUnavailable = "Сервис временно недоступен";                  ///< Message 'Service temporarily unavailable'.
			public const String ServiceInternalError = "Произошла ошибка на сервере";               ///< Message 'Internal server error'.
			public const String ServiceOtherError = "Не удалось авторизоваться. Попробуйте повторить позднее"; ///< Message 'Error'.
			/// <summary>
			/// {0} is a count of minutes.
			/// </summary>
			public const String LimitBlock = "Превышено количество запросов. Попробуйте повторить через {0} минут"; ///< Message 'Limit request'.
			/// <summary>
			/// {0} is the authorization code.
			/// </summary>
			public const String SmsCode = "Код авторизации {0}"; ///< Authorization code for test phone.
            public const String AuthConfirm = "Подтверждение авторизации";  ///< Title for auth confirmation notify.
            /// <summary>
            /// {0} is the confirmation code.
            /// </summary>
            public const String AuthConfirmCode = "Код подтверждения авторизации {0}"; ///< Message for auth confirmation notify.
            public const String AuthPhoneSmsPrefixUnavailable = "Авторизация по звонку или смс недоступна для номера с указанным кодом"; ///< Message for auth by call.
        }

        /// \brief Lebel of the form 'CommentListForm'
        public struct ReviewForm
        {
            public const String btnMenu = "Отзывы";                                                 ///< Form name.
            public const String lblTerminalCaption = "Ресторан";                                     ///< Form name.
            public const String lblTerminalName = "Ресторан не выбран";                              ///< Form name.
            public const String lblTerminalDetail = "Нажмите для выбора ресторана";                  ///< Tip for selecting a restaurant.
            public const String lblEmptyList = "Список отзывов пуст";                                   ///< Message when comment list is not contain comments.
            public const String btnNew = "Оставить отзыв";                                          ///< Caption on button.
            public const String lblReviewProduct = "Оценить блюдо";                                 ///< Label or dropdown header caption.
			public const String Complete = "Ваш отзыв принят. Спасибо";                             ///< Message when review send success.
			public const String Error = "Не удалось отправить отзыв. Попробуйте повторить позднее"; ///< Error message when review failed sent.
			public const String TextIsNull = "Необходимо ввести текст отзыва";                      ///< Validation 'Message text is empty'.
			public const String lblRate = "Оценка";                                                 ///< Caption of rate bar.
			public const String lblTextCaption = "Текст отзыва";                                    ///< Caption of text block.
			public const String eTextHint = "Текст...";                                             ///< Hint for text editor.
            public const String btnOk = "Отправить";                                                ///< Button caption.
        }

        /// \brief Lebel of the form 'SlidingMenu'
        public struct SlidingMenu
        {
            /// <summary>
            /// The button name in quotes must match btnLogin, written in uppercase.
            /// </summary>
            public const String lblNoProfile = "Для доступа к профилю и бонусам необходима авторизация. Нажмите кнопку \"ВОЙТИ\"."; ///< Message when user not logged in.
            public const String lblBonusCaption = "Бонусы";                                         ///< Bonus caption.
            public const String btnGroupList = "Меню";                                          ///< Lebel of menu button.
            public const String btnAction = "Акции";                                          ///< Lebel of actions button.
            public const String btnBasket = "Корзина";                                       ///< Lebel of basket button.
            public const String btnHistory = "Мои заказы";                                         ///< Lebel of history button.
			public const String btnReview = "Отзывы";                                            ///< Button lebel.
            public const String btnNews = "Новости";                                                ///< Lebel of news button.
            public const String btnAbout = "О компании";                                            ///< Lebel of about us button.
            public const String lblCityTitle = "Нажмите для смены города";                          ///< Lebel of city change.
            public const String btnMessage = "Уведомления";                                         ///< Caption on message button.
            public const String btnBarCode = "Бонусная карта";                                         ///< Caption on barcode button.
            public const String btnFreeProduct = "Мои подарки";                                     ///< Caption on free product button.
			public const String btnFeedbackUrl = "Оставить отзыв";                                  ///< Caption on feedback url button.
            public const String btnLogin = "Войти";                                                 ///< Lebel of login button.
        }

        /// \brief Lebel of the form 'StartForm'
        public struct StartForm
        {
            /// <summary>
            /// {0} is the version text, the same as in AboutForm.lblVersion.
            /// </summary>
            public const String lblVersion = "Версия {0}";                                          ///< Label version.
            public const String lblLicense = "Не для коммерческого использования. Демонстрационная версия"; ///< Demo license message.
            public const String lblDescription = "Загрузка меню";                                   ///< The main message when start.
            public const String UpdateDialogTitle = "Обновить";                                     ///< Dialog title.
            public const String UpdateNotNow = "Не сейчас";                                         ///< Dialog message.
            public const String UpdateTitle = "Обновление";                                         ///< Error message when update failed.
			public const String UpdateDialogError = "Не удается обновить приложение. Попробуйте удалить приложение и установить его заново"; ///< Error message when update failed.
            public const String UpdateNotification = "Ваша версия устарела,\nтребуется обновление приложения"; ///< Error message when check version failed.
            public const String CityDialogError = "Город не выбран"; ///< Error message when city is not selected.
            public const String RegionDialogError = "Регион не выбран"; ///< Error message when region is not selected.
			public const String NoConnection = "Отсутствует доступ к интернету";                    ///< Error message when no internet connection.
			public const String ServerNotAvailable = "Сервер недоступен. Попробуйте повторить позднее"; ///< Error message when servire not avalible.
			public const String SettingsError = "Ошибка настройки приложения. Проверьте подключение к интернету"; ///< Error message when bootstrap error.
			/// <summary>
			/// The quoted "OK" refers to Common.btnOk and has to change with it.
			/// </summary>
			public const String DownloadNotification = "Приложению необходимо загрузить актуальную информацию о нас (~10MB). Нажмите \"OK\" для продолжения";  ///< Error message when a language resource changes.
            public const String LoadMenuError = "Ошибка обновления меню. Проверьте подключение к интернету"; ///< Error message when service error during sync.
            public const String LoadOrgError = "Ошибка обновления данных организации. Проверьте подключение к интернету"; ///< Error message when service error during sync.
            public const String LoadCityError = "Ошибка обновления городов. Проверьте подключение к интернету"; ///< Error message when service error during sync.
            public const String LoadRegionError = "Ошибка обновления регионов. Проверьте подключение к интернету"; ///< Error message when service error during sync.
            public const String LoadTerminalError = "Ошибка обновления точек продаж. Проверьте подключение к интернету"; ///< Error message when service error during sync.
            public const String CustomerIsNotFound = "Пользователь не найден"; ///< Error message when service error during sync.
            public const String PushNotificationPermissionTitle = "Уведомления"; ///< Dialog title about the need to turn on notifications.
            public const String PushNotificationPermissionDescription = "Разрешите отправку уведомлений, чтобы не пропустить важные сообщения и обновления. Вы всегда можете изменить это в настройках."; ///< Dialog message about the need to turn on notifications.
        }

        /// \brief Lebel of the form 'StreetListForm'
        public struct StreetListForm
        {
            public const String btnRefresh = "Обновить";                                           ///< Caption on button.
            public const String lblEmptyList = "Список улиц пуст";                                    ///< Empty list message.
            public const String eSearchHint = "Поиск...";                                           ///< Hint for search editor.
        }

        /// \brief Lebel of the form 'TabHostForm'
        public struct TabHostForm
        {
            public const String Loyalty = "Домой";                                                 ///< Caption of tab item.
            public const String Menu = "Меню";                                                     ///< Caption of tab item.
            public const String Profile = "Профиль";                                               ///< Caption of tab item.
            public const String Search = "Поиск";                                                   ///< Caption of tab item.
            public const String Basket = "Корзина";                                                   ///< Caption of tab item.
            public const String About = "Контакты";                                                   ///< Caption of tab item.
        }

        /// \brief Lebel of the form 'TerminalListForm'
        public struct TerminalListForm
        {
            public const String btnBack = "Где забрать";                                            ///< Form name.
            public const String btnDepartmentInfo = "Подробнее…";                                   ///< Label tag.
            public const String Closed = "Закрыто";                                                 ///< Sub-title
            public const String AllDay = "Круглосуточно";                                           ///< Sub-title
            public const String DeliveryTime = "Время доставки/самовывоза";                          ///< Sub-title
            public const String lblEmptyList = "Список точек пуст";                                    ///< Empty list message.
            public const String lblLocationSettings = "Для отображения доступности точек, необходимо включить определение местоположения"; ///< Message about geolocation feature.
            public const String btnLocationSettings = "Включить";                    ///< Message about geolocation feature.
			public const String NotAvailableTitle = "Недоступно!";                                  ///< Message about unavailable caption.
            public const String NotAvailableOrderType = "Приносим свои извинения!\nКафе недоступно для выбранного типа заказа."; ///< Message about unavailable departament for ordere type caption.
            /// <summary>
            /// {0} is the list of unavailable dishes, appended after the colon.
            /// </summary>
            public const String NotAvailableProduct = "Приносим свои извинения!\nНекоторые блюда недоступны в данном кафе: {0}"; ///< Message about unavailable departament for product caption.
            /// <summary>
            /// {0} must carry its own unit, because the text adds none after the distance.
            /// </summary>
            public const String NotAvailableDistance = "Приносим свои извинения!\nЗаказ можно сделать в ближайшем кафе, не более {0} от Вашего местоположения."; ///< Message about unavailable departament for distance.
            public const String NotAvailableWorkBreak = "Приносим свои извинения!\nКафе закрыто на технический перерыв.";     ///< Message about unavailable departament for product caption.
            public const String NotAvailableUndefined = "Закрыто сейчаc";                            ///< Message about unavailable departament for undefined.
            public const String GeoCodingError = "Доставка по данному адресу не осуществляется";    ///< Validation 'Delivery address does not match a point on the map'.
            public const String WorkBreak = "Технический перерыв";                                  ///< Label name.
            /// <summary>
            /// {0} is the pickup point name.
            /// </summary>
            public const String ConfirmTerminal = "Вы хотите забрать заказ на точке {0}?";          ///< Dialog question.
			/// <summary>
			/// {0} is the point name for a table booking.
			/// </summary>
			public const String ConfirmTerminalBook = "Вы хотите забронировать стол на точке {0}?"; ///< Dialog question.
			public const String btnSelect = "Выбрать";                                              ///< Caption.
        }
    }
}
