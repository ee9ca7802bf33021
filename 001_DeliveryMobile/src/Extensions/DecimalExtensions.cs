namespace DeliveryMobile.Extensions;

public static class DecimalExtensions
{
    /// <summary>
    /// Возвращает строковое представление суммы в денежном формате (Например: 2 500,53 руб)
    /// </summary>
    /// <param name="sum">Сумма, которую необходимо преобразовать</param>
    /// <returns>Строка в денежном формате</returns>
    public static string ToCurrencyStr(this decimal sum, bool isShowCurrency = true)
    {
        var s = GetCurrency(sum);
        // Amount first, then the currency, e.g. "2 500,53 руб".
        return isShowCurrency ? "{1} {0}".ToFormat("руб", s) : s;
    }

    /// <summary>
    /// Возвращает строковое представление суммы в денежном формате (Например: 2 500,53 р)
    /// </summary>
    /// <param name="sum">Сумма, которую необходимо преобразовать</param>
    /// <returns>Строка в денежном формате</returns>
    public static string ToCurrencyShortStr(this decimal sum, bool isShowCurrency = true)
    {
        var s = GetCurrency(sum);
        return isShowCurrency ? "{1} {0}".ToFormat("р", s) : s;
    }

    private static string GetCurrency(decimal sum)
    {
        // Russian culture groups with a space and uses a comma, so 2500.5 gives "2 500,50".
        var result = sum.ToString("N2", System.Globalization.CultureInfo.CreateSpecificCulture("RU-ru"));

        if (!AppConfig.DecimalPlacesZeroVisible)
        {
            // When the config flag is off, a zero fraction is removed, e.g. "2 500,00" becomes "2
            // 500".
            result = result.Replace(",00", "").Replace(".00", "");
        }

        return result;
    }

    /// <summary>
    /// Округление в меньшую сторону
    /// </summary>
    public static decimal RoundFloor(this decimal d, int decimals)
    {
        if (decimals == 0)
        {
            return decimal.Truncate(d);
        }

        // Truncates toward zero: with 2 decimals, 2.567 becomes 2.56 and -2.567 becomes -2.56.
        var scale = (int)Math.Pow(10, decimals);

        return decimal.Truncate(d * scale) / scale;
    }
}
