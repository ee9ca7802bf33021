using Android.StandIn;
using Android.Widget;

namespace DeliveryMobile.Tests;

/// <summary>Job 11: an order sent from the app, followed in HistoryForm as its state moves on, then repeated into the basket.</summary>
public class RepeatOrderTests
{
	[Fact]
	public void OrderStateMovesOnThenRepeatFillsTheBasket()
	{
		// States move on only when the test turns the server's clock.
		var shift = TimeSpan.Zero;
		using var s = AppSession.Start(setup: st => { st.OrderStepSeconds = 600; st.Clock = () => DateTime.Now + shift; });
		CheckoutTests.ToDeliveryPayment(s);
		s.Tap("vCash");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderSendNewForm && s.Find<TextView>("lblNumber")?.Text == s.Server.Orders.SingleOrDefault()?.Number.ToString(), 30);
		var number = s.Server.Orders.Single().Number.ToString();
		// "Now": the config's message with the delivery time the server gave.
		Assert.Contains("Ожидайте курьера в течение 1 ч", s.Screen);
		s.WaitFor(() => Device.Invoke(() => AppSettings.BasketCount) == 0, 20);

		// Profile, my orders, the order.
		s.Tap("btnMain");
		s.TapItem("tabs", 1);
		s.TapItem("lvMenu", HistoryTests.MenuPosition(s, ProfileItemEnum.History));
		s.WaitFor(() => s.Top is HistoryListForm && s.Find<ListView>("lvHistory")?.Adapter?.Count == 1, 20);
		s.Tap("vCard");
		s.WaitFor(() => s.Top is HistoryForm && s.Screen.Contains(number), 20);
		Assert.Equal("Принят", s.Find<TextView>("lblStatus").Text);

		shift = TimeSpan.FromSeconds(600);
		s.Tap("btnRefresh");
		s.WaitFor(() => s.Find<TextView>("lblStatus").Text == "Готовится", 20);
		shift = TimeSpan.FromSeconds(1200);
		s.Tap("btnRefresh");
		s.WaitFor(() => s.Find<TextView>("lblStatus").Text == "В пути", 20);
		shift = TimeSpan.FromSeconds(1800);
		s.Tap("btnRefresh");
		s.WaitFor(() => s.Find<TextView>("lblStatus").Text == "Доставлен", 20);

		s.Tap("btnRepeat");
		s.WaitFor(() => s.Screen.Contains("Вы хотите повторить заказ на тот же адрес?"));
		s.TapItem("vContent", 0);
		s.WaitFor(() => s.Top is BasketForm && s.Find<ListView>("lvBasket")?.Adapter?.Count == 1, 20);
		Assert.Contains("Маргарита", s.Screen, StringComparison.OrdinalIgnoreCase);
		Assert.Equal("1", s.Find<TextView>("lblCount").Text);
	}
}
