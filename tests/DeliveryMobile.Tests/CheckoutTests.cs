using Android.StandIn;
using Android.Widget;
using DeliveryServer;
using Newtonsoft.Json.Linq;

namespace DeliveryMobile.Tests;

/// <summary>Job 5: checkout with delivery, order send, the order in the app's history.</summary>
public class CheckoutTests
{
	/// <summary>
	/// Logged in, a pizza (12,50, above the delivery minimum) in the basket as the product card puts
	/// it there (the menu's product list is still being mended), and after it the products of
	/// moreCodes, then the basket's order button.
	/// </summary>
	internal static void ToCheckout(AppSession s, params string[] moreCodes)
	{
		ProfileTests.LogIn(s, "Анна");
		var codes = moreCodes.Prepend("001").ToList();
		for (int i = 0; i < codes.Count; i++)
		{
			var product = DatabaseHelper.GetProductAsync(codes[i]).GetAwaiter().GetResult();
			Device.Invoke(() =>
			{
				_ = BasketForm.AddBasketAsync(null, product).ContinueWith(_ => AppDelegate.Sender.RaiseEventChangeBasket(), TaskScheduler.FromCurrentSynchronizationContext());
				return true;
			});
			s.WaitFor(() => s.Find<TextView>("text_view_badge")?.Text == (i + 1).ToString());
		}
		s.TapItem("tabs", 2);
		s.WaitFor(() => s.Top is BasketForm && s.Find<ListView>("lvBasket")?.Adapter?.Count == codes.Count);
		s.Tap("btnOrder");
		s.WaitFor(() => s.Top is OrderCheckoutForm);
	}

	/// <summary>A new address on a street of the list, as AddressTests makes it, saved (and, accepted, back on checkout).</summary>
	internal static string NewAddress(AppSession s, string home, bool accepted = true)
	{
		s.Tap("btnAddress");
		s.WaitFor(() => s.Top is AddressListForm);
		s.Tap("btnNew");
		s.Tap("btnStreet");
		s.WaitFor(() => s.Top is StreetListForm);
		var street = Device.Invoke(() => ((StreetListAdapter)s.Find<ListView>("StreetListFormListView").Adapter)[1].Name);
		s.TapItem("StreetListFormListView", 1);
		s.WaitFor(() => s.Top is AddressListForm);
		s.Type("eHome", home);
		s.Tap("btnSave");
		if (accepted)
			s.WaitFor(() => s.Top is OrderCheckoutForm, 20);
		return street;
	}

	/// <summary>"Ко времени": the date, then the time, through PopupOrderDateDialog and PopupOrderTimeDialog.</summary>
	internal static void OrderAt(AppSession s, DateTime when)
	{
		s.Tap("btnTimeManual");
		s.Tap("btnDate");
		Assert.Equal("OK", s.Find<Button>("ButtonOk").Text);
		Assert.True(Device.Invoke(() => { ((DatePicker)Device.FindView("datePicker")).DateTime = when.Date; return true; }));
		s.Tap("ButtonOk");
		s.Tap("btnTime");
		Assert.True(Device.Invoke(() => { var p = (TimePicker)Device.FindView("TimePicker"); p.Hour = when.Hour; p.Minute = when.Minute; return true; }));
		s.Tap("ButtonOk");
	}

	/// <summary>Checkout for delivery "now" to a new address, on to the payment screen.</summary>
	internal static void ToDeliveryPayment(AppSession s)
	{
		ToCheckout(s);
		NewAddress(s, "3");
		s.WaitFor(() => s.Find<Button>("btnSendOrder").Enabled, 20);
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderCheckoutPayForm, 20);
	}

	[Fact]
	public void DeliveryOrderByTimePaidInCashReachesHistory()
	{
		using var s = AppSession.Start(setup: st => st.Config["orderDateIsChange"] = true);
		ToCheckout(s);
		s.Tap("btnDelivery");
		var street = NewAddress(s, "7");
		s.WaitFor(() => s.Screen.Contains(street));

		var when = DateTime.Today.AddDays(1).AddHours(12).AddMinutes(30);
		OrderAt(s, when);
		Assert.Equal("12:30", s.Find<Button>("btnTime").Text);

		Assert.True(Device.Invoke(() => ViewActions.Clear(Device.FindView("eName"))));
		s.Type("eName", "Иван");
		Assert.True(Device.Invoke(() => ViewActions.Clear(Device.FindView("ePhone"))));
		s.Type("ePhone", "+375447654321");
		Assert.Equal("1", s.Find<TextView>("lblPerson").Text);
		s.Tap("btnPlus");
		s.Type("eComm", "Код домофона 12");
		s.WaitFor(() => s.Find<Button>("btnSendOrder").Enabled, 20);
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderCheckoutPayForm, 20);

		s.Tap("vCash");
		s.Tap("chkDeposit");
		s.Tap("btnDeposit1000");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderSendNewForm && s.Find<TextView>("lblNumber")?.Text == s.Server.Orders.SingleOrDefault()?.Number.ToString(), 30);

		var order = s.Server.Orders.Single();
		var json = order.Request["order"];
		Assert.False(order.IsSelfService);
		Assert.Equal(12.5m, order.Sum);
		Assert.Equal(street, (string)json["address"]["street"]);
		Assert.Equal("7", (string)json["address"]["home"]);
		Assert.StartsWith(when.ToString("yyyy-MM-dd HH:mm:ss"), (string)json["date"]);
		Assert.Equal("Иван", (string)order.Request["customer"]["name"]);
		Assert.Equal("+375447654321", (string)json["phone"]);
		Assert.Equal(2, (int)json["personsCount"]);
		Assert.Equal("CASH", (string)json["paymentItems"].Single()["paymentType"]["code"]);
		Assert.Equal("Код домофона 12. Подготовить сдачу с 50 руб", (string)json["comment"]);

		// The order is in the app's history, and the basket is empty.
		s.WaitFor(() => DatabaseHelper.GetHistoryListAsync().GetAwaiter().GetResult().Any(h => h.OrderInfo?.Number == order.Number.ToString()), 20);
		Assert.Equal(0, Device.Invoke(() => AppSettings.BasketCount));
		s.Tap("btnGoOrder");
		s.WaitFor(() => s.Top is HistoryForm && s.Screen.Contains(order.Number.ToString()), 20);
	}

	/// <summary>sendOrderAsync off: OrderSendForm sends the order itself; "К заказу" opens it.</summary>
	[Fact]
	public void DeliveryNowThroughTheInAppSendGoesToTheOrder()
	{
		using var s = AppSession.Start(setup: st => st.Config["sendOrderAsync"] = false);
		ToDeliveryPayment(s);
		s.Tap("vCash");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderSendForm && s.Server.Orders.Count == 1, 30);
		var number = s.Server.Orders.Single().Number.ToString();
		s.WaitFor(() => s.Screen.Contains("Ожидайте курьера в течение 1 ч"), 30);
		s.Tap("btnGoOrder");
		s.WaitFor(() => s.Top is HistoryForm && s.Screen.Contains(number), 20);
	}
}

/// <summary>Job 6: the order type chosen first (config orderTypeRequired), in OrderTypeForm over the menu.</summary>
public class OrderTypeTests
{
	[Fact]
	public void EatInChosenBeforeTheMenuIsTheCheckoutsType()
	{
		using var s = AppSession.Start(setup: st => st.Config["orderTypeRequired"] = true);
		s.WaitFor(() => s.Find<Android.Views.View>("btnSelfInside") != null, 30);
		s.Tap("btnSelfInside");
		s.WaitFor(() => s.Top is TerminalListForm && s.Find<ListView>("lvTerminal")?.Adapter?.Count > 0);
		s.TapItem("lvTerminal", 0);
		PaymentTests.TapShown(s, "btnOk");
		s.WaitFor(() => s.Top is GroupListForm && s.Find<Android.Views.View>("vBase") == null, 20);
		Assert.Equal(OrderTypeEnum.SelfInside, Device.Invoke(() => AppSettings.OrderTypeActive));

		CheckoutTests.ToCheckout(s);
		// The type is fixed: no switcher; the restaurant chosen is the place, its table number asked.
		Assert.Equal(Android.Views.ViewStates.Gone, s.Find<Android.Views.View>("vDeliveryType").Visibility);
		s.Type("eBookTable", "5");
		s.WaitFor(() => s.Find<Button>("btnSendOrder").Enabled, 20);
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderCheckoutPayForm, 20);
		s.Tap("vCash");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Server.Orders.Count == 1, 30);
		var order = s.Server.Orders.Single();
		Assert.True((bool)order.Request["isSelfInside"]);
		Assert.True(order.IsSelfService);
		Assert.Equal((string)s.Server.Terminals[0]["id"], order.TerminalId, ignoreCase: true);
		Assert.Contains("№ стола 5", (string)order.Request["order"]["comment"]);
	}
}

/// <summary>
/// The server's check refuses an order (delivery zone, minimum sum, working hours, stop list): the
/// app shows the message it has for each, on the screen where the refusal comes back.
/// </summary>
public class OrderRejectionTests
{
	static void SetHours(ServerState st, Action<JObject> change)
	{
		lock (st.Sync)
			foreach (var hour in st.Terminals.SelectMany(t => t["openingHours"]).OfType<JObject>())
				change(hour);
	}

	[Fact]
	public void AddressOutsideTheZoneIsRefusedOnTheAddressPage()
	{
		// No restaurant delivers to the city.
		using var s = AppSession.Start(setup: st => { foreach (var t in st.Terminals) { t["cityIdList"] = new JArray(); t["regionList"] = new JArray(); } });
		CheckoutTests.ToCheckout(s);
		CheckoutTests.NewAddress(s, "3", accepted: false);
		s.WaitFor(() => s.Screen.Contains("Заказ не может быть доставлен по указанному адресу"), 20);
		Assert.True(s.Top is AddressListForm);
	}

	[Fact]
	public void BelowMinimumSumStaysOnCheckout()
	{
		using var s = AppSession.Start(setup: st => SetHours(st, h => h["minSum"] = 20));
		CheckoutTests.ToCheckout(s);
		CheckoutTests.NewAddress(s, "3");
		s.WaitFor(() => s.Find<Button>("btnSendOrder").Enabled, 20);
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Screen.Contains("Минимальная сумма заказа на доставку 20.00 руб."), 20);
		Assert.True(s.Top is OrderCheckoutForm);
		Assert.Empty(s.Server.Orders);
	}

	[Fact]
	public void ClosedHoursAreCheckedOnTheDevice()
	{
		// Open 10:00-22:00; the config asks the app to check the hours itself before sending.
		using var s = AppSession.Start(setup: st =>
		{
			st.Config["checkWorkTimeBeforeSend"] = true;
			st.Config["orderDateIsChange"] = true;
			SetHours(st, h => { h["allDay"] = false; h["from"] = 600; h["to"] = 1320; });
		});
		CheckoutTests.ToCheckout(s);
		CheckoutTests.NewAddress(s, "3");
		CheckoutTests.OrderAt(s, DateTime.Today.AddDays(1).AddHours(23));
		s.WaitFor(() => s.Find<Button>("btnSendOrder").Enabled, 20);
		s.Tap("btnSendOrder");
		s.WaitFor(() => Device.Toasts.Contains("К сожалению в указанное время заведение не работает"));
		Assert.True(s.Top is OrderCheckoutForm);
	}

	[Fact]
	public void StopListedMeanwhileRefusedOnSend()
	{
		using var s = AppSession.Start();
		CheckoutTests.ToDeliveryPayment(s);
		// The pizza runs out at every restaurant while the customer chooses how to pay.
		lock (s.Server.Sync)
		{
			var id = (string)((JArray)s.Server.Nomenclature["productList"]).First(p => (string)p["name"] == "Маргарита")["id"];
			foreach (var t in s.Server.Terminals)
				s.Server.StopList.Add(new JObject { ["terminalId"] = t["id"], ["productId"] = id, ["balance"] = 0 });
		}
		s.Tap("vCash");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Screen.Contains("«Маргарита» закончился в ресторане"), 20);
		Assert.True(s.Top is OrderCheckoutPayForm);
		Assert.Empty(s.Server.Orders);
	}

	[Fact]
	public void ClosedMeanwhileInTheInAppSendShowsItsMessage()
	{
		// sendOrderAsync off: the order goes through OrderSendForm, which words a working-hours refusal itself.
		using var s = AppSession.Start(setup: st => st.Config["sendOrderAsync"] = false);
		CheckoutTests.ToDeliveryPayment(s);
		SetHours(s.Server, h => h["closed"] = true);
		s.Tap("vCash");
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Screen.Contains("К сожалению заведение уже закрыто. Доставка невозможна"), 20);
		Assert.True(s.Top is OrderCheckoutPayForm);
		Assert.Empty(s.Server.Orders);
	}
}
