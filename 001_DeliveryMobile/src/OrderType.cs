/*
 * Integer codes for order kinds, numbered 0 to 7; being static fields rather than const or enum,
 * they cannot serve as switch case labels.
 */
namespace DeliveryMobile
{
    public static class OrderType
    {
        
        public static int Unknown = 0;
        public static int FastFoodOrder = 1;
        public static int TableServiceOrder = 2;
        public static int DeliveryOrder = 3;
        public static int SelfServiceOrder = 4;
        public static int Document = 5;
        public static int PetroleumOrder = 6;
        public static int BanquetOrder = 7;
    }
}
