/*
 * Payment method description read from JSON: id, code, name, comment, whether it can be combined
 * with other payments, the order types it applies to, and whether it is a bonus wallet.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    public class PaymentType
    {
        [JsonProperty(PropertyName = "id")]
        public Guid? Id { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string? Code { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string? Name { get; set; }

        [JsonProperty(PropertyName = "comment")]
        public string? Comment { get; set; }

        [JsonProperty(PropertyName = "combinable")]
        public bool Combinable { get; set; }

        /// <summary>
        /// Private, yet Newtonsoft.Json still fills and writes it through its JsonProperty
        /// attribute; code outside the class cannot reach it.
        /// </summary>
        [JsonProperty(PropertyName = "applicableMarketingCampaigns")]
        private List<Guid>? ApplicableMarketingCampaigns { get; set; }

        [JsonProperty(PropertyName = "orderTypeList")]
        public List<string>? OrderTypeList { get; set; }

        [JsonProperty(PropertyName = "isBonusWallet")]
        public bool IsBonusWallet { get; set; }
    }
}
