namespace DeliveryMobile
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Newtonsoft.Json;

	using DeliveryMobile.Extensions;

	/// <summary>
	/// Группа (категория) меню
	/// </summary>
	public class Group
	{
		#region Properties

		/// <summary>Идентификатор</summary>
		[JsonProperty("id")]
		public Guid Id { get; init; }

		/// <summary>Имя (название)</summary>
		[JsonProperty("name")]
		public string Name { get; init; }

		/// <summary>Код</summary>
		[JsonProperty("code")]
		public string Code { get; init; }

		/// <summary>Описание</summary>
		[JsonProperty("description")]
		public string Description { get; init; }

		/// <summary>Очередность отображения в выводимой списком группе</summary>
		[JsonProperty("order")]
		public int Order { get; set; }

		/// <summary>Родительская группа</summary>
		[JsonProperty("parentGroup")]
		public Guid? ParentGroup { get; init; }

		/// <summary>Фотография</summary>
		[JsonProperty("images")]
		public List<ImageInfo> Images { get; init; }

		/// <summary>Включена в меню (обратное)</summary>
		[JsonProperty("isntIncludedInMenu")]
		private bool IsNotIncludedInMenu { get; set; }

		/// <summary>Включена в меню</summary>
		public bool IsIncludedInMenu { get => !this.IsNotIncludedInMenu; set => this.IsNotIncludedInMenu = !value; }

		/// <summary>Отображать как список, не как категорию</summary>
		[JsonProperty("isActionList")]
		public bool IsActionList { get; init; }

		/// <summary>Корневая группа. Все группы, у которых не указана родительская.</summary>
		[JsonProperty("isRootGroup")]
		public bool IsRootGroup { get; init; }

		/// <summary>Публичный раздел меню</summary>
		[JsonProperty("isPublicMenu")]
		public bool IsPublicMenu { get; init; }

		/// <summary>Код внутреннего товара для выполнения операции со скидкойв корзине перед оформлением заказа</summary>
		[JsonProperty("changeBasketProductCode")]
		public string ChangeBasketProductCode { get; init; }

		/// <summary>Типы заказов, для которых разрешено заказывать товары этой группы</summary>
		[JsonProperty("orderTypeList")]
		public List<OrderTypeEnum> OrderTypeList { get; init; }

		/// <summary>Регионы для отображения определённой группы</summary>
		[JsonProperty("regionList")]
		public List<string> RegionList { get; init; }

		/// <summary>Ссылки на внешние страницы, если IsActionList=true</summary>
		[JsonProperty("linkList")]
		public List<string> LinkList { get; init; }

		/// <summary>Полный путь к файлу картинки для группы (для совместимости).</summary>
		[JsonIgnore]
		public string ImageUrl => this.Images is { Count: > 0 } ? this.Images[^1].ImageUrl : null;

		/// <summary>Id изображения для группы (для совместимости).</summary>
		[JsonIgnore]
		public Guid ImageId => this.Images is { Count: > 0 } ? this.Images[^1].ImageId : Guid.Empty;

		/// <summary>Дата изображения для группы (для совместимости).</summary>
		[JsonIgnore]
		public string UploadDate => this.Images is { Count: > 0 } ? this.Images[^1].UploadDate : null;

		/// <summary>Существует ли изображение для группы.</summary>
		[JsonIgnore]
		public bool IsImageExist => !string.IsNullOrEmpty(this.ImageUrl);

		/// <summary>Часы, в которые доступно оформление заказа на товары из этой группы</summary>
		[JsonProperty("orderTimeAvailable")]
		public List<AvailableDayTime> OrderTimeAvailable { get; init; }

		#endregion

		/// <summary>
		/// Доступно ли оформление заказа на товары из этой группы
		/// </summary>
		/// <param name="dateTime"></param>
		/// <returns></returns>
		public bool IsOrderTimeAvailable(DateTime dateTime)
		{
			// Minutes since midnight, e.g. 14:30 gives 14*60+30 = 870, to compare with From and To
			// on the same scale.
			var minuteNow = (dateTime.Hour * 60) + dateTime.Minute;

			// Sunday is 0 in DayOfWeek but 7 here, so days run 1 (Monday) to 7 (Sunday), as the
			// server data uses.
			var dayOfWeek = dateTime.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dateTime.DayOfWeek;

			// A null or empty list means no restriction, so ordering is allowed at any time. Both
			// ends are inclusive: From 600 and To 900 accept 10:00 through 15:00.
			return this.OrderTimeAvailable == null || this.OrderTimeAvailable.Count <= 0
					|| this.OrderTimeAvailable.Exists(wt => wt.DayOfWeek == dayOfWeek && (minuteNow >= wt.From && !(minuteNow > wt.To)));
		}

		/// <summary>
		/// Получить строку с часами, в которые доступно оформление заказа на товары из этой группы
		/// </summary>
		/// <param name="dateTime"></param>
		/// <returns></returns>
		public string GetOrderTimeAvailableStr(DateTime dateTime)
		{
			// Stays empty when no list is given or no interval matches the day, so callers get ""
			// rather than null.
			var orderTimeAvailableStr = string.Empty;

			// Uses the same Monday=1 to Sunday=7 numbering as IsOrderTimeAvailable.
			var dayOfWeek = dateTime.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dateTime.DayOfWeek;

			if (this.OrderTimeAvailable is { Count: > 0 })
			{
				var available = this.OrderTimeAvailable.Where(wt => wt.DayOfWeek == dayOfWeek).ToList();

				if (available.Count != 0)
				{
					foreach (var availableDayTime in available)
					{
						// The separator goes in only after the first interval, e.g. "10:00-12:00,
						// 14:00-18:00".
						orderTimeAvailableStr += (orderTimeAvailableStr.IsNotNull() ? ", " : "") + availableDayTime.FromStr + "-" + availableDayTime.ToStr;
					}
				}
			}

			return orderTimeAvailableStr;
		}

		/// <summary>Сообщение при отклонении заказа по кол-ву часов</summary>
		[JsonProperty("orderTimeRejectMessage")]
		public string OrderTimeRejectMessage { get; init; }
	}
}
