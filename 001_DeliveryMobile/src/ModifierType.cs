/*
 * Integer codes naming the modifier kinds: Count, Radio, Check, Switcher.
 */
namespace DeliveryMobile
{
    public static class ModifierType
    {
        public static int Count = 1;
        public static int Radio = 2;
        public static int Check = 3;
        public static int Switcher = 4;
    }
}
