using System;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Отзыв из ленты отзывов; Rate от 1 до 5, Date = DateTime.MinValue - дата неизвестна.
    /// </summary>
    public class Review
    {
        [JsonProperty(PropertyName = "name")]
        public string? Name { get; set; }

        [JsonProperty(PropertyName = "date")]
        public DateTime Date { get; set; }

        [JsonProperty(PropertyName = "rate")]
        public int Rate { get; set; }

        [JsonProperty(PropertyName = "text")]
        public string? Text { get; set; }
    }
}
