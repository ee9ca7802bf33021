/*
 * Two tests run against a live session: one checks that the logged-in customer's bonus balance on
 * the menu matches the server's and opens a history listing every transaction; the other puts
 * three salads in the basket, past a gift rule, then takes the gift product from the profile menu
 * and checks it adds nothing to the pay sum.
 */
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile.Tests;

/// <summary>Job 12: the customer's bonus balance and its history, the loyalty program's gifts.</summary>
public class BonusTests
{
	[Fact]
	public void BonusBalanceOpensBonusHistory()
	{
		using var s = AppSession.Start();
		ProfileTests.LogIn(s, "Анна");
		var balance = ProfileTests.Customer(s).Balance;
		Assert.True(balance > 0);
		// The label holds the balance formatted with ToCurrencyStr(false), so this holds only once
		// the profile has loaded from the server.
		s.WaitFor(() => s.Find<TextView>("lblBonusSum")?.Text == balance.ToCurrencyStr(false));

		s.Tap("vBonus");
		s.WaitFor(() => s.Top is BonusInfoForm);
		s.WaitFor(() => s.Find<ListView>("lvTransaction")?.Adapter?.Count == ProfileTests.Customer(s).Transactions.Count, 20);
		Assert.Contains(ProfileTests.Customer(s).Transactions[0].Name, s.Screen);
		s.Back();
		s.WaitFor(() => s.Top is MenuForm);
	}

	[Fact]
	public void GiftOverTheOrderSumIsListedAndAddedFree()
	{
		using var s = AppSession.Start();
		ProfileTests.LogIn(s, "Анна");
		// Three salads, 27 руб.: over the gift rule's 20 руб.
		s.TapItem("tabs", 0);
		s.WaitFor(() => s.Find<ListView>("lvGroup")?.Adapter?.Count > 2, 30);
		s.TapItem("lvGroup", 2);
		s.WaitFor(() => s.Top is ProductListForm && s.Find<ListView>("iProductLv")?.Adapter?.Count > 0);
		for (var count = 1; count <= 3; count++)
		{
			s.Tap("btnPrice");
			// Each tap must reach the database before the next, so the line's count goes 1, 2, 3
			// in step with the loop.
			s.WaitFor(() => Task.Run(DatabaseHelper.GetBasketListAsync).Result.Single().Count == count);
		}

		s.TapItem("tabs", 1);
		s.TapItem("lvMenu", HistoryTests.MenuPosition(s, ProfileItemEnum.FreeProduct));
		s.WaitFor(() => s.Top is ProductListForm && s.Screen.Contains("ЛИМОНАД В ПОДАРОК К ЗАКАЗУ ОТ 20 РУБ.") && s.Screen.Contains("\"ЛИМОНАД\""), 20);
		s.Tap("btnPrice");
		s.TapItem("tabs", 2);
		// Two lines means the gift was added; the pay footer stays at the salads' 27,00 руб.
		s.WaitFor(() => s.Top is BasketForm && s.Find<ListView>("lvBasket")?.Adapter?.Count == 2 && s.Find<TextView>("lblDiscountFooter")?.Text == "-3,50 руб", 20);
		Assert.Equal("27,00 руб", s.Find<TextView>("lblPayFooter").Text);
	}
}
