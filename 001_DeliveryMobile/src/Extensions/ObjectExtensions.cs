/*
 * Converts objects to JSON text and reads nullable booleans.
 */
namespace DeliveryMobile.Extensions;

public static class ObjectExtensions
{
    public static string Serialized(this object obj)
    {
        // Null becomes an empty string instead of JSON "null".
        return obj is null ? string.Empty : Newtonsoft.Json.JsonConvert.SerializeObject(obj);
    }

    /// <summary>
    /// Null counts as false.
    /// </summary>
    public static bool IsTrue(this bool? value)
    {
        return value == true;
    }
}
