namespace DeliveryMobile.Extensions;

public static class DateTimeExtensionsShared
{
    /// <summary>
    /// Округляем время до первых 5 минут с привязкой к 5 минутам
    /// </summary>
    public static DateTime RoundTo5Minute(this DateTime dateTime)
    {
        return dateTime.RoundToMinute(5);
    }

    /// <summary>
    /// Округляем время до первых N минут с привязкой к N минутам
    /// </summary>
    public static DateTime RoundToMinute(this DateTime dateTime, int minute)
    {
        // Seconds and smaller parts are dropped, then the minutes are rounded up to the next
        // multiple. With 5: 10:07 becomes 10:10, 10:55:30 stays 10:55, and 10:58 becomes 11:00.
        // The minute step must not be zero.
        var result = dateTime.Date.AddHours(dateTime.Hour);

        // ReSharper disable once PossibleLossOfFraction
        var value = dateTime.Minute / minute;
        if (value * minute != dateTime.Minute)
        {
            var value2 = (value * minute) + minute;
            result = result.AddMinutes(value2);
        }
        else
        {
            result = result.AddMinutes(dateTime.Minute);
        }

        return result;
    }
}
