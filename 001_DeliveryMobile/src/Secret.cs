/*
 * Holds two compile-time string constants, a sign and a key.
 */
namespace DeliveryMobile
{
    public struct Secret
    {
        public const string Sign = "YOUR_SIGN";
        public const string Key = "YOUR_KEY";
    }
}
