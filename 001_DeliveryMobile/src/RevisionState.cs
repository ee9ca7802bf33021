/*
 * Holds one integer revision number per reference list, mapped to camelCase JSON keys through
 * Newtonsoft.Json. A key missing from the JSON leaves its property at 0, the int default.
 */
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Номера ревизий справочников, по одному на каждый RevisionType; 0 - ревизия неизвестна.
    /// </summary>
    public class RevisionState
    {
        /// <summary>
        /// Each property is independent; for example, a payload with only "stopList": 7 yields
        /// StopList 7 and 0 for all the others.
        /// </summary>
        [JsonProperty(PropertyName = "cityList")]
        public int CityList { get; set; }

        [JsonProperty(PropertyName = "streetList")]
        public int StreetList { get; set; }

        [JsonProperty(PropertyName = "nomenclature")]
        public int Nomenclature { get; set; }

        [JsonProperty(PropertyName = "terminalList")]
        public int TerminalList { get; set; }

        [JsonProperty(PropertyName = "organizationInfo")]
        public int OrganizationInfo { get; set; }

        [JsonProperty(PropertyName = "stopList")]
        public int StopList { get; set; }

        [JsonProperty(PropertyName = "paymentTypeList")]
        public int PaymentTypeList { get; set; }

        [JsonProperty(PropertyName = "workBreakList")]
        public int WorkBreakList { get; set; }

        [JsonProperty(PropertyName = "actionList")]
        public int ActionList { get; set; }

        /// <summary>
        /// Deserialization ignores extra JSON keys by default, so an unknown list name adds no
        /// property here.
        /// </summary>
        [JsonProperty(PropertyName = "deliveryIntervalList")]
        public int DeliveryIntervalList { get; set; }
    }
}
