using System;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Новость из ленты; Date - готовая строка для показа. Картинка кэшируется под ImageId.
    /// </summary>
    public class News
    {
        [JsonProperty(PropertyName = "name")]
        public string? Name { get; set; }

        [JsonProperty(PropertyName = "date")]
        public string? Date { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string? Description { get; set; }

        [JsonProperty(PropertyName = "fullUrl")]
        public string? FullUrl { get; set; }

        [JsonProperty(PropertyName = "imageUrl")]
        public string? ImageUrl { get; set; }

        [JsonProperty(PropertyName = "imageId")]
        public Guid? ImageId { get; set; }

        /// <summary>
        /// Картинка есть, только если известны и её адрес, и идентификатор для кэша
        /// </summary>
        [JsonIgnore]
        public bool IsImageExist => ImageId.HasValue && !string.IsNullOrEmpty(ImageUrl);
    }
}
