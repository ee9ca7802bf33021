namespace DeliveryMobile;

using Newtonsoft.Json;

/// <summary>
/// From and To are minutes from midnight. To can be above 1440 when closing is after midnight,
/// which IsOpenByWorkTime accepts.
/// </summary>
public class OpeningHour
{
	/// <summary>Закрыто</summary>
	[JsonProperty("closed")]
	public bool Closed { get; set; }

	/// <summary>Круглосуточно</summary>
	[JsonProperty("allDay")]
	public bool AllDay { get; set; }

	/// <summary>Время открытия (В минутах от начала дня)</summary>
	[JsonProperty("from")]
	public int From { get; set; }

	/// <summary>Время закрытия (В минутах от начала дня)</summary>
	[JsonProperty("to")]
	public int To { get; set; }

	/// <summary>Минимальная сумма заказа</summary>
	[JsonProperty("minSum")]
	public decimal MinSum { get; set; }

	/// <summary>Время приготовления товара доставки</summary>
	[JsonProperty("deliveryDurationInMinutes")]
	public int DeliveryDurationInMinutes { get; set; }

	/// <summary>Время приготовления товара самовывоза (кол-во минут время выдачи заказа "самовывоз")</summary>
	[JsonProperty("selfServiceDurationInMinutes")]
	public int SelfServiceDurationInMinutes { get; set; }
}
