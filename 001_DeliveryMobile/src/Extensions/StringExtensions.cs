/*
 * String helpers that each accept null input: on null they return an empty string, the default
 * value or true rather than throwing. Encrypt and Decrypt wrap AesCrypt with a key built from a
 * fixed string.
 */
using Newtonsoft.Json;

namespace DeliveryMobile.Extensions
{
    public static class StringExtensions
    {
        public static string ToFormat(this string str, params object[] arg)
        {
            return str != null ? string.Format(str, arg) : string.Empty;
        }

        public static string ToUpper(this string str, bool isUpper)
        {
            if (str == null)
                return string.Empty;

            // Only non-empty text with isUpper set is converted; for example, "abc" with false
            // stays "abc".
            if (!isUpper || string.IsNullOrEmpty(str))
                return str;

            return str.ToUpper();
        }

        /// <summary>
        /// Whitespace-only text also counts as null; for example, "  " gives true.
        /// </summary>
        public static bool IsNull(this string str)
        {
            return str == null || string.IsNullOrWhiteSpace(str);
        }

        public static bool IsNotNull(this string str)
        {
            return !str.IsNull();
        }

        public static T DeserializeJson<T>(this string str)
        {
            return str != null ? JsonConvert.DeserializeObject<T>(str) : default(T);
        }

        /// <summary>
        /// The key given to AesCrypt is the stored string reversed. Null or empty input returns an
        /// empty string without calling AesCrypt.
        /// </summary>
        public static string Encrypt(this string str)
        {
            return !string.IsNullOrEmpty(str) ? AesCrypt.EncryptString(str, UtilShared.ReverseString("=81Xf91XfJVREx0TIV0QBxEUflVRL9lTPlEVQllUD5UR")) : string.Empty;
        }

        public static string Decrypt(this string str)
        {
            return !string.IsNullOrEmpty(str) ? AesCrypt.DecryptString(str, UtilShared.ReverseString("=81Xf91XfJVREx0TIV0QBxEUflVRL9lTPlEVQllUD5UR")) : string.Empty;
        }
    }
}
