// ================================================
//
// AppConstant.cs
// Константы приложения
//
// ================================================
namespace DeliveryMobile
{
    public struct AppConstant
    {
        // Наименование платформы
        // PLATFORM
        private const string AndroidPlatformName = "Android";
        /// <summary>
        /// Only referenced by IsOs, which is always false here because PlatformName is fixed to
        /// Android.
        /// </summary>
        private const string IosPlatformName = "iOS";

        /// <summary>
        /// Кодовая версия релиза, когда произошли изменения, требующие корректного обновления истории и адреса
        /// </summary>
        public const int VersionCodeAddressAndHistoryEncryptUpdateRequired = 1229;

        /// <summary>
        /// Кодовая версия релиза, когда добавили состояние в модель истории
        /// Некоректиркуется очередь дочерних заказов
        /// </summary>
        public const int VersionCodeHistoryAddStateRequired = 1470;

        /// <summary>
        /// Кодовая версия релиза, когда добавили код страны и обязательность аутентификации по телефону
        /// </summary>
        public const int VersionCodePrefixAndPhoneRequired = 1600;

        /// <summary>
        /// Кодовая версия релиза, когда начали сохранять карты в настройки, а не в файл
        /// </summary>
        public const int VersionCodeBankCardListSaving = 1620;


        /// <summary>
        /// Кодовая версия релиза, когда начали перемещать часть информации об организации из файла в настройки
        /// </summary>
        public const int VersionCodeOrganizationInfoToPref = 1711;

        /// <summary>
        /// Кодовая версия релиза, когда начали сохранять текущий стоп-лист раздельно по ресторанам
        /// </summary>
        public const int VersionCodeStopListSplit = 1911;

        /// <summary>
        /// Кодовая версия релиза, когда обновилась структура номенклатурной группы (утранили внутреннюю категорию)
        /// </summary>
        public const int VersionCodeNomenclatureUpdateRequired = 1941;

        /// <summary>
        /// Кодовая версия релиза, когда измениился источник для обновления списков городов и улиц
        /// </summary>
        public const int VersionCodeAddressCityCleanRequired = 1971;
        // Идентификатор типа платформы

        public static string PlatformName => AndroidPlatformName;

        // PLATFORM
        public static bool IsAndroid => PlatformName == AndroidPlatformName;

        // PLATFORM
        public static bool IsOs => PlatformName == IosPlatformName;

        /// <summary>
        /// Константы используемые при отправке email-сообщений
        /// </summary>
        public static class Email
        {
            /// <summary>
            /// Тайм-аут запроса проверки соединения с почтовым сервером
            /// </summary>
            public static int RequestTimeout => 20000;

            /// <summary>
            /// Тайм-аут запроса полного цикла отправки
            /// </summary>
            public static int RequestTimeoutFull => 60000;

            /// <summary>
            /// Конфигурация email почты по умолчанию
            /// </summary>
            public static ConfigExternal ConfigExternalDefault => new ConfigExternal()
            {
                EmailServiceExternal = "service@mailer.example"
            };
        }

        /// <summary>
        /// Константы используемые при прочих запросов
        /// </summary>
        public static class Other
        {
            /// <summary>
            /// Тайм-аут запроса
            /// </summary>
            public static int RequestTimeout => 40000;
        }

        /// <summary>
        /// Константы используемые при запросах к системе оплаты Bepaid
        /// </summary>
        public struct Bepaid
        {
            // Тайм-аут запроса
            public const int RequestTimeout = 40000;
            // Тайм-аут всего процесса работы с оплатой
            public const int TimeoutPaymentFlow = 300000;
        }

        /// <summary>
        /// The 600000 value matches the other millisecond timeouts here, so it is ten minutes.
        /// </summary>
        public static class Bonus
        {      
            /// <summary>
            /// In milliseconds, 600000 is 10 minutes.
            /// </summary>
            public const int LoginConfirmTimeout = 600000;
        }

        /// <summary>
        /// Константы используемые при запросах к системе оплаты CloudPayments
        /// </summary>
        public struct CloudPayments
        {
            // Тайм-аут запроса
            public const int RequestTimeout = 40000;
            // Тайм-аут всего процесса работы с оплатой
            public const int TimeoutPaymentFlow = 300000;
        }

        /// <summary>
        /// Константы используемые при запросах к системе доставки
        /// </summary>
        public static class Delivery
        {
            // Тайм-аут запроса
            public const int RequestTimeoutDefault = 60000;

            // Время жизни промежуточного ключа доступа к системе доставки (на сервер будем ходить 
            // за новым ключом только когда время жизни истечет)
            public const int AccessTokenLife = 30; // 30 минут
        }

        /// <summary>
        /// Константы используемые при запросах к системе оплаты Ecommpay
        /// </summary>
        public struct Ecommpay
        {
            // Тайм-аут запроса
            public const int RequestTimeout = 40000;
            // Тайм-аут всего процесса работы с оплатой
            public const int TimeoutPaymentFlow = 300000;
        }

        /// <summary>
        /// Константы используемые при запросах к системам оплаты
        /// </summary>
        public struct OnlinePay
        {
            // Тайм-аут процесса выполнения заказ с оплатой ONLINE
            public const int TimeoutOnlinePayFlow = 600;

            // Тайм-аут запроса
            public const int TimeoutRequest = 40;

            /// <summary>
            /// Таймаут задержки запроса после оплаты (параметр Delay)
            /// </summary>
            public const int DelayGetPaymentInfo = 5;
        }

        /// <summary>
        /// Константы используемые при создании заказов
        /// </summary>
        public static class OrderCreate
        {
            // Тайм-аут процесса выполнения заказа
            public const int TimeoutOrderCreateFlow = 600;

            // Тайм-аут запроса
            public const int TimeoutRequest = 40;

            /// <summary>
            /// Таймаут задержки запроса после постановки заказа в очередь создания (параметр Delay)
            /// </summary>
            public const int DelayGetOrderInfo = 5;            
        }

        /// <summary>
        /// Константы используемые при запросах к системе оплаты
        /// </summary>
        public struct Paysera
        {
            // Тайм-аут запроса
            public const int RequestTimeout = 40000;
            // Тайм-аут всего процесса работы с оплатой
            public const int TimeoutPaymentFlow = 300000;
        }

        /// <summary>
        /// Константы используемые при запросах к системе оплаты Сбербанк
        /// </summary>
        public struct Sberbank
        {
            // Тайм-аут запроса
            public const int RequestTimeout = 40000;
            // Тайм-аут всего процесса работы с оплатой
            public const int TimeoutPaymentFlow = 300000;
        }

        /// <summary>
        /// Константы используемые при запросах к системе оплаты Tinkoff
        /// </summary>
        public struct Tinkoff
        {
            // Тайм-аут запроса
            public const int RequestTimeout = 40000;
            // Тайм-аут всего процесса работы с оплатой
            public const int TimeoutPaymentFlow = 300000;
        }

        /// <summary>
        /// Константы используемые при запросах к системе оплаты Yandex.Kassa
        /// </summary>
        public struct YandexKassa
        {
            // Тайм-аут запроса
            public const int RequestTimeout = 40000;
            // Тайм-аут всего процесса работы с оплатой
            public const int TimeoutPaymentFlow = 300000;
        }

        
    }

}
