
namespace DeliveryMobile
{
	public static partial class AppConfig
	{
		public static readonly string HuaweiAppId = "YOUR_HUAWEI_APP_ID";
		/// <summary>
		/// ApplicationName and PackageName are const, so their values are copied into every
		/// assembly that reads them when it is compiled. Changing them means rebuilding those
		/// callers too. The other settings are static readonly and are read at run time.
		/// </summary>
		public const string ApplicationName = "GARAGE";
		public const string PackageName = "com.melvanor.dm.ixtatro";
		public const string Login = "ixtatro";						//логин аккаунта в адресах API
		/// <summary>
		/// This is a property, not a field, so AppSettings.GetConfigExternal() runs again on every
		/// read of External. A caller that needs one consistent set of values should read it once
		/// into a local.
		/// </summary>
		public static ConfigExternal External => AppSettings.GetConfigExternal();
		public static readonly string UrlSchemeIos = "";
		/// <summary>
		/// The version parts are plain ints with no range check in this class. Keep the base
		/// numbers and the increments in step when bumping a release.
		/// </summary>
		public static readonly int VersionCodeIncrease = 0;			// 000+x
		public static readonly int VersionNameMajor = 2;
		public static readonly int VersionNameMinor = 26;
		public static readonly int VersionNameMajorIncrease = 0;	// +0.0.x
		public static readonly int VersionNameMinorIncrease = 0;	// +0.x.0
		public static readonly bool IsUniversalDeviceIos=false;     //универсальное устройство iPhone/iPad
		public static readonly string FacebookAppId = "";
		public static readonly string GoogleMapsApiKey = "YOUR_GOOGLE_MAPS_API_KEY";
		public static readonly int PreorderDeliveryMaxDay = 7;						//Предзаказ доставки на неделю
		public static readonly bool ProductFormCloseAfterToBasket = true;			//Закрывать форму товара после добавления в заказ
		public static readonly bool OrderSendFormShowCreateDate = true;				//Отображать блок выбора даты
		public static readonly bool OrderSendFormDeliveryTimeApproximately = false;	//Отображать блок "Ориентировочное время"
		public static readonly bool BasketCountByProduct = false;					//Показывать количество по товару
		public static readonly bool BasketModifierGroupNameVisible = false;          //Показывать название группы модификаторов в корзине
		public static readonly bool ModifierSumVisible = true;						 //Показывать сумму модификатору
		public static readonly bool OrderSendBonusZeroHidden = false;                // Скрывать номер счета если 0;
		public static readonly bool DecimalPlacesZeroVisible = true;				//Показывать у цены/стоимости значения после запятой, если их нет (напр.: 0,00)
		public static readonly bool ProductPricePrefixHidden = true;				//Скрывать префикс у цены "От" для товаров с одинаковыми ценами
		/// <summary>
		/// Each address part has its own independent flag. Nothing here stops all of them from
		/// being hidden at once, so a form built from these flags must cope with an empty address
		/// block.
		/// </summary>
		public static readonly bool AddressStreetHidden = false;					// Скрывать Улицу в адресации
		public static readonly bool AddressHomeHidden = false;						// Скрывать Дом в адресации
		public static readonly bool AddressHousingHidden = false;					// Скрывать Корпус в адресации
		public static readonly bool AddressApartmentHidden = false;					// Скрывать Квартира в адресации
		public static readonly bool AddressEntranceHidden = false;					// Скрывать Подъезд в адресации
		public static readonly bool AddressFloorHidden = false;						// Скрывать Этаж в адресации
		public static readonly bool AddressDoorPhoneHidden = false;					// Скрывать Домофон в адресации
		public static readonly bool AddressCommentHidden = false;					// Скрывать Коментарий в адресации
		public static readonly bool ButtonFullWidth = true;							// На всю ширину
		public static readonly bool ProductModifierGroupHidden = false;				// Скрывать название группы модификаторов в карточке товара у модификаторов
		public static readonly bool AddressFormPageNewDefault = false;				// Форма адресации по-умолчанию, TRUE - новый, FALSE - старый
		public static readonly bool License = true;									// Соглашение про обработку данных
		public static readonly bool IsBankReviewBuild = false;                      //Код для упрощенной навигации для зачисления онлайн платежей оплаты
		public static readonly string LanguageCode = "";							// 1) ru; 2) by
		/// <summary>
		/// The phone length below belongs to this country setting. Changing LocaleCode usually
		/// means checking PhoneLength as well.
		/// </summary>
		public static readonly string LocaleCode = "BY";							// Региональный код страны: BY, RU, MD (используется в Android)
		/// <summary>
		/// This counts the digits expected in the number for LocaleCode "BY". Another country
		/// generally needs a different length.
		/// </summary>
		public static readonly int PhoneLength = 9;									// CodeMask
		public static readonly string NsLocationWhenInUseUsageDescription = "Это необходимо, чтобы показывать ближайшие точки (кафе, рестораны), доступные для оформление заказа";	// Текст для iOS - NSLocationWhenInUseUsageDescription
		public static readonly string NsCameraUsageDescription = "Для сканирования QR-кодов, необходимо предоставить доступ к камере";																// Текст для iOS - NSCameraUsageDescription
		public static readonly string NsPhotoLibraryUsageDescription = "Для добавления фото к отзывам, необходим доступ к вашей библиотеке фотографий";											// Текст для iOS - NSPhotoLibraryUsageDescription
		public static readonly string NotificationSubscribeTopic = "";              //Топик для напоминаний и акций
		public static readonly string AppType = "default";							// Прототип(таблица ReglamentGroup чтобы показывать файлы и т.д.)
		public static readonly float FontSizeHistoryOrderNumber = 24f;				//Размер шрифта определенных позиций динамической таблицы
		public static readonly float FontSizeHistoryOrderDate = 12f;				//Размер шрифта определенных позиций динамической таблицы
		public static readonly bool TerminalListByAboutHidden = false;				//Скрыть ссылку для показа списка ресторанов в блоке «О приложении»
		public static readonly bool AboutLogoHidden = false;						//Скрыть логотип в блоке «О приложении»
		/// <summary>
		/// Switching to the light theme usually also means revisiting the two status-bar text flags
		/// in AppConfig.Resources.cs, which are both set to light text.
		/// </summary>
		public static readonly bool AppThemeLight = false;							// Светлая тема
		public static readonly bool FontSystem = false;								// Системные шрифты
	}
}
