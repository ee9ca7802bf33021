/*
 * Organization profile read from JSON, holding contact data in both single and list form. For
 * addresses, original phones and locations, the list key is bound to a private property, and a
 * public JsonIgnore property exposes it with a fallback. Addresses and locations fall back to a
 * one-item list holding the single value. Original phones fall back to the plain phone fields.
 * Newtonsoft.Json honours JsonProperty on private members, so those private properties are still
 * filled on reading and written on output.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    public class OrganizationInfo
    {
        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string? Name { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string? Email { get; set; }

        [JsonProperty(PropertyName = "emailList")]
        public List<string>? EmailList { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string? Description { get; set; }
        [JsonProperty(PropertyName = "logoUrl")]
        public string? LogoUrl { get; set; }

        [JsonProperty(PropertyName = "loyalityLogoUrl")]
        public string? LoyaltyLogoUrl { get; set; }

        [JsonProperty(PropertyName = "homePage")]
        public string? HomePage { get; set; }

        [JsonProperty(PropertyName = "homePageList")]
        public List<string>? HomePageList { get; set; }

        [JsonProperty(PropertyName = "address")]
        public string? AddressMain { get; set; }

        [JsonProperty(PropertyName = "addressList")]
        private List<string>? AddressListPrivate { get; set; }
        
        [JsonIgnore]
        public List<string>? AddressList
        {
            get
            {
                // An empty addressList counts as missing. The fallback can hold a single null: no
                // address and no addressList gives [null], so this getter never returns null or an
                // empty list.
                if (AddressListPrivate == null || AddressListPrivate.Count <= 0)
                {
                    var result = new List<string?>();
                    result.Add(AddressMain);
                    return result;
                }

                return AddressListPrivate;
            }
        }

        [JsonProperty(PropertyName = "phone")]
        public string? Phone { get; set; }

        [JsonProperty(PropertyName = "phoneList")]
        public List<string>? PhoneList { get; set; }

        [JsonProperty(PropertyName = "phoneOriginal")]
        private string? PhoneOriginalPrivate { get; set; }

        /// <summary>
        /// Falls back to Phone only when phoneOriginal is absent or null; an empty string is kept
        /// as is.
        /// </summary>
        [JsonIgnore]
        public string? PhoneOriginal => PhoneOriginalPrivate ?? Phone;

        [JsonProperty(PropertyName = "phoneOriginalList")]
        private List<string>? PhoneOriginalListPrivate { get; set; }

        /// <summary>
        /// Unlike AddressList, an empty phoneOriginalList is returned as is and does not fall back
        /// to PhoneList.
        /// </summary>
        [JsonIgnore]
        public List<string>? PhoneOriginalList => PhoneOriginalListPrivate ?? PhoneList;

        [JsonProperty(PropertyName = "location")]
        public LocationInfo? LocationMain { get; set; }

        [JsonProperty(PropertyName = "locationList")]
        private List<LocationInfo>? LocationListPrivate { get; set; }

        [JsonIgnore]
        public List<LocationInfo>? LocationList
        {
            get
            {
                // Same rule as AddressList: a null or empty locationList yields a one-item list
                // holding LocationMain, which may itself be null.
                if (LocationListPrivate == null || LocationListPrivate.Count <= 0)
                {
                    var result = new List<LocationInfo?>();
                    result.Add(LocationMain);
                    return result;
                }

                return LocationListPrivate;
            }
        }

    }
}
