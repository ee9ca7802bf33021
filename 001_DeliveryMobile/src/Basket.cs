/*
 * Describes one basket line: the product, its count and sum, chosen modifiers, applied discount,
 * markup, service fee and delivery amounts, bonus options, and problem messages from checks. The
 * constructor gives each instance a fresh Guid and defaults it to a product sold by terminal.
 */
using System;
using System.Collections.Generic;

using static DeliveryMobile.ApiDeliveryWorker.Bonus;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    public class Basket
    {
        public Basket()
        {
            this.Id = Guid.NewGuid();
            this.IsSaleByTerminal = true;
            this.ItemType = BasketItemType.Product;
        }

        public Guid Id { get; set; }

        public int Order { get; set; }

        public Product Product { get; set; }

        public int Count { get; set; }

        public decimal Sum { get; set; }

        public bool IsSaleByTerminal { get; set; }

        /// <summary>
        /// The constructor does not set this list, TerminalIdProcessingList or BonusAvailableList,
        /// so each starts as null.
        /// </summary>
        public List<OrderItemModifier> ModifierList { get; set; }

        /// <summary>
        /// Для трансферов. Если 0 элементов, то значит товар доступен во всех терминалах.
        /// </summary>
        public List<Guid> TerminalIdProcessingList { get; set; }

        /// <summary>
        /// Formatting is delegated to the static OrderItemModifier.GetModifierStr, which receives
        /// this line's list, possibly null.
        /// </summary>
        public string GetModifierStr(bool isGroupNameVisible)
        {
            return OrderItemModifier.GetModifierStr(this.ModifierList, isGroupNameVisible);
        }

        public string CheckinResultProblem { get;set; }

        public string CheckCreateOrderProblem { get; set; }

        public List<WalletCodeInfo> BonusAvailableList { get; set; }

        public string DiscountTitle { get; set; }

        public string DiscountSumStr { get; set; }

        /// <summary>
        /// DiscountSum holds the amount and DiscountSumStr a text form; they are set separately,
        /// and nothing here keeps them in sync, and the same holds for the markup pair.
        /// </summary>
        public int DiscountCount { get; set; }

        public decimal DiscountSum { get; set; }

        public string MarkupTitle { get; set; }

        public string MarkupSumStr { get; set; }

        public int MarkupCount { get; set; }

        public decimal MarkupSum { get; set; }

        public string PromoCodeApplied { get; set; }

        /// <summary>
        /// Service fee applied to order (if any).
        /// </summary>
        public decimal ServiceFeeSum { get; set; }

        /// <summary>
        /// Name of the applied service fee (without sum).
        /// </summary>
        public string ServiceFeeName { get; set; }

        /// <summary>
        /// Delivery fee to apply to order
        /// </summary>
        public decimal DeliverySum { get; set; }

        public BasketItemType ItemType { get; set; }

        /// <summary>
        /// Only these three properties carry fixed JSON names; the others are named by the
        /// serializer's settings.
        /// </summary>
        [JsonProperty("programId")]
        public Guid? ProgramId { get; set; }

        [JsonProperty("sourceActionId")]
        public Guid? SourceActionId { get; set; }

        [JsonProperty("isAutoAdd")]
        public bool IsAutoAdd { get; set; }

        public string Hint { get; set; }
    }
}
