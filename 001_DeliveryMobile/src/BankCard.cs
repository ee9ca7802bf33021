/*
 * Holds a saved payment card and its wallet-payment settings.
 */
using DeliveryMobile.Extensions;

namespace DeliveryMobile;

public class BankCard
{
    public Guid Id { set; get; }
    public DateTime Date { set; get; }
    public string Pan { set; get; }
    public bool IsDefault { set; get; }
    public BankCardTypeEnum Type { set; get; }
    public string BankName { set; get; }
    public string Token { set; get; }
    public OnlinePayType OnlinePayType { set; get; }
    public string ApplePayMerchantIdentifier { set; get; }
    public string GooglePayGateway { set; get; }
    public string GooglePayMerchantId { set; get; }

    /// <summary>
    /// The bank name is followed by the PAN; a fixed fallback word takes its place when IsNull
    /// reports BankName as missing.
    /// </summary>
    public string Name => $"{(BankName.IsNull() ? "Карта" : BankName)} {Pan}";
}
