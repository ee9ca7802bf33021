namespace DeliveryMobile;

using System;
using System.Collections.Generic;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

/// <summary>
/// Profile data as sent by the server. Sex and Birthday are read-only views derived from raw JSON
/// fields.
/// </summary>
public class Customer
{
	/// <summary>Id гостя</summary>
	[JsonProperty("id")]
	public Guid? Id { get; set; }

	/// <summary>Имя</summary>
	[JsonProperty("name")]
	public string Name { get; set; }

	/// <summary>Телефон</summary>
	[JsonProperty("phone")]
	public string Phone { get; set; }

	/// <summary>Национальная культура</summary>
	[JsonProperty("cultureName")]
	public string CultureName { get; set; }

	/// <summary>Любимое блюдо</summary>
	[JsonProperty("favouriteDish")]
	public string FavouriteDish { get; set; }

	/// <summary>День рождения</summary>
	[JsonProperty("birthday")]
	public string BirthdayStr { get; set; }

	/// <summary>День рождения</summary>
	[JsonIgnore]
	public DateTime? Birthday =>
		this.BirthdayStr.IsNull() ? null : DateTime.TryParse(this.BirthdayStr, out var birthday) ? birthday : null;

	/// <summary>E-mail</summary>
	[JsonProperty("email")]
	public string Email { get; set; }

	/// <summary>Ник</summary>
	[JsonProperty("nick")]
	public string Nick { get; set; }

	/// <summary>Отчество</summary>
	[JsonProperty("middleName")]
	public string MiddleName { get; set; }

	/// <summary>Фамилия</summary>
	[JsonProperty("surName")]
	public string SurName { get; set; }

	/// <summary>Должен ли получать инфо об акциях</summary>
	[JsonProperty("shouldReceivePromoActionsInfo")]
	public bool ShouldReceivePromoActionsInfo { get; set; }

	/// <summary>Пол</summary>
	[JsonProperty("sex")]
	private int SexInt { get; set; }

	/// <summary>Пол</summary>
	[JsonIgnore]
	public SexType Sex => this.SexInt switch
	{
		1 => SexType.Male,
		2 => SexType.Women,
		_ => SexType.NotSpecified
	};

	/// <summary>Id аватарки гостя</summary>
	[JsonProperty("imageId")]
	public Guid? ImageId { get; set; }

	/// <summary>Технологический атрибут для хранения пользовательских настроек.
	/// Может содержит объект в формате JSON.
	/// Размер - 10Кб.</summary>
	[JsonProperty("customProperties")]
	public string CustomProperties { get; set; }

	/// <summary>Публичные пользовательские настройки</summary>
	[JsonProperty("publicCustomProperties")]
	public string PublicCustomProperties { get; set; }

	/// <summary>Баланс</summary>
	[JsonProperty("balance")]
	public decimal Balance { get; set; }

	/// <summary>Является ли клиент заблокированным</summary>
	[JsonProperty("isBlocked")]
	public bool IsBlocked { get; set; }

	/// <summary>Дополнительные телефоны</summary>
	[JsonProperty("additionalPhones")]
	public List<AdditionalPhones> AdditionalPhones { get; set; }

	/// <summary>Список адресов</summary>
	[JsonProperty("addresses")]
	public List<CustomerAddress> Addresses { get; set; }

	/// <summary>Карта лояльности</summary>
	[JsonProperty("card")]
	public GuestCardInfo Card { get; set; }

	/// <summary>Комментарий</summary>
	[JsonProperty("comment")]
	public string Comment { get; set; }

	/// <summary>Уникальный внешний Id клиента</summary>
	[JsonProperty("externalId")]
	public Guid? ExternalId { get; set; }

	/// <summary>
	/// Получить копию
	/// </summary>
	/// <returns></returns>
	public Customer GetCopy()
	{
		// A shallow copy. Addresses, AdditionalPhones and Card remain shared with the original, so
		// changing them changes both.
		return (Customer)this.MemberwiseClone();
	}

	/// <summary>Пол</summary>
	public enum SexType
	{
		/// <summary>Не указан</summary>
		NotSpecified,
		/// <summary>Мужской</summary>
		Male,
		/// <summary>Женский</summary>
		Women,
	}
}

public class AdditionalPhones
{
	/// <summary>Телефон</summary>
	[JsonProperty("phone")]
	public string Phone { get; set; }
}

public class CustomerAddress
{
	/// <summary>Дополнительная информация</summary>
	[JsonProperty("additionalInfo")]
	public string AdditionalInfo { get; set; }

	/// <summary>Корпус</summary>
	[JsonProperty("building")]
	public string Building { get; set; }

	/// <summary>Имя города</summary>
	[JsonProperty("cityName")]
	public string CityName { get; set; }

	/// <summary>Домофон</summary>
	[JsonProperty("doorphone")]
	public string Doorphone { get; set; }

	/// <summary>Подъезд</summary>
	[JsonProperty("entrance")]
	public string Entrance { get; set; }

	/// <summary>Квартира</summary>
	[JsonProperty("flat")]
	public string Flat { get; set; }

	/// <summary>Этаж</summary>
	[JsonProperty("floor")]
	public string Floor { get; set; }

	/// <summary>Дом</summary>
	[JsonProperty("house")]
	public string House { get; set; }

	/// <summary>Является ли адрес основным</summary>
	[JsonProperty("isMain")]
	public bool IsMain { get; set; }

	/// <summary>Регион</summary>
	[JsonProperty("region")]
	public string Region { get; set; }

	/// <summary>Id региона</summary>
	[JsonProperty("regionId")]
	public Guid? RegionId { get; set; }

	/// <summary>Имя региона</summary>
	[JsonProperty("regionName")]
	public string RegionName { get; set; }

	/// <summary>Улица</summary>
	[JsonProperty("street")]
	public string Street { get; set; }

	/// <summary>Id улицы в классификаторе</summary>
	[JsonProperty("streetClassifierId")]
	public Guid? StreetClassifierId { get; set; }

	/// <summary>Id улицы</summary>
	[JsonProperty("streetId")]
	public Guid? StreetId { get; set; }

	/// <summary>Имя улицы</summary>
	[JsonProperty("streetName")]
	public string StreetName { get; set; }
}

/// <summary>
/// The JSON keys here are PascalCase, unlike the camelCase keys in the other types.
/// </summary>
public class GuestCardInfo
{
	/// <summary>Id карты лояльности</summary>
	[JsonProperty("Id")]
	public Guid? Id { get; set; }
	/// <summary>Трек карты лояльности</summary>
	[JsonProperty("Track")]
	public string Track { get; set; }
	/// <summary>Номер карты лояльности</summary>
	[JsonProperty("Number")]
	public string Number { get; set; }
	/// <summary>Признак активации</summary>
	[JsonProperty("IsActivated")]
	public bool IsActivated { get; set; }
	/// <summary>Id заведения</summary>
	[JsonProperty("OrganizationId")]
	public Guid OrganizationId { get; set; }
}
