namespace DeliveryMobile
{
	using DeliveryMobile.Extensions;
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Equality and hashing use only Id, so copies from GetCopy and terminals loaded again from the
	/// server count as the same terminal in sets and lookups.
	/// </summary>
	public class DeliveryTerminal
	{
		#region Properties

		/// <summary>Название</summary>
		[JsonProperty("name")]
		public string Name { get; set; }

		/// <summary>Идентификатор</summary>
		[JsonProperty("id")]
		public Guid Id { get; set; }

		/// <summary>Адрес</summary>
		[JsonProperty("address")]
		public string Address { get; set; }

		/// <summary>Часы работы</summary>
		[JsonProperty("openingHours")]
		public List<OpeningHour> OpeningHours { get; set; }

		/// <summary>Координаты и область точки</summary>
		[JsonProperty("location")]
		public LocationInfo LocationInfo { get; set; }

		/// <summary>Регионы, к которым относится ТД</summary>
		[JsonProperty("regionList")]
		public List<string> RegionList { get; set; }

		/// <summary>Идентификаторы городов</summary>
		[JsonProperty("cityIdList")]
		public List<Guid> CityIdList { get; set; }

		/// <summary>Идентификаторы отделов</summary>
		[JsonProperty("departmentIdList")]
		public List<Guid> DepartmentIdList { get; set; }

		/// <summary>Часы работы строкой</summary>
		[JsonProperty("openingHoursStr")]
		public string OpeningHoursStr { get; set; }

		/// <summary>Окончание перерыва ТД</summary>
		[JsonProperty("workBreakExpired")]
		public DateTime? WorkBreakExpired { get; set; }

		/// <summary>Время приготовления заказа самовывоза (в минутах)</summary>
		[JsonProperty("selfServiceDurationInMinutes")]
		// ReSharper disable once InconsistentNaming
		public int SelfServiceDurationInMinutes { get; set; }

		/// <summary>Установленное для ТД время приготовления заказа самовывоза (в минутах)</summary>
		[JsonProperty("selfServiceDurationInMinutesOriginal")]
		public int? SelfServiceDurationInMinutesOriginal { get; set; }

		/// <summary>Скрыть ТД (По причине сезонности или перегрузки)</summary>
		[JsonProperty("isHide")]
		public bool IsHide { get; set; }

		/// <summary>Запрещено ли бронирование в этой ТД</summary>
		[JsonProperty("isBookProhibited")]
		public bool IsBookProhibited { get; set; }

		/// <summary>Запрещено ли принимать заказы из этой ТД (На вкладке доставки надо показывать "неактивной")</summary>
		[JsonProperty("isOrderProhibited")]
		public bool IsOrderProhibited { get; set; }

		/// <summary>Минимальный интервал бронирования стола (в минутах)</summary>
		[JsonProperty("bookTableGapMinInMinute")]
		public int BookTableGapMinInMinute { get; set; }

		/// <summary>Максимальный интервал бронирования стола (в минутах)</summary>
		[JsonProperty("bookTableGapMaxInMinute")]
		public int BookTableGapMaxInMinute { get; set; }

		/// <summary>Есть ли установленное кол-во минут для времени приготовления товара самовывоза (кол-во минут время выдачи заказа "самовывоз")</summary>
		public bool IsCustomSelfServiceDuration => this.SelfServiceDurationInMinutesOriginal != null;

		/// <summary>Возможные типы заказа</summary>
		[JsonProperty("orderTypeList")]
		private List<string> OrderTypeListStr { get; set; }

		/// <summary>Возможные типы заказа</summary>
		public List<OrderTypeEnum> OrderTypeList
		{
			get
			{
				var orderTypeList = new List<OrderTypeEnum>();

				// Matching ignores case, so "Delivery" and "DELIVERY" both count. Unknown strings
				// are skipped.
				if (this.OrderTypeListStr != null && this.OrderTypeListStr.Count > 0)
				{
					if (this.OrderTypeListStr.Any(x => x.ToLower() == "delivery"))
					{
						orderTypeList.Add(OrderTypeEnum.Delivery);
					}

					if (this.OrderTypeListStr.Any(x => x.ToLower() == "selfservice"))
					{
						orderTypeList.Add(OrderTypeEnum.SelfService);
					}

					if (this.OrderTypeListStr.Any(x => x.ToLower() == "selfinside"))
					{
						orderTypeList.Add(OrderTypeEnum.SelfInside);
					}
				}

				// An absent, empty or fully unrecognised list means every order type is allowed,
				// so the result is never empty.
				if (orderTypeList.Count == 0)
				{
					orderTypeList.Add(OrderTypeEnum.Delivery);
					orderTypeList.Add(OrderTypeEnum.SelfService);
					orderTypeList.Add(OrderTypeEnum.SelfInside);
				}

				return orderTypeList;
			}
		}

		/// <summary>
		/// Per-order-type payment codes. When all three lists are null, the flat PaymentTypeList is
		/// used instead.
		/// </summary>
		class PaymentTypeItem
		{
			[JsonProperty("delivery")]
			public List<string> Delivery { get; set; }

			[JsonProperty("selfService")]
			public List<string> SelfService { get; set; }

			[JsonProperty("selfInside")]
			public List<string> SelfInside { get; set; }
		}

		[JsonProperty("paymentType")]
		// ReSharper disable once UnusedAutoPropertyAccessor.Local
		private PaymentTypeItem PaymentType { get; set; } = new PaymentTypeItem();

		[JsonProperty("paymentTypeList")]
		private List<string> PaymentTypeList { get; set; }

		/// <summary>
		/// Возможные типы оплаты
		/// </summary>
		/// <param name="orderType"></param>
		/// <returns></returns>
		public List<string> GetPaymentTypeList(OrderTypeEnum orderType = OrderTypeEnum.None)
		{
			// Falls back to the flat list when no per-type lists came. That list may itself be
			// null.
			if (this.PaymentType.Delivery == null
				&& this.PaymentType.SelfService == null
				&& this.PaymentType.SelfInside == null)
			{
				return this.PaymentTypeList;
			}

			// With per-type lists present, a specific order type returns only its own list, which
			// may be null.
			switch (orderType)
			{
				case OrderTypeEnum.Delivery:
				{
					return this.PaymentType.Delivery;
				}
				case OrderTypeEnum.SelfService:
				{
					return this.PaymentType.SelfService;

				}
				case OrderTypeEnum.SelfInside:
				{
					return this.PaymentType.SelfInside;

				}

				// OrderTypeEnum.None and any other value join all non-null lists. Duplicates are
				// kept.
				default:
				{
					var result = new List<string>();

					if (this.PaymentType.Delivery != null)
					{
						result.AddRange(this.PaymentType.Delivery);
					}

					if (this.PaymentType.SelfService != null)
					{
						result.AddRange(this.PaymentType.SelfService);
					}

					if (this.PaymentType.SelfInside != null)
					{
						result.AddRange(this.PaymentType.SelfInside);
					}

					return result;
				}
			}
		}

		/// <summary>
		/// Есть ли в пришедших от сервера опциях тот способ оплаты, который мы передали
		/// </summary>
		/// <param name="paymentCode"></param>
		/// <param name="orderType"></param>
		/// <returns></returns>
		public bool AllowsPayment(string paymentCode, OrderTypeEnum orderType = OrderTypeEnum.None)
		{
			var paymentTypes = this.GetPaymentTypeList(orderType);

			// A null list means no restriction, so every payment code is allowed. Codes are
			// compared ignoring case.
			return paymentTypes == null || paymentTypes.Exists(p => p.Equals(paymentCode, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>Можно ли изменять дату заказа</summary>
		[JsonProperty("orderDateIsChange")]
		public bool OrderDateIsChange { get; set; }

		/// <summary>Номера телефонов, по которым можно звонить в эту ТД</summary>
		[JsonProperty("phoneList")]
		public List<string> PhoneList { get; set; }

		/// <summary>Группа доставки, в которой находится ТД</summary>
		[JsonProperty("deliveryGroupName")]
		public string DeliveryGroupName { get; set; }

		/// <summary>Включено ли бронирование в ТД</summary>
		[JsonProperty("isSelfInsideBookTable")]
		public bool IsSelfInsideBookTable { get; set; }

		/// <summary>Строка с описанием ошибки, почему ТД не подходит для конкретного заказа</summary>
		[JsonIgnore]
		public string NotAvailableDescription { get; set; }

		/// <summary>Можно ли оформить заказ на товары корзины</summary>
		[JsonIgnore]
		public bool AvailableByProduct { get; set; }

		/// <summary>Можно ли доставить в ТД</summary>
		[JsonIgnore]
		public bool AvailableByDistance { get; set; }

		/// <summary>Входит ли текущее время в часы, когда ТД принимает заказы</summary>
		[JsonIgnore]
		public bool AvailableByWorkTime { get; set; }

		/// <summary>Можно ли оформить заказ на выбранный тип доставки</summary>
		[JsonIgnore]
		public bool AvailableByOrderType { get; set; }

		/// <summary>ТД на перерыве (самовывоз / кафе)</summary>
		[JsonIgnore]
		public bool IsWorkBreak { get; set; }

		/// <summary>Расстояние до выбранного адреса</summary>
		[JsonIgnore]
		public float? Distance { get; set; }

		/// <summary>Значение расстояния до выбранного адреса</summary>
		[JsonIgnore]
		public string DistanceStr { get; set; }

		#endregion

		public override bool Equals(object obj) =>
			obj != null && this.GetType() == obj.GetType() && this.Id == ((DeliveryTerminal)obj).Id;

		public override int GetHashCode() =>
			this.Id.GetHashCode();

		/// <summary>
		/// Sorts terminals for display, most suitable first. Nulls sort before non-null items.
		/// </summary>
		public class AvailableComparer : IComparer<DeliveryTerminal>
		{
			private readonly bool _isCompareDistance;

			public AvailableComparer(bool isCompareDistance)
			{
				this._isCompareDistance = isCompareDistance;
			}

			public int Compare(DeliveryTerminal x, DeliveryTerminal y)
			{
				if (x == null)
				{
					return y == null ? 0 : -1;
				}

				if (y == null)
				{
					return 1;
				}

				//сначала по доступности orderType
				var compare = y.AvailableByOrderType.CompareTo(x.AvailableByOrderType);

				if (compare != 0)
				{
					return compare;
				}

				if (!this._isCompareDistance)
				{
					// -1 marks the preferred state. Working hours only break a tie on the product
					// and break check.
					int x1 = x.AvailableByProduct && !x.IsWorkBreak ? -1 : 1;
					int y1 = y.AvailableByProduct && !y.IsWorkBreak ? -1 : 1;

					if (x1 == y1)
					{
						x1 = (x.AvailableByWorkTime) ? -1 : 1;
						y1 = (y.AvailableByWorkTime) ? -1 : 1;
					}

					// Without distance, equal terminals return 0, so their order depends on the
					// sort algorithm.
					return x1 == y1 ? 0 : x1.CompareTo(y1);
				}

				var xAvail = x.AvailableByProduct && x.AvailableByDistance && !x.IsWorkBreak ? -1 : 1;
				var yAvail = y.AvailableByProduct && y.AvailableByDistance && !y.IsWorkBreak ? -1 : 1;

				if (xAvail == yAvail)
				{
					xAvail = (x.AvailableByWorkTime) ? -1 : 1;
					yAvail = (y.AvailableByWorkTime) ? -1 : 1;
				}

				if (xAvail != yAvail)
				{
					return xAvail.CompareTo(yAvail);
				}

				// A missing distance counts as farthest, so those terminals go last.
				var xDistance = x.Distance ?? float.MaxValue;
				var yDistance = y.Distance ?? float.MaxValue;

				// Equal distances return 0, so the ordering is symmetric.
				return xDistance.CompareTo(yDistance);
			}
		}

		/// <summary>
		/// Часы работы ТД
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public OpeningHour OpeningHour(DateTime date)
		{
			// The list is indexed by the value from Number(). A list too short for that index
			// returns null, which callers treat as closed.
			int day = (date.DayOfWeek).Number();

			return this.OpeningHours is null || this.OpeningHours.Count <= day
					? null : this.OpeningHours[day];
		}

		/// <summary>
		/// Открыта ли выбранная ТД в данный момент.
		/// </summary>
		/// <param name="dateTime">Время, котрое будет использовано для проверки</param>
		/// <param name="isSelfService"></param>
		/// <returns></returns>
		public bool IsOpenByWorkTime(DateTime dateTime, bool isSelfService)
		{
			var openingHours = this.OpeningHour(dateTime);

			if (openingHours == null || openingHours.Closed)
			{
				return false;
			}

			if (openingHours.AllDay)
			{
				return true;
			}

			// Minutes are counted from midnight of the date passed in.
			var timeFromMidnight = (dateTime - dateTime.Date).TotalMinutes;

			// The second check adds 24*60 so that To values past 1440 (closing after midnight)
			// still match, e.g. 01:00 becomes 1500 against To 1560.
			return timeFromMidnight >= openingHours.From && timeFromMidnight <= openingHours.To
					|| timeFromMidnight + 24 * 60 >= openingHours.From && timeFromMidnight + 24 * 60 <= openingHours.To;
		}

		#region Static OpeningHour

		/// <summary>
		/// Получить суммарные часы работы для выбранного списка тд
		/// </summary>
		/// <param name="terminalList"></param>
		/// <param name="date"></param>
		/// <returns></returns>
		public static OpeningHour GetOpenHourAverage(List<DeliveryTerminal> terminalList, DateTime date)
		{
			// From starts at 1440 and To at 0 so the first open terminal replaces both values. If
			// none is open, these defaults stay.
			var openingHours = new OpeningHour
			{
				Closed = false,
				AllDay = false,
				//если ТД одна, то её значения будут установлены
				From = 1440,
				To = 0,
				MinSum = 0,
				DeliveryDurationInMinutes = 60,
				SelfServiceDurationInMinutes = 30,
			};

			// A null or empty list returns the defaults with Closed false.
			if (terminalList == null || terminalList.Count == 0)
			{
				return openingHours;
			}

			// Starts as closed and stays closed only if every terminal with hours is closed.
			// Terminals without hours do not change it.
			openingHours.Closed = true;

			foreach (var terminal in terminalList)
			{
				var hours = terminal.OpeningHour(date);

				if (hours != null)
				{
					//если хотя бы в одной тд есть AllDay, то ставим AllDay
					openingHours.AllDay = openingHours.AllDay || hours.AllDay;
					//если во всех ТД Closed, то ставим Closed, иначе No
					openingHours.Closed = openingHours.Closed && hours.Closed;
					// Once any terminal is AllDay, From and To are no longer widened. The result
					// gets the earliest opening and the latest closing.
					if (!openingHours.AllDay && !hours.Closed)
					{
						//если ТД не AllDay и открыто, то выбираем минимально возможное открытие и закрытие
						if (hours.From < openingHours.From)
						{
							openingHours.From = hours.From;
						}

						if (hours.To > openingHours.To)
						{
							openingHours.To = hours.To;
						}
					}

					// MinSum and both durations take the maximum over all terminals, including
					// closed ones. Durations never drop below 60 and 30.
					if (hours.MinSum > openingHours.MinSum)
					{
						openingHours.MinSum = hours.MinSum;
					}

					if (hours.DeliveryDurationInMinutes > openingHours.DeliveryDurationInMinutes)
					{
						openingHours.DeliveryDurationInMinutes = hours.DeliveryDurationInMinutes;
					}

					if (hours.SelfServiceDurationInMinutes > openingHours.SelfServiceDurationInMinutes)
					{
						openingHours.SelfServiceDurationInMinutes = hours.SelfServiceDurationInMinutes;
					}
				}
			}

			return openingHours;
		}

		/// <summary>
		/// Получить информацию по часам работы для выбранной ТД
		/// </summary>
		/// <param name="terminal"></param>
		/// <param name="date"></param>
		/// <returns></returns>
		public static OpeningHour GetOpenHour(DeliveryTerminal terminal, DateTime date)
		{
			// A single terminal still goes through the aggregate, so its durations are raised to
			// at least the defaults of 60 and 30 minutes.
			return GetOpenHourAverage(new List<DeliveryTerminal> { terminal }, date);
		}

		#endregion Static OpeningHour

		/// <summary>
		/// Получить поверхностную копию тд. Списки и вложенные объекты остаются общими с оригиналом.
		/// </summary>
		/// <returns></returns>
		public DeliveryTerminal GetCopy()
		{
			// Useful for changing the JsonIgnore availability flags per order without touching the
			// cached terminal.
			return (DeliveryTerminal)this.MemberwiseClone();
		}
	}
}
