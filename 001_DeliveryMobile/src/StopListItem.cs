using System;
using DeliveryMobile.Extensions;
using SQLite;

namespace DeliveryMobile
{
    /// <summary>
    /// Элемент стоп-листа
    /// </summary>
    public class StopListItem
    {
        /// <summary>
        /// Id подразделения к которому привязан товар
        /// </summary>
        [Newtonsoft.Json.JsonProperty("terminalId")]
        public Guid TerminalId { get; init; }
        /// <summary>
        /// Id товара (позиция в Номенклатуре)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("productId")]
        public Guid ProductId { get; init; }
        /// <summary>
        /// Остаток
        /// </summary>
        [Newtonsoft.Json.JsonProperty("balance")]
        public decimal Balance { get; init; }
    }
}
