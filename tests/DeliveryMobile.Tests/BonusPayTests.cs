using Android.StandIn;
using Android.Widget;

namespace DeliveryMobile.Tests;

/// <summary>Job 12: paying part of an order with bonuses.</summary>
public class BonusPayTests
{
	/// <summary>
	/// The bonus row's name (ticks it) or its sum button, as a user finds them on the screen (the row's
	/// views have no ids): the first row under vBonusPayment holds the tick, the name and the sum.
	/// </summary>
	static void TapBonusRow(AppSession s, bool sumButton = false) => s.TapItem("vBonusPayment", 0, sumButton ? 2 : 1);

	static string SumPay(AppSession s) => s.Find<TextView>("lblSumPay").Text;

	/// <summary>
	/// Logged in, a pizza (12.50) in the basket as the product card puts it there, then checkout for
	/// pickup up to the payment screen.
	/// </summary>
	static void ToPaymentScreen(AppSession s)
	{
		ProfileTests.LogIn(s, "Анна");
		var product = DatabaseHelper.GetProductAsync("001").GetAwaiter().GetResult();
		Device.Invoke(() =>
		{
			_ = BasketForm.AddBasketAsync(null, product).ContinueWith(_ => AppDelegate.Sender.RaiseEventChangeBasket(), TaskScheduler.FromCurrentSynchronizationContext());
			return true;
		});
		s.WaitFor(() => DatabaseHelper.GetBasketListAsync().GetAwaiter().GetResult().Count == 1);
		PaymentTests.ToPaymentScreen(s);
	}

	[Fact]
	public void PayPartWithBonuses()
	{
		// 5 bonuses on the card, a pizza for 12.50.
		using var s = AppSession.Start(setup: st => st.WelcomeBonus = 5m);
		ToPaymentScreen(s);
		Assert.Contains("\"5,00 руб\"", s.Screen);

		TapBonusRow(s);
		s.WaitFor(() => SumPay(s) == "7,50 руб");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderSendNewForm && s.Find<TextView>("lblNumber")?.Text == s.Server.Orders.SingleOrDefault()?.Number.ToString(), 20);
		Assert.Equal("5,00 руб", s.Find<TextView>("lblSumBonus").Text);
		Assert.Equal("7,50 руб", s.Find<TextView>("lblSumCash").Text);
		var order = s.Server.Orders.Single();
		Assert.Equal(5m, order.BonusPaid);
		Assert.Equal(7.5m, (decimal)order.Request["order"]["paymentItems"].Single()["sum"]);
		Assert.Equal(0m, ProfileTests.Customer(s).Balance);
		Assert.Equal(-5m, ProfileTests.Customer(s).Transactions.Last().Sum);
	}

	[Fact]
	public void BonusSumIsCappedAndCanBeChanged()
	{
		using var s = AppSession.Start();
		ToPaymentScreen(s);
		Assert.Equal(100m, ProfileTests.Customer(s).Balance);
		// The balance is larger than the order: the server offers no more than the order's sum.
		Assert.Contains("\"12,50 руб\"", s.Screen);
		TapBonusRow(s);
		s.WaitFor(() => SumPay(s) == "0,00 руб");

		TapBonusRow(s, sumButton: true);
		s.WaitFor(() => s.Find<EditText>("eSum") != null);
		Assert.Contains("100,00 руб", s.Screen);
		Assert.True(Device.Invoke(() => ViewActions.Clear(Device.FindView("eSum"))));
		s.Type("eSum", "40");
		s.Tap("btnOk");
		// More than the order is cut down to the order's sum.
		s.WaitFor(() => s.Find<EditText>("eSum") == null && SumPay(s) == "0,00 руб");
		TapBonusRow(s, sumButton: true);
		Assert.True(Device.Invoke(() => ViewActions.Clear(Device.FindView("eSum"))));
		s.Type("eSum", "4");
		s.Tap("btnOk");
		s.WaitFor(() => SumPay(s) == "8,50 руб" && s.Screen.Contains("\"4,00 руб\""));

		TapBonusRow(s);
		s.WaitFor(() => SumPay(s) == "12,50 руб");
		TapBonusRow(s);
		s.WaitFor(() => SumPay(s) == "8,50 руб");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Server.Orders.Count == 1, 20);
		Assert.Equal(4m, s.Server.Orders.Single().BonusPaid);
		Assert.Equal(96m, ProfileTests.Customer(s).Balance);
	}

	[Fact]
	public void BonusesSpentElsewhereRefuseTheOrder()
	{
		using var s = AppSession.Start();
		ToPaymentScreen(s);
		TapBonusRow(s);
		s.WaitFor(() => SumPay(s) == "0,00 руб");
		// Meanwhile the guest paid with most of the bonuses at the restaurant.
		lock (s.Server.Sync)
			ProfileTests.Customer(s).Balance = 1m;
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Screen.Contains("Недостаточно бонусов: на счёте 1.00"), 20);
		Assert.True(s.Top is OrderCheckoutPayForm);
		Assert.Empty(s.Server.Orders);
		Assert.Equal(1m, ProfileTests.Customer(s).Balance);
	}
}
