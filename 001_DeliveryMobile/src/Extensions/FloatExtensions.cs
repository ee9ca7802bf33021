namespace DeliveryMobile.Extensions;

public static class FloatExtensions
{
    /// <summary>
    /// Отображать расстояние в человекочитаемом виде
    /// </summary>
    /// <param name="meters">Расстояние в метрах</param>
    /// <returns>Расстояние в человекочитаемом виде</returns>
    public static string ToDistanceStr(this float meters)
    {
        // Metres are rounded up; up to 1000 m is shown in metres. Otherwise kilometres with two
        // truncated decimals below 10 km: 2340 gives "2,34 км" and 12500 gives "12 км".
        var m = Convert.ToInt32(Math.Ceiling(meters));

        if (m <= 1000)
        {
            return m + " м";
        }

        float km_f = m / 1000f;
        var km_i = Convert.ToInt32(Math.Floor(km_f));
        var km_i1 = km_i < 10 ? m % 1000 / 10 : 0;
        return km_i + (km_i1 > 0 ? "," + km_i1.ToString("D2") : "") + " км";
    }
}
