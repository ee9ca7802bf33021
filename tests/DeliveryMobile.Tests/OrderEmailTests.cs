using DeliveryServer;

namespace DeliveryMobile.Tests;

/// <summary>
/// The order e-mail: when the order can't be created (the in-app send, OrderSendForm), the app mails
/// it to the organisation through the config's SMTP servers - here the server's SMTP receiver.
/// </summary>
public class OrderEmailTests
{
	[Fact]
	public void FailedCreateSendsOrderEmail()
	{
		// The restaurant's till doesn't answer: createOrder answers an error without a message for the customer.
		using var s = PaymentTests.Start(st => { SmtpReceiver.Start(st); st.Config["sendOrderAsync"] = false; st.Terminals[0]["isTillOffline"] = true; });
		PaymentTests.FillBasketAndLogIn(s);
		PaymentTests.ToPaymentScreen(s);
		s.Tap("vCash");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderSendForm, 20);
		var mails = s.Server.Smtp.Messages;
		s.WaitFor(() => { lock (mails) return mails.Count == 1; }, 40);

		var mail = mails[0];
		Assert.Equal(SmtpReceiver.Sender, mail.From);
		Assert.Equal(new[] { "orders@delivery.test", "service@delivery.test" }, mail.To);
		Assert.Equal("DeliveryMobile. Не удалось создать заказ", mail.Subject);
		Assert.Contains("Цезарь", mail.Body);
		Assert.Contains("+375291234567", mail.Body);
		Assert.Empty(s.Server.Orders);
		s.WaitFor(() => s.Screen.Contains("Заказ получен, но не подтверждён"), 20);
	}
}
