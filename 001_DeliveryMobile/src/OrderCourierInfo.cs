using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Курьер заказа; Location - его последнее известное местоположение.
    /// </summary>
    public class OrderCourierInfo
    {
        [JsonProperty(PropertyName = "location")]
        public LocationInfo? Location { get; set; }
    }
}
