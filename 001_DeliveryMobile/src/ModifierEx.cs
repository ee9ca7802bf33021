/*
 * Carries one display row for a product modifier: its group name and group limits, the modifier
 * product, amount limits, free quantity and flags such as required, group and checked, with no
 * logic of its own.
 */
using System;

namespace DeliveryMobile
{
    public class ModifierEx
    {
        public string GroupName { get; set; }
        public bool IsFirstInGroup { get; set; }
        public string Name { get; set; }
        public decimal Count { get; set; }
        public int MaxAmount { get; set; }
        public int MinAmount { get; set; }
        public int FreeQuantity { get; set; }
        public int MaxAmountInGroup { get; set; }
        public int MinAmountInGroup { get; set; }
        public Product Modifier { get; set; }
        public int Type { get; set; }
        public bool Required { get; set; }
        public bool IsGroup { get; set; }
        public Guid GroupId { get; set; }
        public bool IsChecked { get; set; }
    }
}
