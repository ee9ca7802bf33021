namespace DeliveryMobile.Extensions;

public static class DayOfWeekExtensions
{
    /// <summary>
    /// Возвращает порядковый номер дня недели в соотетствии со стандартом ISO 8601. Начало недели в понедельник
    /// </summary>
    public static int Number(this DayOfWeek day)
    {
        // Zero-based with Monday as 0 and Sunday as 6, unlike .NET, where Sunday is 0.
        return day switch
        {
            DayOfWeek.Monday => 0,
            DayOfWeek.Tuesday => 1,
            DayOfWeek.Wednesday => 2,
            DayOfWeek.Thursday => 3,
            DayOfWeek.Friday => 4,
            DayOfWeek.Saturday => 5,
            DayOfWeek.Sunday => 6,
            _ => 0
        };
    }
}
