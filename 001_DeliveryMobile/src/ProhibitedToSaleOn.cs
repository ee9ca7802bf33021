/*
 * Marks a terminal where a product may not be sold. Two instances are equal when they have the
 * same runtime type and TerminalId, and the hash uses the id alone, so hash sets and dictionaries
 * treat them as equal by terminal.
 */
using System;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    public class ProhibitedToSaleOn
    {
        [JsonProperty(PropertyName = "terminalId")]
        public Guid TerminalId { get; init; }

        public override bool Equals(object? obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var otherProd = (ProhibitedToSaleOn)obj;
            return TerminalId == otherProd.TerminalId;
        }

        public override int GetHashCode()
        {
            return TerminalId.GetHashCode();
        }
    }
}
