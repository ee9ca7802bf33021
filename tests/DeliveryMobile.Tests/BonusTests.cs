using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile.Tests;

/// <summary>Job 12: the customer's bonus balance and its history.</summary>
public class BonusTests
{
	[Fact]
	public void BonusBalanceOpensBonusHistory()
	{
		using var s = AppSession.Start();
		ProfileTests.LogIn(s, "Анна");
		var balance = ProfileTests.Customer(s).Balance;
		Assert.True(balance > 0);
		s.WaitFor(() => s.Find<TextView>("lblBonusSum")?.Text == balance.ToCurrencyStr(false));

		s.Tap("vBonus");
		s.WaitFor(() => s.Top is BonusInfoForm);
		s.WaitFor(() => s.Find<ListView>("lvTransaction")?.Adapter?.Count == ProfileTests.Customer(s).Transactions.Count, 20);
		Assert.Contains(ProfileTests.Customer(s).Transactions[0].Name, s.Screen);
		s.Back();
		s.WaitFor(() => s.Top is MenuForm);
	}
}
