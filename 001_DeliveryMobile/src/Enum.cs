/*
 * Gathers the app's shared enums and constant holders, which give fixed codes for order types,
 * payments, tabs, messages, statuses and similar values; nothing here has behavior beyond the
 * values themselves.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DeliveryMobile
{
    /// <summary>
    /// Undefined is 0, so a default or unset MeasureTypeEnum reads as Undefined rather than Gram;
    /// AppStoreType and BankCardTypeEnum follow the same rule.
    /// </summary>
    public enum MeasureTypeEnum
    {
        Undefined = 0,
        Gram,
        Kilogram,
        Milliliter,
        Liter
    }

    public enum AppStoreType
    {
        Undefined = 0,
        AppStore,
        GooglePlay,
        AppGallery
    }

    public enum BankCardTypeEnum
    {
        Undefined = 0,
        MasterCard,
        Visa,
        Mir,
        Maestro,
        Belkart
    }

    /// <summary>
    /// Has no zero placeholder, so default(BarCodeTypeEnum) is Code128.
    /// </summary>
    public enum BarCodeTypeEnum
    {
        Code128,
        Qr
    }

    /// <summary>
    /// Plain int constants rather than an enum, so they can be passed where an int is expected with
    /// no cast.
    /// </summary>
    public static class ToastLengthShow
    {
        public const int Short = 0;
        public const int Long = 1;
    }

    /// <summary>
    /// Success is the only zero member, so default(ResultState) is Success; rejection reasons take
    /// 1 to 5 and Custom sits below them at -1.
    /// </summary>
    public enum ResultState
    {
        Custom = -1,
        Success = 0,
        RejectByMinSum = 1,
        RejectByWorkTime = 2,
        RejectByZone = 3,
        RejectByStopList = 4,
        RejectByPriceList = 5
    }
    public enum RequestSourceEnum
    {
        Basket = 0,
        OrderCheckout,
        OrderSend,
        Address,
        AddBankCard,
    }
    /// <summary>
    /// Profile is 3 and About jumps to 5, so no member has value 4 and casting 4 yields an unnamed
    /// value.
    /// </summary>
    public enum TabBarTypeEnum
    {
        Loyalty = 0,
        Basket,
        Menu,
        Profile,
        About = 5,
        AboutWeb = 6
    }

    public enum AppProcessStatusType
    {
        Success = 0,
        Processing = 1,
        Error = 2,
        ErrorCheckCreateOrder = 3
    }

    public enum AuthorizationTypeEnum
    {
        Telegram = 0,
        Call = 1,
        Sms = 2
    }

    /// <summary>
    /// Each constant's value equals the number in its name; Err127 is listed last, but its place in
    /// the list has no effect.
    /// </summary>
    public struct InternalServerError
    {
        public const int Err103 = 103;
        public const int Err104 = 104;
        public const int Err105 = 105;
        public const int Err106 = 106;
        public const int Err107 = 107;
        public const int Err108 = 108;
        public const int Err109 = 109;
        public const int Err110 = 110;
        public const int Err111 = 111;
        public const int Err112 = 112;
        public const int Err207 = 207;
        public const int Err210 = 210;
        public const int Err127 = 127;
    }

    public struct ImageSize
    {
        public const int Full = 0;
        public const int Medium = 150;
    }

    /// <summary>
    /// nameof gives each member's own name, so Info equals "Info", and renaming a member also
    /// changes the string it carries.
    /// </summary>
    public struct MessType
    {
        public const string Info = nameof(Info);
        public const string Warning = nameof(Warning);
        public const string Error = nameof(Error);
        public const string ErrorIiko = nameof(ErrorIiko);
    }

    public struct OrderTypeStrEnum
    {
        public const string Delivery = "delivery";
        public const string SelfService = "selfservice";
        public const string SelfInside = "selfinside";
    }

    /// <summary>
    /// None takes 0, so Delivery is 1, SelfService 2 and SelfInside 3; the lowercase strings in
    /// OrderTypeStrEnum are a separate set of codes, and nothing here converts between the two.
    /// </summary>
    public enum OrderTypeEnum
    {
        None = 0,
        Delivery,
        SelfService,
        SelfInside
    }

    public enum OnlinePaySubtypeEnum
    {
        BankCard = 0,
        ApplePay,
        GooglePay,
        Sbp
    }

    /// <summary>
    /// Members are numbered implicitly from 0 (CityList) to 9 (DeliveryIntervalList), so inserting
    /// one mid-list would renumber every member after it.
    /// </summary>
    public enum RevisionType
    {
        CityList = 0,
        StreetList,
        Nomenclature,
        TerminalList,
        OrganizationInfo,
        StopList,
        PaymentTypeList,
        WorkBreakList,
        ActionList,
        DeliveryIntervalList
    }

    /// <summary>
    /// Values are explicit and sparse: 1, 2 and 6 have no member and Sberbank is 7, so reordering
    /// members does not change their numbers.
    /// </summary>
    public enum OnlinePayType
    {
        None = 0,
        CloudPayments = 3,
        Tinkoff = 4,
        Bepaid = 5,
        Sberbank = 7,
        Paysera = 8,
        YandexKassa = 9,
        Ecommpay = 10,
        Yookassa = 11,
        Payme = 12,
        Jetpay = 13,
        Kevin = 14,
        TipTopPay = 15
    }

    public static class PushMessageType
    {
        public const string News = "news";
        public const string Order = "order";
    }

    public enum MapsTypeEnum
    {
        Google = 0,
        Yandex
    }

    /// <summary>
    /// Values equal the member names and, like the other string constants here, compare
    /// case-sensitively with ==.
    /// </summary>
    public static class ReviewQuestionItemType
    {
        public const string Common = "Common";
        public const string Courier = "Courier";

        public const string DeliveryOperator = "DeliveryOperator";

        public const string DeliveryFood = "DeliveryFood";
    }

    public static class ProfileItemEnum
    {
        public const string History = "history";
        public const string BankCard = "bankcard";
        public const string Referral = "referral";
        public const string Message = "message";
        public const string BonusCard = "bonuscard";
        public const string BookTable = "booktable";
        public const string FreeProduct = "freeproduct";
        public const string Feedback = "feedback";
        public const string Url = "url";
    }

    public struct PaymentTypeCode
    {
        public const string Cash = "CASH";
        public const string CardCourier = "CARD";
        public const string Room = "ROOM";
    }
    public struct PhotoRoundType
    {
        public const string All = "all";
        public const string Top = "top";
        public const string Left = "left";
        public const string Right = "right";
        public const string Bottom = "bottom";
        public const string None = "none";
    }
    public enum BasketItemType
    {
        Product = 0,
        Footer = 1,
        UpSale = 2,
        FreeProduct = 3,
        Hint = 4
    }

    /// <summary>
    /// Пункты всплывающего меню строки истории; значение - индекс пункта.
    /// </summary>
    public enum MenuCommand
    {
        /// <summary>
        /// Being 0, Remove is also default(MenuCommand).
        /// </summary>
        Remove = 0
    }

}
