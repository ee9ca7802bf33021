/*
 * Keeps the app's persisted settings as static properties, each reading and writing one named key
 * through Util, with the ...Decrypt/...Encrypt variants used for personal and payment data.
 * Changing region, city or department cascades through UpdateRegion, UpdateCity and
 * UpdateDepartmentAsync: the address is reset, the order type is cleared, and the active terminal
 * list and maximum durations are rebuilt from DatabaseHelper. RevisionState extensions compare
 * stored list revisions with the server's to decide what to reload. Pending order and payment
 * states are kept encrypted and expire after 30 minutes. The nested BonusSystem holds the loyalty
 * profile and logout, and Delivery holds the request timeout and the access token cached on
 * AppDelegate.Sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// The class holds no static fields of its own: every property calls Util on each access.
    /// Renaming a key string therefore leaves any value already stored under the old key
    /// unreadable.
    /// </summary>
    public static class AppSettings
    {
        /// <summary>
        /// Rewrites values stored as plain text into encrypted form under the same keys. Each
        /// ...UnEncrypt getter reads the raw stored text, and the matching setter writes it back
        /// through SetSharedValueEncrypt. Running it over values that are already encrypted would
        /// feed their encrypted text back into the setters.
        /// </summary>
        public static void SharedPreferencesBonusAndOwnerEncrypt()
        {
            // RequestTimeoutUnEncrypt returns milliseconds and the setter multiplies by 1000, so
            // the value is passed in seconds (a plain 60000 is stored again as 60000).
            Delivery.RequestTimeout = Delivery.RequestTimeoutUnEncrypt / 1000;

            PushTokenLocal = PushTokenLocalUnEncrypt;
            PushTokenServer = PushTokenServerUnEncrypt;
            OwnerPhone = OwnerPhoneUnEncrypt;
            OwnerName = OwnerNameUnEncrypt;
            AddressName = AddressNameUnEncrypt;

            // CustomerIdUnEncrypt parses the raw text as a Guid, so a raw value that is not a GUID
            // throws here before any later bonus field is moved.
            BonusSystem.CustomerId = BonusSystem.CustomerIdUnEncrypt;
            BonusSystem.UserCardNumber = BonusSystem.UserCardNumberUnEncrypt;
            BonusSystem.UserCardTrack = BonusSystem.UserCardTrackUnEncrypt;
            BonusSystem.Email = BonusSystem.EmailUnEncrypt;
            BonusSystem.Birthday = BonusSystem.BirthdayUnEncrypt;
            BonusSystem.BonusSum = BonusSystem.BonusSumUnencrypt;
            BonusSystem.BonusRankName = BonusSystem.BonusRankNameUnencrypt;
            BonusSystem.BonusRankPercent = BonusSystem.BonusRankPercentUnEncrypt;
            BonusSystem.WalletBalanceList = BonusSystem.WalletBalanceListUnEncrypt;
        }

        public static string Version
        {
            get => Util.GetSharedString(nameof(Version), string.Empty);
            set => Util.SetSharedValue(nameof(Version), value);
        }
        /// <summary>
        /// Parses the part after the last dot of Version. For "1.2.345", LastIndexOf gives 3, the
        /// substring is "345" and the result is 345. With no dot, LastIndexOf returns -1, so the
        /// whole string is parsed ("12" gives 12). Empty or non-numeric text gives 0.
        /// </summary>
        public static int VersionCode
        {
            get
            {
                var str = Version;
                if (str.IsNull())
                    return 0;

                if (int.TryParse(str.Substring(str.LastIndexOf('.') + 1), out var res))
                    return res;
                return 0;
            }
        }

        public static string OrganizationPhone
        {
            get => Util.GetSharedString(nameof(OrganizationPhone), string.Empty);
            set => Util.SetSharedValue(nameof(OrganizationPhone), value);
        }


        /// <summary>
        /// Регион определяеться настройками
        /// </summary>
        public static bool IsRegionMulti
        {
            // The stored key is spelled "IsRegionMulty", unlike the property name, and must stay
            // that way so values already saved are still read.
            get => Util.GetSharedBoolean("IsRegionMulty", false);
            set => Util.SetSharedValue("IsRegionMulty", value);
        }

        /// <summary>
        /// The setter is private, so the region only changes through UpdateRegion, which also keeps
        /// the city, order type and terminal list consistent with it.
        /// </summary>
        public static string Region
        {
            get => Util.GetSharedString(nameof(Region), string.Empty);
            private set => Util.SetSharedValue(nameof(Region), value);
        }
        /// <summary>
        /// A null region clears the region, city and terminal list. A new region picks a city from
        /// DatabaseHelper's list for that region. In every non-null case the order type is reset
        /// and the terminal list is rebuilt.
        /// </summary>
        public static async Task UpdateRegion(string region)
        {
            if (region.IsNull())
            {
                // CityName and CityAlias are cleared directly here rather than through UpdateCity,
                // so the address is not reset on this path. OrderTypeActive is left unchanged as
                // well.
                Region = null;
                CityName = null;
                CityAlias = null;
                // Passing the null region makes UpdateTerminalIdActiveListAsync set
                // TerminalIdActiveList to null.
                await UpdateTerminalIdActiveListAsync(region);
                return;
            }

            // The city is recalculated only when the region actually changes. Calling again with
            // the same region skips the database query but still resets the order type and
            // terminals below.
            if (Region != region)
            {
                var cityList = await DatabaseHelper.GetCityListAsync(region);
                // IsCityMulti is true only when the region has two or more cities. A null or
                // single-entry list gives false.
                IsCityMulti = cityList != null && cityList.Count > 1;

                if (cityList is { Count: > 0 })
                {
                    // The current city is kept when a list entry matches the stored city.
                    // Otherwise the first city in the list becomes current, so a region switch
                    // always leaves some city selected when the list has one.
                    var curCity = CityName.IsNotNull() ? cityList.FirstOrDefault(x => x.Alias == CityName) : null;
                    if (curCity != null)
                        UpdateCity(curCity.Name, curCity.Alias);
                    else
                        UpdateCity(cityList.First().Name, cityList.First().Alias);
                }
                else
                {
                    // A region without cities stores empty city values. Because this goes through
                    // UpdateCity, the address is cleared if a city had been set.
                    UpdateCity(string.Empty, string.Empty);
                }
            }

            // The order type is cleared before Region is written. The terminal list is built from
            // the region argument, not from the property.
            OrderTypeActive = OrderTypeEnum.None;
            Region = region;
            await UpdateTerminalIdActiveListAsync(region);
        }

        /// <summary>
        /// Changing the city name invalidates the saved delivery address. For example, moving from
        /// "A" to "B" sets AddressId to Guid.Empty and AddressName to "", while calling again with
        /// "B" keeps the address.
        /// </summary>
        public static void UpdateCity(string cityName, string cityAlias)
        {
            if (CityName != cityName)
            {
                AddressId = Guid.Empty;
                AddressName = string.Empty;
            }

            CityName = cityName;
            CityAlias = cityAlias;
        }

        /// <summary>
        /// Город определяеться настройками
        /// </summary>
        public static bool IsCityMulti
        {
            // Stored under the key spelling "IsCityMulty". UpdateRegion recomputes it from the
            // city count on every region change.
            get => Util.GetSharedBoolean("IsCityMulty", false);
            set => Util.SetSharedValue("IsCityMulty", value);
        }

        public static string CityName
        {
            get => Util.GetSharedString(nameof(CityName), string.Empty);
            private set => Util.SetSharedValue(nameof(CityName), value);
        }

        public static string CityAlias
        {
            // Falls back to CityName whenever IsNull reports the stored alias as missing, so
            // callers get the city name for cities saved without an alias.
            get
            {
                var res = Util.GetSharedString(nameof(CityAlias), string.Empty);
                return res.IsNull() ? CityName : res;
            }
            private set => Util.SetSharedValue(nameof(CityAlias), value);
        }

        public static Guid AddressId
        {
            // The Guid constructor throws FormatException if the stored text is not a GUID. With
            // nothing stored it parses the Guid.Empty default.
            get => new Guid(Util.GetSharedString(nameof(AddressId), Guid.Empty.ToString()));
            set => Util.SetSharedValue(nameof(AddressId), value.ToString());
        }

        /// <summary>
        /// Stored encrypted. UpdateCity empties it whenever the city changes.
        /// </summary>
        public static string AddressName
        {
            get => Util.GetSharedStringDecrypt(nameof(AddressName), string.Empty);
            set => Util.SetSharedValueEncrypt(nameof(AddressName), value);
        }

        /// <summary>
        /// Reads the raw stored text for SharedPreferencesBonusAndOwnerEncrypt, which rewrites it
        /// through the encrypting setter.
        /// </summary>
        private static string AddressNameUnEncrypt
        {
            get => Util.GetSharedString(nameof(AddressName), string.Empty);
        }

        public static bool OwnerIsInit
        {
            get => Util.GetSharedBoolean(nameof(OwnerIsInit), false);
            set => Util.SetSharedValue(nameof(OwnerIsInit), value);
        }

        /// <summary>
        /// Encrypted like AddressName. BonusSystem.Logout sets it to an empty string, and
        /// BonusSystem.IsActive checks the access token against it.
        /// </summary>
        public static string OwnerPhone
        {
            get => Util.GetSharedStringDecrypt(nameof(OwnerPhone), string.Empty);
            set => Util.SetSharedValueEncrypt(nameof(OwnerPhone), value);
        }

        /// <summary>
        /// Raw read used only when moving the plain stored value to encrypted storage.
        /// </summary>
        private static string OwnerPhoneUnEncrypt
        {
            get => Util.GetSharedString(nameof(OwnerPhone), string.Empty);
        }

        public static string OwnerName
        {
            get => Util.GetSharedStringDecrypt(nameof(OwnerName), string.Empty);
            set => Util.SetSharedValueEncrypt(nameof(OwnerName), value);
        }

        /// <summary>
        /// Raw counterpart of OwnerName for the same one-time move to encryption.
        /// </summary>
        private static string OwnerNameUnEncrypt
        {
            get => Util.GetSharedString(nameof(OwnerName), string.Empty);
        }

        public static string OrderComment
        {
            get => Util.GetSharedString("orderComment", string.Empty);
            set => Util.SetSharedValue("orderComment", value);
        }

        public static bool OwnerIsAccepted
        {
            get => Util.GetSharedBoolean("OwnerIsAccepted", false);
            set => Util.SetSharedValue("OwnerIsAccepted", value);
        }

        /// <summary>
        /// The key "ArchiveIsload" is also removed by BonusSystem.Logout, so this flag reads false
        /// again after logout.
        /// </summary>
        public static bool ArchiveIsLoad
        {
            get => Util.GetSharedBoolean("ArchiveIsload", false);
            set => Util.SetSharedValue("ArchiveIsload", value);
        }

        public static bool DbIsInit
        {
            get => Util.GetSharedBoolean("DbIsInit", false);
            set => Util.SetSharedValue("DbIsInit", value);
        }

        public static bool StartAppWithoutInternet
        {
            get => Util.GetSharedBoolean("startAppWithoutInternet", false);
            set => Util.SetSharedValue("startAppWithoutInternet", value);
        }

        public static bool IsRefreshImage
        {
            get => Util.GetSharedBoolean("IsRefreshImage", false);
            set => Util.SetSharedValue("IsRefreshImage", value);
        }

        /// <summary>
        /// Values pass through Convert.ToInt16, so stored text outside -32768..32767 or non-numeric
        /// text makes the getter throw. The default full size is 0.
        /// </summary>
        public static int ImageSizeFull
        {
            get => Convert.ToInt16(Util.GetSharedString(nameof(ImageSizeFull), 0.ToString()));
            set => Util.SetSharedValue(nameof(ImageSizeFull), value.ToString());
        }

        public static int ImageSizeMedium
        {
            // Defaults to 150 when nothing is stored.
            get => Convert.ToInt16(Util.GetSharedString(nameof(ImageSizeMedium), 150.ToString()));
            set => Util.SetSharedValue(nameof(ImageSizeMedium), value.ToString());
        }

        public static int ImageSizeSmall
        {
            // Defaults to 64 when nothing is stored.
            get => Convert.ToInt16(Util.GetSharedString(nameof(ImageSizeSmall), 64.ToString()));
            set => Util.SetSharedValue(nameof(ImageSizeSmall), value.ToString());
        }

        public static bool IsQuestionAuthorizeFirstLoad
        {
            // Defaults to true, so it reads true until something stores false.
            get => Util.GetSharedBoolean(nameof(IsQuestionAuthorizeFirstLoad), true);
            set => Util.SetSharedValue(nameof(IsQuestionAuthorizeFirstLoad), value);
        }

        public static string LoyaltyLogoUrl
        {
            // The stored key keeps the spelling "LoyalityLogoUrl", which differs from the property
            // name.
            get => Util.GetSharedString("LoyalityLogoUrl", string.Empty);
            set => Util.SetSharedValue("LoyalityLogoUrl", value);
        }

        public static string OrganizationLogoUrl
        {
            get => Util.GetSharedString("OrganizationLogoUrl", string.Empty);
            set => Util.SetSharedValue("OrganizationLogoUrl", value);
        }

        public static OrganizationInfo OrganizationInfo
        {
            get {
                // An empty stored value falls back to the default organization read from the
                // bundled JSON.
                var str = Util.GetSharedString("organization", string.Empty);
                if (string.IsNullOrEmpty(str))
                    return GetOrganizationDefault();

                OrganizationInfo res;
                // Only JsonSerializationException is caught here, so other exceptions from
                // DeserializeObject reach the caller. A JSON null deserializes to null and is
                // replaced by the default below.
                try
                {
                    res = JsonConvert.DeserializeObject<OrganizationInfo>(str);
                }
                catch (JsonSerializationException)
                {
                    return GetOrganizationDefault();
                }

                return res ?? GetOrganizationDefault();
            }
            // Stores the Serialized() form under "organization", so the next read deserializes it
            // instead of using the default.
            set => Util.SetSharedValue("organization", value.Serialized());
        }

        /// <summary>
        /// Loads organizationInfoDefault.json through UtilShared.GetJsonDefault. It is used
        /// whenever the stored organization is missing, malformed or null.
        /// </summary>
        private static OrganizationInfo GetOrganizationDefault()
        {
            return JsonConvert.DeserializeObject<OrganizationInfo>(UtilShared.GetJsonDefault("organizationInfoDefault.json"));
        }

        public static bool IsMenuWithAction
        {
            get => Util.GetSharedBoolean("IsMenuWithAction", false);
            set => Util.SetSharedValue("IsMenuWithAction", value);
        }

        /// <summary>
        /// The setter is private; UpdateDepartmentAsync is the only writer and refreshes the
        /// terminals when needed.
        /// </summary>
        public static Guid DepartmentIdActive
        {
            get => new Guid(Util.GetSharedString(nameof(DepartmentIdActive), Guid.Empty.ToString()));
            private set => Util.SetSharedValue(nameof(DepartmentIdActive), value.ToString());
        }

        /// <summary>
        /// Does nothing if the department is unchanged. Otherwise it stores the new id and rebuilds
        /// the terminal list, but only while no order type is active.
        /// </summary>
        public static async Task UpdateDepartmentAsync(Guid id)
        {
            if (DepartmentIdActive == id)
                return;

            DepartmentIdActive = id;

            // When an order type is set the terminal list is left as it is. UpdateRegion clears
            // the order type and rebuilds the list itself.
            if (OrderTypeActive == OrderTypeEnum.None)
                await UpdateTerminalIdActiveListAsync(Region);
        }

        /// <summary>
        /// Rebuilds TerminalIdActiveList and the two maximum durations from the terminals
        /// DatabaseHelper returns for the region and the active department. Terminals marked
        /// IsOrderProhibited are dropped first.
        /// </summary>
        private static async Task UpdateTerminalIdActiveListAsync(string region)
        {
            if (region.IsNull())
            {
                TerminalIdActiveList = null;
                return;
            }

            // The ?. turns a null database result into a null list, which is handled by the else
            // branch below.
            var terminalList = (await DatabaseHelper.GetTerminalListAsync(region, DepartmentIdActive))?.Where(t => !t.IsOrderProhibited).ToList();

            if (terminalList is { Count: > 0 })
            {
                TerminalIdActiveList = terminalList.Select(t => t.Id).ToList();

                // Only terminals that have OpeningHours contribute. For example, terminal A with
                // delivery durations 30 and 45 and terminal B with 60 give 60; if no terminal has
                // OpeningHours the value is 0.
                DeliveryDurationInMinuteMax = terminalList.Any(t => t.OpeningHours != null) ? terminalList.Where(t => t.OpeningHours != null).Max(t => t.OpeningHours.Max(o => o.DeliveryDurationInMinutes)) : 0;
                // Takes the largest SelfServiceDurationInMinutes over all remaining terminals,
                // including those without opening hours.
                SelfServiceDurationInMinuteMax = terminalList.Max(t => t.SelfServiceDurationInMinutes);
            }
            else
            {
                // With no usable terminals, the list and both durations are reset so no stale
                // values from a previous region remain.
                TerminalIdActiveList = null;
                DeliveryDurationInMinuteMax = 0;
                SelfServiceDurationInMinuteMax = 0;
            }
        }

        public static List<Guid> TerminalIdActiveList
        {
            get
            {
                // Stored as a JSON array of GUIDs under "TerminalIdActive".
                var strList = Util.GetSharedString("TerminalIdActive", string.Empty);

                // An empty string means never set. Any deserialization failure also yields null,
                // so callers treat a missing and a corrupt list the same way.
                if (strList == string.Empty)
                    return null;

                try
                {
                    return JsonConvert.DeserializeObject<List<Guid>>(strList);
                }
                catch
                {
                    return null;
                }
            }
            // Assigning null serializes to the JSON text "null", which the getter deserializes
            // back to null.
            set => Util.SetSharedValue("TerminalIdActive", JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// One department/terminal pair. DepartmentId stays null unless it is set.
        /// </summary>
        public class TerminalByDepartmentType
        {
            public Guid? DepartmentId = null;
            public Guid TerminalId;
        }

        /// <summary>
        /// Follows the same pattern as TerminalIdActiveList: empty or unreadable storage gives
        /// null, and the setter stores the list as JSON.
        /// </summary>
        public static List<TerminalByDepartmentType> ChkTerminalIdByDepartment
        {
            get
            {
                var strList = Util.GetSharedString("TerminalIdByDepartment", string.Empty);

                if (strList == string.Empty)
                    return null;

                try
                {
                    return JsonConvert.DeserializeObject<List<TerminalByDepartmentType>>(strList);
                }
                catch
                {
                    return null;
                }
            }
            set => Util.SetSharedValue("TerminalIdByDepartment", JsonConvert.SerializeObject(value));
        }

        public static int DeliveryDurationInMinuteMax
        {
            // Stored as a decimal and cast back to int when read. Only
            // UpdateTerminalIdActiveListAsync writes it.
            get => (int)Util.GetSharedDecimal("deliveryDurationInMinuteMax", 0);
            private set => Util.SetSharedValue("deliveryDurationInMinuteMax", (decimal)value);
        }

        public static int SelfServiceDurationInMinuteMax
        {
            get => (int)Util.GetSharedDecimal("selfServiceDurationInMinuteMax", 0);
            private set => Util.SetSharedValue("selfServiceDurationInMinuteMax", (decimal)value);
        }

        public static bool IsDepartmentMulti
        {
            // Stored under the key spelling "IsDepartmentMulty".
            get => Util.GetSharedBoolean("IsDepartmentMulty", false);
            set => Util.SetSharedValue("IsDepartmentMulty", value);
        }

        public static string UserAgreement
        {
            get
            {
                // A stored false for ShowUserAgreement is consumed on the first read: the key is
                // removed and the welcome agreement from AppConfig.External is returned, which may
                // be null. Later reads fall back to the default true and return the stored
                // agreement text or an empty string.
                if (!Util.GetSharedBoolean("ShowUserAgreement", true))
                {
                    Util.RemoveKey("ShowUserAgreement");
                    return AppConfig.External?.WelcomeUserAgreement;
                }
                return Util.GetSharedString("UserAgreement", null) ?? string.Empty;
            }
            set => Util.SetSharedValue("UserAgreement", value);
        }

        public static OrderTypeEnum OrderTypeActive
        {
            // Stored as a decimal and converted through Int16 to the enum. With nothing stored it
            // reads as value 0.
            get => (OrderTypeEnum)Convert.ToInt16(Util.GetSharedDecimal("orderTypeActive", 0));
            set => Util.SetSharedValue("orderTypeActive", (decimal)value);
        }

        public static string Locale
        {
            // Defaults to "ru" when nothing is stored.
            get => Util.GetSharedString("locale", "ru");
            set => Util.SetSharedValue("locale", value);
        }

        /// <summary>
        /// Encrypted push token. SharedPreferencesBonusAndOwnerEncrypt moves any plain stored value
        /// into this encrypted form.
        /// </summary>
        public static string PushTokenLocal
        {
            get => Util.GetSharedStringDecrypt("pushTokenLocal", string.Empty);
            set => Util.SetSharedValueEncrypt("pushTokenLocal", value);
        }

        /// <summary>
        /// Raw read of the same key, used only for that move to encryption.
        /// </summary>
        private static string PushTokenLocalUnEncrypt
        {
            get => Util.GetSharedString("pushTokenLocal", string.Empty);
        }

        /// <summary>
        /// Encrypted server-side push token, read raw by PushTokenServerUnEncrypt for the same move
        /// to encryption.
        /// </summary>
        public static string PushTokenServer
        {
            get => Util.GetSharedStringDecrypt("pushTokenServer", string.Empty);
            set => Util.SetSharedValueEncrypt("pushTokenServer", value);
        }

        private static string PushTokenServerUnEncrypt
        {
            get => Util.GetSharedString("pushTokenServer", string.Empty);
        }

        /// <summary>
        /// BonusSystem.Logout sets this to null.
        /// </summary>
        public static string PromoCode
        {
            get => Util.GetSharedString("promoCode", string.Empty);
            set => Util.SetSharedValue("promoCode", value);
        }

        public static string SplashScreenUrl
        {
            get => Util.GetSharedString("splashScreenUrl", string.Empty);
            set => Util.SetSharedValue("splashScreenUrl", value);
        }

        public static string PaymentCashPromoImageUrl
        {
            get => Util.GetSharedString("paymentCashPromoImageUrl", string.Empty);
            set => Util.SetSharedValue("paymentCashPromoImageUrl", value);
        }

        public static string PaymentCardCourierPromoImageUrl
        {
            get => Util.GetSharedString("paymentCardCourierPromoImageUrl", string.Empty);
            set => Util.SetSharedValue("paymentCardCourierPromoImageUrl", value);
        }

        public static string PaymentCardOnlinePromoImageUrl
        {
            get => Util.GetSharedString("paymentCardOnlinePromoImageUrl", string.Empty);
            set => Util.SetSharedValue("paymentCardOnlinePromoImageUrl", value);
        }

        /// <summary>
        /// Дата последнего обновления статуса заказов пользователя
        /// </summary>
        public static DateTime OrderListStatusLastUpdate
        {
            get
            {
                // Written with the en-US culture and parsed with the same culture, so the stored
                // text does not depend on the device culture. A missing or unparseable value
                // returns DateTime.MinValue.
                var str = Util.GetSharedString("orderListStatusLastUpdate", DateTime.MinValue.ToShortDateString());
                try
                {
                    return Convert.ToDateTime(str, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }
            set => Util.SetSharedValue("orderListStatusLastUpdate", value.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US")));
        }

        public static bool IsDownloadNotification
        {
            get => true;
            set => Util.SetSharedValue("isDownloadNotification", value);
        }

        /// <summary>
        /// True when the stored flag is set. Otherwise the answer depends on how long ago the user
        /// last declined, measured against the repeat period in the external config.
        /// </summary>
        public static bool IsFeedbackAfterOrderSend
        {
            get
            {
                if (Util.GetSharedBoolean("isFeedbackAfterOrderSend2", false))
                    return true;

                // Written by the setter whenever false is assigned, in invariant culture, and
                // parsed back with the same culture.
                var strVal = Util.GetSharedString("feedbackAfterOrderSendRejectLast", string.Empty);

                // With no recorded decline, or a date that does not parse, the result is false.
                if (strVal.IsNull() || DateTime.TryParse(strVal, System.Globalization.CultureInfo.InvariantCulture, out var val) == false)
                    return false;

                // A missing external config makes the period int.MaxValue days, so any recorded
                // decline still counts as recent.
                int repeat = AppConfig.External?.FeedbackAfterOrderSendRepeat ?? Int32.MaxValue;

                // A period of 0 makes the property always true once a decline has been recorded.
                if (repeat == 0)
                    return true;

                // True while fewer than repeat days have passed since the decline. With repeat 7,
                // a decline 3 days ago gives true and one 10 days ago gives false.
                return (DateTime.Now - val).TotalDays < repeat;
            }
            set
            {
                Util.SetSharedValue("isFeedbackAfterOrderSend2", value);

                // Only assigning false records the decline time. Assigning true leaves the
                // previous decline date in place.
                if (!value)
                    Util.SetSharedValue("feedbackAfterOrderSendRejectLast", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Returns null if the stored text cannot be deserialized, so callers must handle a missing
        /// config.
        /// </summary>
        public static ConfigExternal GetConfigExternal()
        {
            try
            {
                return JsonConvert.DeserializeObject<ConfigExternal>(Util.GetSharedString("configExternal", Guid.Empty.ToString()));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Resets the failure counter and the last-update time before storing the new config.
        /// Setting OrderTypeRequired to false also clears any active order type.
        /// </summary>
        public static void UpdateConfigExternal(ConfigExternal configEx)
        {
            ConfigDownloadFailCount = 0;
            ConfigExternalLastUpdate = DateTime.Now;
            Util.SetSharedValue("configExternal", JsonConvert.SerializeObject(configEx));
            if (!configEx.OrderTypeRequired)
                OrderTypeActive = OrderTypeEnum.None;
        }

        public static int ConfigDownloadFailCount
        {
            // With nothing stored, the count starts at the DownloadFailMax of the current external
            // config. UpdateConfigExternal resets it to 0. Values go through Convert.ToInt16, so
            // the stored text must fit in a short.
            get => Convert.ToInt16(Util.GetSharedString("configDownloadFailCount", AppConfig.External.DownloadFailMax.ToString()));
            set => Util.SetSharedValue("configDownloadFailCount", value.ToString());
        }

        public static DateTime ConfigExternalLastUpdate
        {
            get
            {
                // Uses the same en-US round trip as the other dates: a missing or unreadable value
                // returns DateTime.MinValue.
                var str = Util.GetSharedString("configExternalLastUpdate", DateTime.MinValue.ToShortDateString());
                try
                {
                    return Convert.ToDateTime(str, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }
            private set => Util.SetSharedValue("configExternalLastUpdate", value.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US")));
        }

        /// <summary>
        /// A missing, null or unreadable stored state yields a fresh RevisionState, so callers
        /// never receive null from this getter.
        /// </summary>
        public static RevisionState RevisionClient
        {
            get
            {
                try
                {
                    return JsonConvert.DeserializeObject<RevisionState>(Util.GetSharedString("revisionClient", string.Empty)) ?? new RevisionState();
                }
                catch
                {
                    return new RevisionState();
                }
            }
            set => Util.SetSharedValue("revisionClient", value.Serialized());
        }

        /// <summary>
        /// Decides whether one reference list must be reloaded. A client revision of 0 (never
        /// loaded) always needs an update. A server revision of 0 never triggers one. Otherwise an
        /// update is needed when the client revision is lower, e.g. client 5 and server 7 give
        /// true, 7 and 7 give false.
        /// </summary>
        public static bool IsNeedUpdate(this RevisionState revisionClient, RevisionType revisionType)
        {
            // The server revisions are read from AppConfig.External before the null checks below.
            var revisionServer = AppConfig.External.RevisionServer;

            // A null client state forces an update; a null server state then suppresses one.
            if (revisionClient == null) return true;
            if (revisionServer == null) return false;

            switch (revisionType)
            {
                case RevisionType.CityList:
                    // Client 0 is checked before server 0, so with both at 0 the result is true.
                    if (revisionClient.CityList == 0) return true;
                    if (revisionServer.CityList == 0) return false;
                    return revisionClient.CityList < revisionServer.CityList;
                case RevisionType.StreetList:
                    if (revisionClient.StreetList == 0) return true;
                    if (revisionServer.StreetList == 0) return false;
                    return revisionClient.StreetList < revisionServer.StreetList;
                case RevisionType.Nomenclature:
                    if (revisionClient.Nomenclature == 0) return true;
                    if (revisionServer.Nomenclature == 0) return false;
                    return revisionClient.Nomenclature < revisionServer.Nomenclature;
                case RevisionType.TerminalList:
                    if (revisionClient.TerminalList == 0) return true;
                    if (revisionServer.TerminalList == 0) return false;
                    return revisionClient.TerminalList < revisionServer.TerminalList;
                case RevisionType.OrganizationInfo:
                    if (revisionClient.OrganizationInfo == 0) return true;
                    if (revisionServer.OrganizationInfo == 0) return false;
                    return revisionClient.OrganizationInfo < revisionServer.OrganizationInfo;
                case RevisionType.StopList:
                    if (revisionClient.StopList == 0) return true;
                    if (revisionServer.StopList == 0) return false;
                    return revisionClient.StopList < revisionServer.StopList;
                case RevisionType.PaymentTypeList:
                    if (revisionClient.PaymentTypeList == 0) return true;
                    if (revisionServer.PaymentTypeList == 0) return false;
                    return revisionClient.PaymentTypeList < revisionServer.PaymentTypeList;
                case RevisionType.WorkBreakList:
                    if (revisionClient.WorkBreakList == 0) return true;
                    if (revisionServer.WorkBreakList == 0) return false;
                    return revisionClient.WorkBreakList < revisionServer.WorkBreakList;
                case RevisionType.ActionList:
                    if (revisionClient.ActionList == 0) return true;
                    if (revisionServer.ActionList == 0) return false;
                    return revisionClient.ActionList < revisionServer.ActionList;
                case RevisionType.DeliveryIntervalList:
                    if (revisionClient.DeliveryIntervalList == 0) return true;
                    if (revisionServer.DeliveryIntervalList == 0) return false;
                    return revisionClient.DeliveryIntervalList < revisionServer.DeliveryIntervalList;
                // Revision types without a case always report that an update is needed.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Sets the revision for the given list and persists the whole state at once. Types without
        /// a case are saved unchanged.
        /// </summary>
        public static void Update(this RevisionState revisionClient, RevisionType revisionType, int revision)
        {
            switch (revisionType)
            {
                case RevisionType.CityList:
                    revisionClient.CityList = revision;
                    break;
                case RevisionType.StreetList:
                    revisionClient.StreetList = revision;
                    break;
                case RevisionType.Nomenclature:
                    revisionClient.Nomenclature = revision;
                    break;
                case RevisionType.TerminalList:
                    revisionClient.TerminalList = revision;
                    break;
                case RevisionType.OrganizationInfo:
                    revisionClient.OrganizationInfo = revision;
                    break;
                case RevisionType.StopList:
                    revisionClient.StopList = revision;
                    revisionClient.OrganizationInfo = revision;
                    break;
                case RevisionType.PaymentTypeList:
                    revisionClient.PaymentTypeList = revision;
                    break;
                case RevisionType.WorkBreakList:
                    revisionClient.WorkBreakList = revision;
                    break;
                case RevisionType.ActionList:
                    revisionClient.ActionList = revision;
                    break;
                case RevisionType.DeliveryIntervalList:
                    revisionClient.DeliveryIntervalList = revision;
                    break;
            }
            // Writes to the same "revisionClient" key that RevisionClient reads, so the next read
            // sees the new revision.
            Util.SetSharedValue("revisionClient", JsonConvert.SerializeObject(revisionClient));
        }

        public static DateTime StartSuccessLastDateTime
        {
            get
            {
                // Stored under "startLastDateTime" with the en-US culture. A missing or unreadable
                // value returns DateTime.MinValue.
                var date = Util.GetSharedString("startLastDateTime", DateTime.MinValue.ToShortDateString());
                try
                {
                    return Convert.ToDateTime(date, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }
            set => Util.SetSharedValue("startLastDateTime", value.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US")));
        }

        public static bool OnlinePayTypeAvailable
        {
            get => Util.GetSharedBoolean("isOnlinePayAvailable", false);
            set => Util.SetSharedValue("isOnlinePayAvailable", value);
        }

        /// <summary>
        /// Migrates the card hash from the "onlinePayCardHash" key to "onlinePayCardHashEncrypt".
        /// The first read that gets a value from DecryptRijndael moves it to the new key and
        /// returns it, so later reads take the final line. If that decryption gives nothing, the
        /// old key is left in place and the new key is read.
        /// </summary>
        public static string OnlinePayCardHash
        {
            get
            {
                var hash = Util.GetSharedString("onlinePayCardHash", string.Empty);
                if (hash.IsNotNull())
                {
                    var rid = AesCrypt.DecryptRijndael(hash);  //пробую расшифровать
                    if (rid.IsNotNull())
                    {
                        Util.RemoveKey("onlinePayCardHash");   //удаляю нешифрованное
                        Util.SetSharedValue("onlinePayCardHashEncrypt", AesCrypt.EncryptString(rid));   //шифрую как надо
                        return rid;
                    }
                }

                return AesCrypt.DecryptString(Util.GetSharedString("onlinePayCardHashEncrypt", string.Empty));
            }
            // Writes only the new key and leaves any value under the old key in place.
            set => Util.SetSharedValue("onlinePayCardHashEncrypt", AesCrypt.EncryptString(value));
        }

        public static void SetCardOnlineSave(bool isSave)
        {
            Util.SetSharedValue("cardOnlineSave", isSave);
        }

        /// <summary>
        /// The argument is returned when the key is absent; BonusSystem.Logout removes the key, so
        /// the default applies again afterwards.
        /// </summary>
        public static bool GetCardOnlineSave(bool isSave = true)
        {
            return Util.GetSharedBoolean("cardOnlineSave", isSave);
        }

        /// <summary>
        /// Returns null whenever CardOnlineBankLast is None, before either key is read, so no
        /// migration of the old key happens in that case. Otherwise it follows the same
        /// old-key-to-new-key migration as OnlinePayCardHash.
        /// </summary>
        public static string CardOnlinePanLast
        {
            get
            {
                if (CardOnlineBankLast == OnlinePayType.None)
                    return null;

                var hash = Util.GetSharedString("cardOnlinePanHashLast", string.Empty);
                if (hash.IsNotNull())
                {
                    var rid = AesCrypt.DecryptRijndael(hash);  //пробую расшифровать
                    if (rid.IsNotNull())
                    {
                        Util.RemoveKey("cardOnlinePanHashLast");   //удаляю нешифрованное
                        Util.SetSharedValue("cardOnlinePanEncryptLast", AesCrypt.EncryptString(rid));   //шифрую как надо
                        return rid;
                    }
                }

                return AesCrypt.DecryptString(Util.GetSharedString("cardOnlinePanEncryptLast", string.Empty));
            }
            set => Util.SetSharedValue("cardOnlinePanEncryptLast", AesCrypt.EncryptString(value));
        }

        /// <summary>
        /// Same gating on CardOnlineBankLast and the same migration as CardOnlinePanLast, using the
        /// rebill keys.
        /// </summary>
        public static string CardOnlineRebillIdLast
        {
            get
            {
                if (CardOnlineBankLast == OnlinePayType.None)
                    return null;

                var hash = Util.GetSharedString("cardOnlineRebillIdHashLast", string.Empty);
                if (hash.IsNotNull())
                {
                    var rid = AesCrypt.DecryptRijndael(hash);  //пробую расшифровать
                    if (rid.IsNotNull())
                    {
                        Util.RemoveKey("cardOnlineRebillIdHashLast");   //удаляю нешифрованное
                        Util.SetSharedValue("cardOnlineRebillIdEncryptLast", AesCrypt.EncryptString(rid));   //шифрую как надо
                        return rid;
                    }
                }

                return AesCrypt.DecryptString(Util.GetSharedString("cardOnlineRebillIdEncryptLast", string.Empty));
            }
            set => Util.SetSharedValue("cardOnlineRebillIdEncryptLast", AesCrypt.EncryptString(value));
        }

        public static OnlinePayType CardOnlineBankLast
        {
            // Stored as an int and read back as None when missing, which makes CardOnlinePanLast
            // and CardOnlineRebillIdLast return null.
            get => (OnlinePayType)Util.GetSharedInt("cardOnlineBankLast", (int)OnlinePayType.None);
            set => Util.SetSharedValue("cardOnlineBankLast", (int)value);
        }

        /// <summary>
        /// Each card gets its own encrypted key, "bankCardItem" followed by its id, so saving a
        /// card with an existing id replaces it.
        /// </summary>
        public static void SaveBankCard(BankCard bankCard)
        {
            Util.SetSharedValueEncrypt($"bankCardItem{bankCard.Id.ToString()}", bankCard.Serialized());
        }

        /// <summary>
        /// Stores only the id. RemoveBankCard leaves this key untouched, so the id can name a card
        /// that GetBankCard no longer finds.
        /// </summary>
        public static void SetBankCardDefault(Guid id)
        {
            Util.SetSharedValue("bankCardItemDefault", id.ToString());
        }

        public static void RemoveBankCard(Guid id)
        {
            Util.RemoveKey($"bankCardItem{id.ToString()}");
        }

        /// <summary>
        /// Reads the decrypted values through the same "bankCardItem" name stem that SaveBankCard
        /// builds its keys from. Blank entries and entries that fail to deserialize are skipped,
        /// and only cards whose OnlinePayType matches are kept.
        /// </summary>
        public static List<BankCard> GetBankCardList(OnlinePayType onlinePayType)
        {
            var strList = Util.GetSharedStringListDecrypt("bankCardItem");
            // A null from storage is passed on as null, while storage with no matching cards gives
            // an empty list.
            if (strList == null)
                return null;

            var result = new List<BankCard>();

            foreach (var item in strList)
            {
                if (item.IsNull())
                    continue;

                BankCard card;
                try
                {
                    card = item.DeserializeJson<BankCard>();
                }
                catch
                {
                    continue;
                }

                // Cards saved for a different payment type are left out.
                if (card == null || card.OnlinePayType != onlinePayType)
                    continue;

                result.Add(card);
            }

            return result;
        }

        /// <summary>
        /// Returns null when the card is missing, unreadable, or saved for a different payment
        /// type, so callers cannot tell these cases apart.
        /// </summary>
        public static BankCard GetBankCard(Guid id, OnlinePayType onlinePayType)
        {
            var strItem = Util.GetSharedStringDecrypt($"bankCardItem{id.ToString()}");
            if (strItem.IsNull())
                return null;

            BankCard card;
            try
            {
                card = strItem.DeserializeJson<BankCard>();
            }
            catch
            {
                return null;
            }

            if (card == null || card.OnlinePayType != onlinePayType)
                return null;

            return card;
        }

        /// <summary>
        /// Returns null when no default is stored or the stored text is not a GUID.
        /// </summary>
        public static Guid? GetBankCardDefault()
        {
            var strVal = Util.GetSharedString("bankCardItemDefault");
            if (strVal.IsNull())
                return null;

            try
            {
                return new Guid(strVal);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Wrapper kept in storage so a pending order request can be restored within 30 minutes.
        /// </summary>
        public class OrderSendSavedStateType
        {
            public OrderRequest OrderRequest { get; set; }
        }

        /// <summary>
        /// The saved order is usable for 30 minutes after it was last stored. After that, or when
        /// the time or data cannot be read, the getter returns null.
        /// </summary>
        public static OrderSendSavedStateType OrderSendSavedState
        {
            get
            {
                var strDate = Util.GetSharedString("orderSendSavedStateChange", DateTime.MinValue.ToShortDateString());

                DateTime val;
                try
                {
                    val = Convert.ToDateTime(strDate, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch
                {
                    val = DateTime.MinValue;
                }

                // For example, state saved at 12:00 is returned at 12:29 and gives null at 12:31.
                // An unreadable timestamp becomes MinValue and always counts as expired.
                if (val.AddMinutes(30) < DateTime.Now)
                    return null;


                var str = Util.GetSharedString("orderSendSavedState", string.Empty);

                try
                {
                    // The payload is stored encrypted with AesCrypt.EncryptString. Any failure to
                    // decrypt or deserialize gives null.
                    return JsonConvert.DeserializeObject<OrderSendSavedStateType>(AesCrypt.DecryptString(str));
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                // Assigning null removes only the payload. The timestamp stays, and the getter
                // returns null because the payload can no longer be read.
                if (value == null)
                {
                    Util.RemoveKey("orderSendSavedState");
                    return;
                }

                Util.SetSharedValue("orderSendSavedState", AesCrypt.EncryptString(value.Serialized()));
                // The timestamp is written after the payload with the en-US culture, matching the
                // getter's parse, and restarts the 30-minute window.
                Util.SetSharedValue("orderSendSavedStateChange", DateTime.Now.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US")));
            }
        }

        /// <summary>
        /// Holds the order together with the wallet and gateway parameters needed to resume an
        /// online payment.
        /// </summary>
        public class OnlinePaySavedStateType
        {
            public OrderRequest OrderRequest { get; set; }
            public bool IsSaveCard { get; set; }

            public string PaymentKey { get; set; }
            public string ApplePayMerchantIdentifier { get; set; }
            public string GooglePayGateway { get; set; }
            public string GooglePayMerchantId { get; set; }
        }

        /// <summary>
        /// Same 30-minute expiry and encrypted storage as OrderSendSavedState, under the
        /// onlinePaySavedState keys.
        /// </summary>
        public static OnlinePaySavedStateType OnlinePaySavedState
        {
            get
            {
                var strDate = Util.GetSharedString("onlinePaySavedStateChange", DateTime.MinValue.ToShortDateString());

                DateTime val;
                try
                {
                    val = Convert.ToDateTime(strDate, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch
                {
                    val = DateTime.MinValue;
                }

                // With the timestamp older than 30 minutes the saved payment is ignored even
                // though it is still stored.
                if (val.AddMinutes(30) < DateTime.Now)
                    return null;


                var str = Util.GetSharedString("onlinePaySavedState", string.Empty);

                try
                {
                    return JsonConvert.DeserializeObject<OnlinePaySavedStateType>(AesCrypt.DecryptString(str));
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                if (value == null)
                {
                    Util.RemoveKey("onlinePaySavedState");
                    return;
                }

                Util.SetSharedValue("onlinePaySavedState", AesCrypt.EncryptString(value.Serialized()));
                Util.SetSharedValue("onlinePaySavedStateChange", DateTime.Now.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US")));
            }
        }

        /// <summary>
        /// Stores the order request and the check-in result encrypted under two separate keys.
        /// GetOrderLoyalty reads them back.
        /// </summary>
        public static void SaveOrderLoyalty(OrderRequest orderRequest, ApiDeliveryWorker.CheckinAndCheckCreateOrderResult checkinResult)
        {
            Util.SetSharedValue("checkinResultAndCheckCreateOrderRequest", AesCrypt.EncryptString(orderRequest.Serialized()));
            Util.SetSharedValue("checkinResultAndCheckCreateOrderResponse", AesCrypt.EncryptString(checkinResult.Serialized()));
        }

        /// <summary>
        /// Removes both keys. GetOrderLoyalty also calls it when neither stored part can be read.
        /// </summary>
        public static void ClearOrderLoyalty()
        {
            Util.RemoveKey("checkinResultAndCheckCreateOrderRequest");
            Util.RemoveKey("checkinResultAndCheckCreateOrderResponse");
        }

        /// <summary>
        /// Returns null only when both keys are empty. Each part is decrypted and deserialized on
        /// its own, so one unreadable part comes back as null next to a readable one.
        /// </summary>
        public static OrderLoayality GetOrderLoyalty()
        {
            var requestStr = Util.GetSharedString("checkinResultAndCheckCreateOrderRequest", string.Empty);
            var responseStr = Util.GetSharedString("checkinResultAndCheckCreateOrderResponse", string.Empty);

            if (requestStr.IsNull() && responseStr.IsNull())
                return null;

            OrderRequest requestOrder;
            try
            {
                requestOrder = JsonConvert.DeserializeObject<OrderRequest>(AesCrypt.DecryptString(requestStr));
            }
            catch
            {
                requestOrder = null;
            }

            ApiDeliveryWorker.CheckinAndCheckCreateOrderResult responseCheckin;
            try
            {
                responseCheckin = JsonConvert.DeserializeObject<ApiDeliveryWorker.CheckinAndCheckCreateOrderResult>(AesCrypt.DecryptString(responseStr));
            }
            catch
            {
                responseCheckin = null;
            }

            // When both parts fail, the stored keys are cleared so the next call returns null.
            // This call still returns an object with both parts null.
            if (requestOrder == null && responseCheckin == null)
                ClearOrderLoyalty();

            return new OrderLoayality()
            {
                Request = requestOrder,
                Response = responseCheckin
            };
        }

        public static decimal BasketSum
        {
            get => Util.GetSharedDecimal("basketSum", 0);
            set => Util.SetSharedValue("basketSum", value);
        }

        public static int BasketCount
        {
            get => Util.GetSharedInt("basketCount", 0);
            set => Util.SetSharedValue("basketCount", value);
        }

        public static bool RequestPermissionsPostNotificationsNative
        {
            get => Util.GetSharedBoolean("requestPermissionsPostNotificationsNative", false);
            set => Util.SetSharedValue("requestPermissionsPostNotificationsNative", value);
        }

        public static DateTime PushPermissionCheckDate
        {
            get
            {
                // Written and parsed in invariant culture. A missing or unparseable value returns
                // DateTime.MinValue.
                var str = Util.GetSharedString("pushPermissionCheckDate", string.Empty);
                if (str.IsNull())
                    return DateTime.MinValue;

                if (!DateTime.TryParse(str, System.Globalization.CultureInfo.InvariantCulture, out var dt))
                    return DateTime.MinValue;

                return dt;
            }
            set => Util.SetSharedValue("pushPermissionCheckDate", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Loyalty profile of the signed-in customer. Most values are stored encrypted and have
        /// ...UnEncrypt counterparts that the outer migration method reads.
        /// </summary>
        public static class BonusSystem
        {
            /// <summary>
            /// Токен авторизованного клиента; null, пока клиент не подтвердил телефон.
            /// </summary>
            public static string AccessToken => IsActive ? AppSettings.Delivery.AccessTokenCash : null;

            /// <summary>
            /// Reads true only when the stored flag is set and the loaded external config has
            /// BonusAvailable. Assigning true therefore does not guarantee that true is read back.
            /// </summary>
            public static bool IsBonusWalletAvailable
            {
                get => Util.GetSharedBoolean("isPaymentTypeINET", false) && AppConfig.External != null && AppConfig.External.BonusAvailable;
                set => Util.SetSharedValue("isPaymentTypeINET", value);
            }

            public static Guid CustomerId
            {
                // Decrypted text parsed as a Guid. IsActive treats Guid.Empty as signed out.
                get => new Guid(Util.GetSharedStringDecrypt("platiusUserId", Guid.Empty.ToString()));
                set => Util.SetSharedValueEncrypt("platiusUserId", value.ToString());
            }

            public static Guid CustomerIdUnEncrypt
            {
                // Raw read for the move to encryption. The Guid constructor throws if the raw text
                // is not a GUID.
                get => new Guid(Util.GetSharedString("platiusUserId", Guid.Empty.ToString()));
            }

            public static string UserCardNumber
            {
                get => Util.GetSharedStringDecrypt("userCardNumber", string.Empty);
                set => Util.SetSharedValueEncrypt("userCardNumber", value);
            }

            public static string UserCardTrack
            {
                // When no track is stored, the decrypted card number is returned instead.
                get => Util.GetSharedStringDecrypt("userCardTrack", UserCardNumber);
                set => Util.SetSharedValueEncrypt("userCardTrack", value);
            }

            public static string UserCardNumberUnEncrypt
            {
                get => Util.GetSharedString("userCardNumber", string.Empty);
            }

            public static string UserCardTrackUnEncrypt
            {
                // Raw counterpart with the same fallback to the raw card number.
                get => Util.GetSharedString("userCardTrack", UserCardNumberUnEncrypt);
            }

            public static string Email
            {
                get => Util.GetSharedStringDecrypt("platiusEmail", string.Empty);
                set => Util.SetSharedValueEncrypt("platiusEmail", value);
            }

            public static string EmailUnEncrypt
            {
                get => Util.GetSharedString("platiusEmail", string.Empty);
            }

            public static bool IsEmailConfirmed
            {
                get => Util.GetSharedBoolean("isEmailConfirmed", false);
                set => Util.SetSharedValue("isEmailConfirmed", value);
            }

            /// <summary>
            /// Stored encrypted as en-US date text. Assigning null removes the key, so reading it
            /// back gives null.
            /// </summary>
            public static DateTime? Birthday
            {
                get => GetBirthday(Util.GetSharedStringDecrypt("platiusBirthday"));
                set
                {
                    if (value != null)
                        Util.SetSharedValueEncrypt("platiusBirthday", value.Value.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US")));
                    else
                        Util.RemoveKey("platiusBirthday");
                }
            }

            public static DateTime? BirthdayUnEncrypt
            {
                // With nothing stored, the default short-date text is passed to GetBirthday and
                // parsed like a stored value.
                get => GetBirthday(Util.GetSharedString("platiusBirthday", DateTime.MinValue.ToShortDateString()));
            }

            /// <summary>
            /// Text that IsNull reports as missing, or that does not parse with the en-US culture,
            /// gives null rather than an exception.
            /// </summary>
            private static DateTime? GetBirthday(string str)
            {
                if (str.IsNull())
                    return null;

                try
                {
                    return Convert.ToDateTime(str, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch
                {
                    return null;
                }
            }

            public static bool ShouldReceivePromoActionsInfo
            {
                get => Util.GetSharedBoolean("shouldReceivePromoActionsInfo", false);
                set => Util.SetSharedValue("shouldReceivePromoActionsInfo", value);
            }

            public static decimal BonusSum
            {
                // The decimal is stored through the encrypting overload and read back with
                // GetSharedDecimalDecrypt; BonusSumUnencrypt reads the raw value for the move to
                // encryption.
                get => Util.GetSharedDecimalDecrypt("platiusBonusSum", 0);
                set => Util.SetSharedValueEncrypt("platiusBonusSum", value);
            }

            public static decimal BonusSumUnencrypt
            {
                get => Util.GetSharedDecimal("platiusBonusSum", 0);
            }

            public static string BonusRankName
            {
                get => Util.GetSharedStringDecrypt("bonusRankName", string.Empty);
                set => Util.SetSharedValueEncrypt("bonusRankName", value);
            }

            public static string BonusRankNameUnencrypt
            {
                get => Util.GetSharedString("bonusRankName", string.Empty);
            }

            public static decimal BonusRankPercent
            {
                get => Util.GetSharedDecimalDecrypt("bonusRankPercent", 0);
                set => Util.SetSharedValueEncrypt("bonusRankPercent", value);
            }

            public static decimal BonusRankPercentUnEncrypt
            {
                get => Util.GetSharedDecimal("bonusRankPercent", 0);
            }

            public static string WalletBalanceList
            {
                get => Util.GetSharedStringDecrypt("walletBalanceList", string.Empty);
                set => Util.SetSharedValueEncrypt("walletBalanceList", value);
            }

            public static string WalletBalanceListUnEncrypt
            {
                get => Util.GetSharedString("walletBalanceList", string.Empty);
            }

            public static bool CalculationCheckinByOrderIsError1
            {
                get => Util.GetSharedBoolean("calculationCheckinByOrderIsError", false);
                set => Util.SetSharedValue("calculationCheckinByOrderIsError", value);
            }

            /// <summary>
            /// The key "platiusBonusByOrder" is removed by Logout, as is the key of
            /// DiscountByOrder1.
            /// </summary>
            public static decimal BonusByOrder1
            {
                get => Util.GetSharedDecimal("platiusBonusByOrder", 0);
                set => Util.SetSharedValue("platiusBonusByOrder", value);
            }

            public static decimal DiscountByOrder1
            {
                get => Util.GetSharedDecimal("platiusDiscountByOrder", 0);
                set => Util.SetSharedValue("platiusDiscountByOrder", value);
            }

            public static bool IsActive
            { 
                // Active only with a non-empty customer id and an access token that
                // AccessTokenResponse.IsConfirm accepts for the stored owner phone. AccessToken
                // above depends on this.
                get => CustomerId != Guid.Empty && ApiDeliveryWorker.AccessTokenResponse.IsConfirm(AppSettings.OwnerPhone, AppSettings.Delivery.AccessTokenCash);
            }

            /// <summary>
            /// Clears the bonus profile, saved cards, pending order and payment states and the
            /// stored owner, then deletes local history and addresses and drops the access token.
            /// The method is async void, so callers cannot await it and code after the call may run
            /// before the database deletions finish.
            /// </summary>
            public static async void Logout()
            {
                Util.RemoveKey("platiusUserId");
                Util.RemoveKey("platiusToken");
                Util.RemoveKey("platiusEmail");
                Util.RemoveKey("platiusBirthday");
                Util.RemoveKey("platiusBonusSum");
                Util.RemoveKey("bonusRankName");
                Util.RemoveKey("bonusRankPercent");
                Util.RemoveKey("platiusBonusByOrder");
                Util.RemoveKey("platiusDiscountByOrder");
                Util.RemoveKey("platiusBonusRefreshDatetime");
                Util.RemoveKey("userCardNumber");
                Util.RemoveKey("userCardTrack");
                Util.RemoveKey("ArchiveIsload");

                Util.RemoveKey("onlinePayCardHash");
                Util.RemoveKey("onlinePayCardHashEncrypt");

                Util.RemoveKey("cardOnlineSave");
                Util.RemoveKey("cardOnlinePanHashLast");
                Util.RemoveKey("cardOnlinePanEncryptLast");
                Util.RemoveKey("cardOnlineRebillIdHashLast");
                Util.RemoveKey("cardOnlineRebillIdEncryptLast");
                Util.RemoveKey("cardOnlineBankLast");
                // RemoveKeyList receives the same "bankCardItem" stem that SaveBankCard builds
                // per-card keys from.
                Util.RemoveKeyList("bankCardItem");

                Util.RemoveKeyList("orderSendSavedState");
                Util.RemoveKeyList("onlinePaySavedState");

                Util.RemoveKeyList("pushPermissionCheckDate");

                Util.RemoveKey("walletBalanceList");

                Util.RemoveKey("referralCode");

                // The push token is updated to null before the owner fields are cleared.
                await FirebaseShared.UpdatePushToken(null);

                AppSettings.OwnerPhone = string.Empty;
                AppSettings.OwnerName = string.Empty;
                AppSettings.PromoCode = null;

                // Each step from here awaits the previous one, so the access token is dropped only
                // after history and addresses are deleted.
                await DatabaseHelper.DeleteHistoryAsync();
                await DatabaseHelper.DeleteAddressListAsync();

                // Passing null tokens clears the cached access token on AppDelegate.Sender and
                // stores a null refresh token.
                AppSettings.Delivery.UpdateCashAccessToken(null, null, 0);

                DatabaseHelper.DeletePhoto("barcode");
            }

            public static bool IsNewCustomer
            {
                get => Util.GetSharedBoolean("isNewCustomer", false);
                set => Util.SetSharedValue("isNewCustomer", value);
            }
        }

        /// <summary>
        /// Request timeout and access token handling. The access token is held on
        /// AppDelegate.Sender, and only the refresh token is persisted.
        /// </summary>
        public static class Delivery
        {
            /// <summary>
            /// Returns milliseconds but is set in seconds: assigning 30 stores "30000" and reads
            /// back as 30000. Nothing stored, or a stored "0", gives 60000.
            /// </summary>
            public static int RequestTimeout
            {
                get
                {
                    var sec = Util.GetSharedStringDecrypt("RequestTimeout");
                    // Convert.ToInt32 throws if the decrypted text is not a number.
                    if (sec.IsNull() || sec == "0")
                        sec = 60000.ToString();

                    return Convert.ToInt32(sec);
                }
                set => Util.SetSharedValueEncrypt("RequestTimeout", (value * 1000).ToString());
            }

            /// <summary>
            /// Raw read of the same key, returning the same millisecond value and default as
            /// RequestTimeout.
            /// </summary>
            public static int RequestTimeoutUnEncrypt
            {
                get
                {
                    var sec = Util.GetSharedString("RequestTimeout");
                    if (sec.IsNull() || sec == "0")
                        sec = 60000.ToString();

                    return Convert.ToInt32(sec);
                }
            }

            /// <summary>
            /// Encrypted and set only through the three-argument UpdateCashAccessToken.
            /// </summary>
            public static string RefreshToken
            {
                get => Util.GetSharedStringDecrypt("refreshToken", string.Empty);
                private set => Util.SetSharedValueEncrypt("refreshToken", value);
            }

            /// <summary>
            /// Empty string when there is no AppDelegate.Sender or it holds no token.
            /// </summary>
            public static string AccessTokenCash => AppDelegate.Sender?.AccessToken ?? string.Empty;

            /// <summary>
            /// Updates the cached access token first and then stores the refresh token. The refresh
            /// token is stored even when AppDelegate.Sender is null.
            /// </summary>
            public static void UpdateCashAccessToken(string accessToken, string refreshToken, int lifeTime = 0)
            {
                UpdateCashAccessToken(accessToken, lifeTime);
                RefreshToken = refreshToken;
            }

            /// <summary>
            /// A lifetime of 0 means 30 minutes. For example, a token set at 10:00 with lifeTime 0
            /// expires at 10:30. Nothing is cached when AppDelegate.Sender is null.
            /// </summary>
            public static void UpdateCashAccessToken(string accessToken, int lifeTime = 0)
            {
                if (lifeTime == 0)
                    lifeTime = 30;

                if (AppDelegate.Sender != null)
                {
                    // A null or empty token resets the token, version and expiry, which leaves
                    // AccessTokenCash returning an empty string.
                    if (accessToken.IsNull())
                    {
                        AppDelegate.Sender.AccessToken = string.Empty;
                        AppDelegate.Sender.AccessTokenVersion = 0;
                        AppDelegate.Sender.AccessTokenExpired = DateTime.MinValue;
                    }
                    else
                    {
                        // The token is tagged with the current VersionCode and an expiry counted
                        // from now.
                        AppDelegate.Sender.AccessToken = accessToken;
                        AppDelegate.Sender.AccessTokenVersion = AppSettings.VersionCode;
                        AppDelegate.Sender.AccessTokenExpired = DateTime.Now.AddMinutes(lifeTime);
                    }
                }
            }
        }
    }
}
