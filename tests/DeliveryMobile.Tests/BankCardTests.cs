using Android.Webkit;
using Android.Widget;

namespace DeliveryMobile.Tests;

/// <summary>Job 18: saved bank cards - bound through the online payment ("Мои карты"), chosen at checkout.</summary>
public class BankCardTests
{
	const string Pan = "4111 11** **** 1111";

	[Fact]
	public void CardBoundInMyCardsIsChosenAtCheckout()
	{
		using var s = PaymentTests.Start();
		PaymentTests.FillBasketAndLogIn(s);
		s.TapItem("lvMenu", HistoryTests.MenuPosition(s, "bankcard"));
		s.WaitFor(() => s.Top is BankCardListForm);
		s.Tap("btnAddCard");
		PaymentTests.TapShown(s, "btnOk");
		s.WaitFor(() => s.Top is OnlinePayForm, 20);
		s.WaitFor(() => s.Find<WebView>("wvPay")?.Url != null, 20);
		var binding = s.Server.Payments.Single();
		Assert.Equal(0.05m, binding.Sum);
		Assert.True(s.Server.MarkPaid(binding.OrderId));
		s.WaitFor(() => s.Top is BankCardListForm && s.Screen.Contains("Карта успешно добавлена"), 20);
		Assert.Contains(Pan, s.Screen);
		Assert.Empty(s.Server.Orders);
		PaymentTests.TapShown(s, "btnOk");

		PaymentTests.ToPaymentScreen(s);
		s.Tap("vCard");
		s.Tap("btnCardOnlineSelect");
		s.WaitFor(() => s.Top is BankCardListForm && s.Find<ListView>("lvBankCard")?.Adapter?.Count == 1);
		s.Tap("vCard");
		s.WaitFor(() => s.Top is OrderCheckoutPayForm && s.Find<TextView>("lblCardOnlinePan").Text.Contains(Pan));
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OnlinePayForm, 20);
		// A saved card is charged by the bank in the background: no page for the customer.
		s.WaitFor(() => s.Server.Payments.Count == 2, 20);
		Assert.Equal("payment.pending", s.Server.Payments[1].State);
	}
}
