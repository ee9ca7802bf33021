/*
 * A marketing promotion read from JSON. Its period dates are stored as text and parsed on each
 * read. IsActive tests a moment against that period and against optional weekly time windows.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
	/// <summary>
	/// Маркетинговые акции
	/// </summary>
	public class MarketingAction
	{
		[JsonProperty("id")]
		public Guid Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("periodFrom")]
		private string periodFromStr{ get; set; }
		/// <summary>
		/// When periodFromStr passes IsNull the result is null; text that fails to parse gives
		/// DateTime.MinValue rather than null.
		/// </summary>
		public DateTime? PeriodFrom
		{
			get
			{
				if (periodFromStr.IsNull())
					return null;
				
				DateTime periodFrom = DateTime.MinValue;
				DateTime.TryParse(periodFromStr, out periodFrom);

				return periodFrom;
			}
		}

		[JsonProperty("periodTo")]
		public string periodToStr { get; set; }
		public DateTime? PeriodTo
		{
			get
			{
				if (periodToStr.IsNull())
					return null;

				DateTime periodTo = DateTime.MinValue;
				DateTime.TryParse(periodToStr, out periodTo);

				return periodTo;
			}
		}

		[JsonProperty("imageUrl")]
		public string ImageUrl { get; set; }
		
		[JsonProperty("imageId")]
		public Guid ImageId { get; set; }

		[JsonProperty("smallImageUrl")]
		public string SmallImageUrl { get; set; }

		[JsonProperty("smallImageId")]
		public Guid SmallImageId { get; set; }

		[JsonProperty("uploadDate")]
		public string UploadDate { get; set; }

		[JsonProperty("price")]
		public decimal Price { get; set; }

		[JsonProperty("cityIdList")]
		public List<Guid> CityIdList { get; set; }

		[JsonProperty("terminalIdList")]
		public List<Guid> TerminalIdList { get; set; }

		[JsonProperty("departmentIdList")]
		public List<Guid> DepartmentIdList { get; set; }

		[JsonProperty("productIdList")]
		public List<Guid> ProductIdList { get; set; }

		[JsonProperty("linkList")]
		public List<string> LinkList { get; set; }

		[JsonProperty("workTimeList")]
		public List<AvailableDayTime> WorkTimeList { get; set; }

		public bool IsActive(DateTime dateTime)
		{
			// Minutes since midnight, so 14:30 gives 870; Sunday is mapped to 7 so that days run
			// Monday 1 to Sunday 7.
			int minuteNow = dateTime.Hour * 60 + dateTime.Minute;

			//AspNet DayOfWeek Monday == 1 ... Sunday ==7, .net DayOfWeek Sunday == 0 ... Saturday ==6
			int dayOfWeek = dateTime.DayOfWeek == System.DayOfWeek.Sunday ? 7 : (int)dateTime.DayOfWeek;

			// A comparison with a null date is false, so a missing bound sets no limit. Bounds are
			// inclusive and compared on whole dates.
			if (dateTime.Date < PeriodFrom || dateTime.Date > PeriodTo)
				return false;

			// An empty or absent list means no time limit. Otherwise one window must match the
			// day, with both ends inclusive; for example, Wednesday 14:30 matches day 3 with From
			// 600 and To 1320.
			if (WorkTimeList != null && WorkTimeList.Count > 0 && 
				WorkTimeList.Exists(wt => wt.DayOfWeek == dayOfWeek && minuteNow >= wt.From && minuteNow <= wt.To) == false)
				return false;
			
			return true;
		}

		[JsonIgnore]
		public bool IsImageExist => !string.IsNullOrEmpty(ImageUrl);
	}

	/// <summary>
	/// One weekly window: a day number and a range in minutes since midnight, plus text forms of
	/// both bounds.
	/// </summary>
	public class AvailableDayTime
	{
		[JsonProperty("dayOfWeek")]
		public int DayOfWeek { get; set; }

		[JsonProperty("from")]
		public int From { get; set; }

		[JsonProperty("to")]
		public int To { get; set; }

		[JsonProperty("fromStr")]
		public string FromStr { get; set; }

		[JsonProperty("toStr")]
		public string ToStr { get; set; }
	}
}
