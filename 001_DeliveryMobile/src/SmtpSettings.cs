/*
 * Carries SMTP connection settings read from JSON through Newtonsoft.Json; nullable strings stay
 * null and Port stays 0 when their keys are absent.
 */
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// SMTP-сервер для отправки заказа письмом; Email - адрес отправителя.
    /// </summary>
    public class SmtpSettings
    {
        [JsonProperty(PropertyName = "host")]
        public string? Host { get; set; }

        /// <summary>
        /// Zero when the "port" key is missing.
        /// </summary>
        [JsonProperty(PropertyName = "port")]
        public int Port { get; set; }

        [JsonProperty(PropertyName = "user")]
        public string? User { get; set; }

        [JsonProperty(PropertyName = "pass")]
        public string? Pass { get; set; }

        [JsonProperty(PropertyName = "ssl")]
        public bool Ssl { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string? Email { get; set; }
    }
}
