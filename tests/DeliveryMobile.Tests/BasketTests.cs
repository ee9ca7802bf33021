using Android.Widget;

namespace DeliveryMobile.Tests;

/// <summary>The basket tab: lines with counts and sums, change a count, on to checkout.</summary>
public class BasketTests
{
    // A quick add from the product list: a salad has no modifiers to choose, so it goes straight in.
    static void AddCaesar(AppSession s)
    {
        s.WaitFor(() => s.Find<ListView>("lvGroup")?.Adapter?.Count > 2, 30);
        s.TapItem("lvGroup", 2);
        s.WaitFor(() => s.Top is ProductListForm && s.Find<ListView>("iProductLv")?.Adapter?.Count > 0);
        s.Tap("btnPrice");
        s.WaitFor(() => s.Find<TextView>("text_view_badge")?.Text == "1");
    }

    [Fact]
    public void ChangeCountAndReachCheckout()
    {
        using var s = AppSession.Start();
        AddCaesar(s);

        s.TapItem("tabs", 2);
        s.WaitFor(() => s.Top is BasketForm && s.Find<ListView>("lvBasket")?.Adapter?.Count == 1);
        Assert.Contains("ЦЕЗАРЬ", s.Screen);

        s.Tap("btnPlus");
        s.WaitFor(() => s.Find<TextView>("lblCount")?.Text == "2");
        // The list is built anew after each change: the next change takes effect too.
        s.Tap("btnPlus");
        s.WaitFor(() => s.Find<TextView>("lblCount")?.Text == "3");
        s.Tap("btnMinus");
        s.WaitFor(() => s.Find<TextView>("lblCount")?.Text == "2");
        Assert.Equal("18,00 руб", s.Find<TextView>("lblSumFooter").Text);
        Assert.Equal(18m, Task.Run(DatabaseHelper.GetBasketListAsync).Result.Single().Sum);

        s.Tap("btnOrder");
        s.WaitFor(() => s.Top is OrderCheckoutForm);
    }

    [Fact]
    public void RemovingTheLastLineEmptiesTheBasket()
    {
        using var s = AppSession.Start();
        AddCaesar(s);
        s.TapItem("tabs", 2);
        s.WaitFor(() => s.Top is BasketForm && s.Find<ListView>("lvBasket")?.Adapter?.Count == 1);

        s.Tap("btnMinus");
        s.WaitFor(() => s.Find<TextView>("lblEmptyList")?.Visibility == Android.Views.ViewStates.Visible);
        Assert.Contains("Корзина пуста", s.Screen);
        Assert.Equal(Android.Views.ViewStates.Gone, s.Find<Button>("btnOrder").Visibility);
        Assert.Equal(0, AppSettings.BasketCount);
    }

    [Fact]
    public void DiscountsAndMarkupsAddUpByProgram()
    {
        var line = new Basket();
        var programs = new List<ApiDeliveryWorker.Bonus.LoyaltyProgramResult>
        {
            new() { Name = "Счастливый час", Discounts = new() { new() { OrderItemId = line.Id, DiscountSum = 2.505m }, new() { OrderItemId = Guid.NewGuid(), DiscountSum = 5m } } },
            new() { Name = "Сбор", Discounts = new() { new() { OrderItemId = null, DiscountSum = -1m } } },
        };

        var info = BasketForm.GetDiscountMarkupInfo(programs, new List<Basket> { line }, 2, true, 0);

        // Only the basket's own line and the whole order count; sums are floored to the places given.
        Assert.Equal(2.50m, info.DiscountSum);
        Assert.Equal("Счастливый час", info.DiscountTitle);
        Assert.Equal(1m, info.MarkupSum);
        Assert.Equal("Сбор", info.MarkupTitle);
    }
}
