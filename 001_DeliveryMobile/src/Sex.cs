/*
 * Holds the three sex options as integer codes 0, 1 and 2 in static fields.
 */
namespace DeliveryMobile
{
    public static class Sex
    {
        public static int NotSpecified = 0;
        public static int Male = 1;
        public static int Female = 2;
    }
}
