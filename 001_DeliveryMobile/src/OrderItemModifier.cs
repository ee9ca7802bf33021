/*
 * A modifier attached to an order line, plus one static helper, GetModifierStr, that turns a list
 * of these modifiers into display text. The helper walks the list once and appends to a single
 * string. It remembers the group of the last printed modifier, which decides whether to start a
 * new line with a header or to add a comma.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Модификатор строки заказа. Sum - сумма за одну единицу блюда, уже без бесплатного
    /// количества.
    /// </summary>
    public class OrderItemModifier
    {
        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        [JsonProperty(PropertyName = "orderItemId")]
        public Guid OrderItemId { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string? Code { get; set; }

        [JsonProperty(PropertyName = "category")]
        public string? Category { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string? Name { get; set; }

        [JsonProperty(PropertyName = "groupId")]
        public Guid? GroupId { get; set; }

        [JsonProperty(PropertyName = "groupName")]
        public string? GroupName { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public decimal Amount { get; set; }

        [JsonProperty(PropertyName = "freeQuantity")]
        public int FreeQuantity { get; set; }

        [JsonProperty(PropertyName = "price")]
        public decimal Price { get; set; }

        [JsonProperty(PropertyName = "sum")]
        public decimal Sum { get; set; }

        [JsonProperty(PropertyName = "vatCode")]
        public int? VatCode { get; set; }

        /// <summary>
        /// Строка модификаторов для отображения, например "СОУС: Кетчуп, Сырный (2шт)\r\nХлеб".
        /// Модификаторы с количеством 0 пропускаются; количество пишется только больше 1. Заголовок
        /// группы (в верхнем регистре) ставится при isGroupNameVisible и непустом имени группы, и
        /// каждая новая группа начинается с новой строки.
        /// </summary>
        public static string GetModifierStr(List<OrderItemModifier> modifierList, bool isGroupNameVisible = true)
        {
            // An empty result also serves as the marker that nothing has been printed yet, so the
            // first kept modifier never gets a leading separator.
            var result = string.Empty;
            if (modifierList == null)
            {
                return result;
            }

            string groupName = null;
            foreach (var modifier in modifierList)
            {
                // Null entries and negative amounts are skipped as well, not only zero.
                if (modifier == null || modifier.Amount <= 0)
                {
                    continue;
                }

                // A null group name is turned into an empty string, so null and "" count as the
                // same group, and neither gets a header.
                var tgroupName = modifier.GroupName ?? string.Empty;
                // Grouping only merges neighbours. For the group order A, B, A, the third modifier
                // starts a new line and repeats the header "A: ", because only the previous group
                // is remembered.
                if (result == string.Empty || groupName != tgroupName)
                {
                    // This keeps the first line from starting with a line break.
                    if (result != string.Empty)
                    {
                        result += "\r\n";
                    }
                    if (isGroupNameVisible && tgroupName != string.Empty)
                    {
                        result += $"{tgroupName.ToUpper()}: ";
                    }
                }
                else
                {
                    result += ", ";
                }

                result += modifier.Name;
                // Formatting with "0" rounds to a whole number, so an amount of 1.4 passes the
                // check but prints as " (1шт)".
                if (modifier.Amount > 1)
                {
                    result += $" ({modifier.Amount:0}шт)";
                }
                // The group is updated only for printed modifiers. A skipped modifier never breaks
                // up the run of the group before it.
                groupName = tgroupName;
            }

            return result;
        }
    }
}
