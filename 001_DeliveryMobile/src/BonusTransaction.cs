using System;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Операция по бонусному кошельку: Sum больше 0 - начисление, меньше 0 - списание. Итоги
    /// группы (FooterSumInc/FooterSumDec) считает клиент и хранит в первой строке группы.
    /// </summary>
    public class BonusTransaction
    {
        [JsonProperty(PropertyName = "name")]
        public string? Name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string? Description { get; set; }

        [JsonProperty(PropertyName = "sum")]
        public decimal Sum { get; set; }

        /// <summary>
        /// Единица измерения суммы (например, "Б")
        /// </summary>
        [JsonProperty(PropertyName = "measure")]
        public string? Measure { get; set; }

        [JsonProperty(PropertyName = "date")]
        public DateTime? Date { get; set; }

        [JsonProperty(PropertyName = "walletName")]
        public string? WalletName { get; set; }

        [JsonIgnore]
        public decimal FooterSumInc { get; set; }

        [JsonIgnore]
        public decimal FooterSumDec { get; set; }
    }
}
