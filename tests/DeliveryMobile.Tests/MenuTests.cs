using Android.Widget;

namespace DeliveryMobile.Tests;

/// <summary>The menu tab: groups of the department, a product card with modifiers, promotions.</summary>
public class MenuTests
{
    [Fact]
    public void BrowseGroupToProductAndAddItWithModifier()
    {
        using var s = AppSession.Start();
        s.WaitFor(() => s.Find<ListView>("lvGroup")?.Adapter?.Count > 1, 30);
        Assert.Contains("ПИЦЦА", s.Screen);

        s.TapItem("lvGroup", 1);
        s.WaitFor(() => s.Top is ProductListForm && s.Find<ListView>("iProductLv")?.Adapter?.Count > 0);
        s.Tap("vCard");
        s.WaitFor(() => s.Top is ProductPageForm);
        s.Tap("butPlusProductModifier");
        s.Tap("btnToBasket");

        s.WaitFor(() => s.Top is ProductListForm);
        var basket = Task.Run(DatabaseHelper.GetBasketListAsync).Result;
        var line = Assert.Single(basket);
        Assert.Equal("Маргарита", line.Product.Name);
        Assert.Contains(line.ModifierList, m => m.Name == "Двойной сыр" && m.Amount == 1);
        Assert.Equal(14.5m, line.Sum);
        Assert.Equal("1", s.Find<TextView>("text_view_badge").Text);

        // The first row, "Акции", opens the promotions group (isActionList); its product goes straight in.
        s.Back();
        s.WaitFor(() => s.Top is GroupListForm && s.Screen.Contains("АКЦИИ"));
        s.TapItem("lvGroup", 0);
        s.WaitFor(() => s.Top is ProductListForm && s.Screen.Contains("ПИЦЦА И МОРС"));
        s.Tap("btnPrice");
        s.WaitFor(() => s.Find<TextView>("text_view_badge")?.Text == "2");
        Assert.Contains(Task.Run(DatabaseHelper.GetBasketListAsync).Result, l => l.Product.Name == "Пицца и морс");
    }

    [Fact]
    public void PromotionOpensItsPage()
    {
        using var s = AppSession.Start();
        s.WaitFor(() => s.Find<ListView>("lvGroup")?.Adapter?.Count > 0, 30);
        // The promotion runs on Fridays only: make it run today in the app's storage, then come back to the menu.
        Task.Run(async () =>
        {
            var actions = await DatabaseHelper.GetActionListAsync();
            actions.ForEach(a => a.WorkTimeList = null);
            await DatabaseHelper.SaveActionListAsync(actions);
        }).Wait();
        s.TapItem("tabs", 2);
        s.TapItem("tabs", 0);
        s.WaitFor(() => s.Find<ListView>("lvAction")?.Adapter?.Count == 1);

        s.TapItem("lvAction", 0);
        s.WaitFor(() => s.Top is ActionPageForm);
        Assert.Contains("ПИЦЦА ДНЯ", s.Screen);
        Assert.Contains("Каждую пятницу вторая Пепперони за полцены", s.Screen);
    }
}
