/*
 * Serializable delivery address that builds display strings for the UI and compares itself with
 * another address by ids or by normalised text.
 */
using System;
using static DeliveryMobile.ApiDeliveryWorker;
using Newtonsoft.Json;
using DeliveryMobile.Extensions;
namespace DeliveryMobile
{
   
    public class Address : Request

    {
		[JsonProperty("localId")]
		public Guid LocalId { get; set; }
        [JsonProperty("city")]
        public string City { get; set; }
		[JsonProperty("cityAlias")]
		public string CityAlias { get; set; }
		[JsonProperty("cityId")]
		public Guid? CityId { get; set; }

		[JsonProperty("street")]
        public string Street { get; set; }
		[JsonProperty("streetId")]
		public Guid? StreetId { get; set; }

		[JsonProperty("home")]
        public string Home { get; set; }
        [JsonProperty("housing")]
        public string Housing { get; set; }
        [JsonProperty("apartment")]
        public string Apartment { get; set; }
		[JsonProperty("entrance")]
		public string Entrance { get; set; }
		[JsonProperty("floor")]
		public string Floor { get; set; }
		[JsonProperty("doorphone")]
		public string DoorPhone { get; set; }
		[JsonProperty("comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Calls GetName with its defaults, so whether the city prefix appears depends on the
        /// multi-region and multi-city settings.
        /// </summary>
        public string Name => GetName();
		
		[JsonProperty("location")]
		public LocationInfo Location { get; set; }

		/// <summary>
		/// Parts are joined in a fixed order. For example, CityAlias "A", Street "B", Home "5",
		/// Housing "2" and Apartment "10" with a multi-city setting and isPrefix true give "A, B, 5
		/// к2, 10"; with isPrefix false the housing part reads "5 2". Home is left out when
		/// AppConfig.AddressHomeHidden is set.
		/// </summary>
		public string GetName(bool isPrefix = true, bool isCity = true)
		{
			string name = string.Format("{0}{1}{2}{3}{4}", (AppSettings.IsRegionMulti || AppSettings.IsCityMulti) && isCity ? this.CityAlias + ", " : string.Empty, this.Street, 
                this.Home.IsNotNull() && !AppConfig.AddressHomeHidden ? ", " + this.Home : string.Empty,
                this.Housing.IsNotNull() ? (isPrefix ? " к" : " ") + this.Housing : string.Empty,
                this.Apartment.IsNotNull() ? ", "+this.Apartment : string.Empty);

			return name;
		}

		public string GetNameForList()
		{
			// Unlike GetName, the city alias and its comma are always included, even when
			// CityAlias is null, and housing always gets the " к" prefix.
			string name = string.Format("{0}{1}{2}{3}{4}", this.CityAlias + ", ", this.Street, 
				this.Home.IsNotNull() && !AppConfig.AddressHomeHidden ? ", " + this.Home : string.Empty, this.Housing.IsNotNull() ? " к" + this.Housing : string.Empty,
                this.Apartment.IsNotNull() ? ", "+this.Apartment : string.Empty);

			return name;
		}

		public string GetDescriptionForList()
		{
			if (string.IsNullOrEmpty(Entrance) && string.IsNullOrEmpty(Floor) && string.IsNullOrEmpty(DoorPhone))
				return string.Empty;

			// Each later part starts with " / ". So Entrance "2" with Floor "5" gives "Подъезд: 2
			// / Этаж: 5", and with no entrance the text begins with " / ".
			string description = (!string.IsNullOrEmpty(Entrance) ? "Подъезд: " + Entrance : string.Empty) + (!string.IsNullOrEmpty(Floor) ? " / Этаж: " + Floor : string.Empty) + 
				(!string.IsNullOrEmpty(DoorPhone) ? " / Домофон: " + DoorPhone : string.Empty);

			return description;
		}

		/// <summary>
		/// Only city, street, home, housing and apartment are compared; entrance, floor, door phone
		/// and comment are ignored. second is dereferenced, so it must not be null.
		/// </summary>
		public bool Equals(Address second)
		{
			bool compareStrings(string firstValue, string secondValue)
			{
				firstValue = (firstValue ?? string.Empty).Trim();
				secondValue = (secondValue ?? string.Empty).Trim();

				return string.Equals(firstValue, secondValue, StringComparison.OrdinalIgnoreCase);
			}

			// Returns true only when both ids are present and equal, so a missing id on either
			// side falls back to the text comparison.
			bool compareNullableGuids(Guid? firstValue, Guid? secondValue)
			{
				if (firstValue != null && secondValue != null)
					return firstValue == secondValue;
				else
					return false;
			}

			// Example: with null ids, City " Moscow" and "moscow" still match after trimming and a
			// case-insensitive comparison.
			var cityEquals = compareNullableGuids(CityId, second.CityId) || compareStrings(City, second.City);
			var streetEquals = compareNullableGuids(StreetId, second.StreetId) || compareStrings(Street, second.Street);
			var homeEquals = compareStrings(Home, second.Home);
			var housingEquals = compareStrings(Housing, second.Housing);
			var apartmentEquals = compareStrings(Apartment, second.Apartment);

			return cityEquals && streetEquals && homeEquals && housingEquals && apartmentEquals;
		}
		
	}
}
