/*
 * Per-terminal price override read from JSON: a flat price for one terminal, optionally refined by
 * prices tied to order types, plus an optional price category id.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    public class CustomTerminalPriceInfo
    {
        [JsonProperty(PropertyName = "terminalId")]
        public Guid TerminalId { get; init; }

        [JsonProperty(PropertyName = "price")]
        public decimal Price { get; init; }

        [JsonProperty(PropertyName = "priceList")]
        public List<PriceListOrderType>? PriceList { get; init; }

        [JsonProperty(PropertyName = "priceCategory")]
        public Guid? PriceCategory { get; init; }
    }
}
