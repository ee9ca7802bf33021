using Android.StandIn;
using Android.Webkit;
using Android.Widget;
using DeliveryServer;
using Newtonsoft.Json.Linq;

namespace DeliveryMobile.Tests;

/// <summary>
/// Job 17: online payment. Billing stays with the provider: the server answers unpaid until a
/// test pays the order itself (ServerState.MarkPaid).
/// </summary>
public class PaymentTests
{
	/// <summary>The session, with the server set up (config, SMTP receiver) before the app loads its config.</summary>
	internal static AppSession Start(Action<ServerState> setup = null)
	{
		DeliveryServerApp.Setup = setup;
		try { return AppSession.Start(); }
		finally { DeliveryServerApp.Setup = null; }
	}

	/// <summary>A salad from the menu into the basket, then logged in (the customer of the order).</summary>
	internal static void FillBasketAndLogIn(AppSession s)
	{
		s.WaitFor(() => s.Find<ListView>("lvGroup")?.Adapter?.Count > 2, 30);
		s.TapItem("lvGroup", 2);
		s.WaitFor(() => s.Top is ProductListForm && s.Find<ListView>("iProductLv")?.Adapter?.Count > 0);
		s.Tap("btnPrice");
		s.WaitFor(() => s.Find<TextView>("text_view_badge")?.Text == "1");
		ProfileTests.LogIn(s, "Анна");
	}

	/// <summary>The basket, checkout for pickup, up to the payment screen.</summary>
	internal static void ToPaymentScreen(AppSession s)
	{
		s.TapItem("tabs", 2);
		s.WaitFor(() => s.Find<Button>("btnOrder") != null);
		s.Tap("btnOrder");
		s.WaitFor(() => s.Top is OrderCheckoutForm);
		s.Tap("btnSelfService");
		s.Tap("btnTerminal");
		s.WaitFor(() => s.Top is TerminalListForm && s.Find<ListView>("lvTerminal")?.Adapter?.Count > 0);
		s.TapItem("lvTerminal", 0);
		TapShown(s, "btnOk");
		s.WaitFor(() => s.Top is OrderCheckoutForm && s.Find<Button>("btnSendOrder").Enabled, 20);
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderCheckoutPayForm, 20);
	}

	/// <summary>Online card payment sent: the provider's page in OnlinePayForm's WebView.</summary>
	internal static Payment PayOnline(AppSession s)
	{
		s.Tap("vCard");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OnlinePayForm, 20);
		s.WaitFor(() => s.Find<WebView>("wvPay")?.Url != null, 20);
		var payment = s.Server.Payments.Single();
		Assert.Equal(s.Find<WebView>("wvPay").Url, DeliveryServerUrl(s) + "/pay/" + payment.OrderId);
		return payment;
	}

	/// <summary>Taps a view that an earlier tap brings up (a dialog, a button shown after a choice).</summary>
	internal static void TapShown(AppSession s, string id)
	{
		s.WaitFor(() => s.Find<Android.Views.View>(id) != null);
		s.Tap(id);
	}

	static string DeliveryServerUrl(AppSession s) => Environment.GetEnvironmentVariable("DELIVERY_API_URL");

	[Fact]
	public void UnpaidOrderIsNotCreated()
	{
		using var s = Start();
		FillBasketAndLogIn(s);
		ToPaymentScreen(s);
		// Google Pay answers "not ready" on this device: its choice stays hidden.
		Assert.DoesNotContain("vGooglePay", s.Screen);
		var payment = PayOnline(s);
		Assert.Equal("payment.webview", payment.State);

		s.Wait(6);
		Assert.Equal("payment.webview", payment.State);
		s.Tap("btnCancel");
		s.WaitFor(() => s.Top is OrderCheckoutPayForm && s.Screen.Contains("Платеж отклонен"), 20);
		Assert.Equal("payment.canceled", payment.State);
		Assert.Empty(s.Server.Orders);
	}

	// The payment page that comes while the app is in the background is shown when the user comes back.
	[Fact]
	public void PaymentPageThatCameWhileAwayShowsOnReturn()
	{
		using var s = Start();
		FillBasketAndLogIn(s);
		ToPaymentScreen(s);
		var pageCame = false;
		AppDelegate.Sender.OnlinePay.OnOnlinePayStatusChanged += (status, _, _, _, _, _) => pageCame |= status == ApiOnlinePayWorker.State.WebView;
		// Once the payment is registered, the server holds its answers until the app is away.
		var held = new ManualResetEventSlim();
		var release = new ManualResetEventSlim();
		new Thread(() =>
		{
			while (!release.IsSet)
			{
				lock (s.Server.Sync)
					if (s.Server.Payments.Count > 0)
					{
						held.Set();
						release.Wait();
					}
				Thread.Sleep(1);
			}
		}).Start();
		try
		{
			s.Tap("vCard");
			s.Tap("btnSendOrder");
			s.WaitFor(() => held.IsSet && s.Top is OnlinePayForm, 20);
			Device.Home();
			Device.RunUntilIdle();
		}
		finally
		{
			release.Set();
		}
		s.WaitFor(() => pageCame, 20);
		Device.Reopen();
		s.WaitFor(() => s.Find<WebView>("wvPay")?.Url != null, 20);
	}

	[Fact]
	public void PaidOrderGoesOnToTheOrder()
	{
		using var s = Start();
		FillBasketAndLogIn(s);
		ToPaymentScreen(s);
		var payment = PayOnline(s);

		Assert.True(s.Server.MarkPaid(payment.OrderId));
		s.WaitFor(() => s.Server.Orders.Count == 1, 30);
		var order = s.Server.Orders[0];
		Assert.Equal(payment.OrderId, order.ExternalId.ToString());
		s.WaitFor(() => s.Top is OrderSendNewForm && s.Screen.Contains(order.Number.ToString()), 30);
	}

	[Fact]
	public void EmailIsVerifiedBeforeOnlinePayment()
	{
		using var s = Start(st => st.Config["userEmailByOnlinePayNeedConfirm"] = true);
		FillBasketAndLogIn(s);
		ToPaymentScreen(s);
		s.Tap("vCard");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Find<EditText>("email_edit_view") != null, 20);
		Assert.Empty(s.Server.Payments);
		s.Type("email_edit_view", "anna@delivery.test");
		s.Tap("btn_confirm_email");
		string code = null;
		s.WaitFor(() => (code = s.Server.LastEmailCode("anna@delivery.test")) != null, 20);
		s.Type("code_edit_text_view", code);
		s.WaitFor(() => s.Top is OnlinePayForm, 20);
		Assert.True(ProfileTests.Customer(s).IsEmailConfirmed);
		s.WaitFor(() => s.Server.Payments.Count == 1, 20);
	}

	/// <summary>The in-app flow (OrderSendForm + PayseraHelper): the page's return URL, then the provider's order status.</summary>
	[Fact]
	public void LegacyPayseraPaymentPaidGoesOnToTheOrder()
	{
		using var s = Start(st => { st.Config["onlinePayType"] = "paysera"; st.Config["sendOrderAsync"] = false; });
		FillBasketAndLogIn(s);
		ToPaymentScreen(s);
		s.Tap("vCard");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderSendForm, 20);
		s.WaitFor(() => s.Find<WebView>("wvPay")?.Url?.Contains("/pay/") == true, 20);
		var payment = s.Server.Payments.Single();
		Assert.Equal("paysera", payment.Provider);

		// Unpaid, the return URL alone does not pay: the provider's status says so.
		Assert.True(s.Server.MarkPaid(payment.Key));
		Device.Invoke(() => ViewActions.Navigate(Device.FindView("wvPay"), DeliveryServerUrl(s) + "/pay/" + payment.Key + "/success"));
		s.WaitFor(() => s.Server.Orders.Count == 1, 30);
		Assert.Contains("Онлайн-платеж", (string)s.Server.Orders[0].Request["order"]["comment"]);
	}

	[Fact]
	public void LegacyPayseraSbpIsPaidOnline()
	{
		using var s = Start(st => { st.Config["onlinePayType"] = "paysera"; st.Config["sendOrderAsync"] = false; st.OnlinePaySubtypes = new JArray { 0, 3 }; });
		FillBasketAndLogIn(s);
		ToPaymentScreen(s);
		s.Tap("vCardSbp");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Find<WebView>("wvPay")?.Url?.Contains("/pay/") == true, 20);
		Assert.Empty(s.Server.Orders);
	}

	[Fact]
	public void LegacyPayseraPaymentUnpaidIsRefused()
	{
		using var s = Start(st => { st.Config["onlinePayType"] = "paysera"; st.Config["sendOrderAsync"] = false; });
		FillBasketAndLogIn(s);
		ToPaymentScreen(s);
		s.Tap("vCard");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Find<WebView>("wvPay")?.Url?.Contains("/pay/") == true, 20);
		var payment = s.Server.Payments.Single();
		Device.Invoke(() => ViewActions.Navigate(Device.FindView("wvPay"), DeliveryServerUrl(s) + "/pay/" + payment.Key + "/success"));
		s.WaitFor(() => s.Screen.Contains("Оплата не поступила"), 30);
		Assert.Empty(s.Server.Orders);
	}
}
