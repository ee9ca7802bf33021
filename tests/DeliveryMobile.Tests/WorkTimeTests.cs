using DeliveryMobile.Extensions;

namespace DeliveryMobile.Tests;

public class WorkTimeTests
{
    [Fact]
    public void WeekDayNumberStartsOnMonday()
    {
        // Terminals' opening hours are indexed by this number: Monday first, Sunday last.
        Assert.Equal(0, DayOfWeek.Monday.Number());
        Assert.Equal(6, DayOfWeek.Sunday.Number());
    }
}
