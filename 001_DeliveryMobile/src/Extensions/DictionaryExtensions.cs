namespace DeliveryMobile.Extensions;

public static class DictionaryExtensions
{
    /// <summary>
    /// Добавляет параметр в словарь параметров Request запроса
    /// </summary>
    public static void AddParameter(this Dictionary<string, string> dict, string key, string value)
    {
        // A null dictionary is ignored. A duplicate key throws.
        dict?.Add(key, value);
    }

    /// <summary>
    /// Добавляет параметр в словарь параметров Request запроса
    /// </summary>
    public static void AddParameter(this Dictionary<string, string> dict, string key, decimal value)
    {
        // Invariant format always uses a dot as the decimal separator.
        dict?.Add(key, value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
    }
    
    /// <summary>
    /// Добавляет параметр в словарь параметров Request запроса
    /// </summary>
    public static void AddParameter(this Dictionary<string, string> dict, string key, bool value)
    {
        // Gives "True" or "False".
        dict?.Add(key, value.ToString());
    }
}
