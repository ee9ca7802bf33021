using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Модификатор товара из номенклатуры: одиночный (ModifierId - товар) или групповой
    /// (ModifierId - группа, варианты в ChildModifiers). MaxAmount 0 означает без ограничения.
    /// </summary>
    public class Modifer
    {
        [JsonProperty(PropertyName = "modifierId")]
        public Guid ModifierId { get; set; }

        [JsonProperty(PropertyName = "minAmount")]
        public int MinAmount { get; set; }

        [JsonProperty(PropertyName = "maxAmount")]
        public int MaxAmount { get; set; }

        [JsonProperty(PropertyName = "defaultAmount")]
        public int? DefaultAmount { get; set; }

        [JsonProperty(PropertyName = "required")]
        public bool Required { get; set; }

        [JsonProperty(PropertyName = "freeQuantity")]
        public int FreeQuantity { get; set; }

        [JsonProperty(PropertyName = "childModifiers")]
        public List<Modifer>? ChildModifiers { get; set; }
    }
}
