using Android.StandIn;
using Android.Widget;

namespace DeliveryMobile.Tests;

/// <summary>
/// Job 20's housekeeping: the app starts again at StartForm when it comes back from the background
/// after RestartAppTimeout, and an order send cut short by a crash resumes on the next start.
/// </summary>
public class HousekeepingTests
{
	static void Background()
	{
		Device.Home();
		Device.RunUntilIdle();
		Device.Reopen();
		Device.RunUntilIdle();
	}

	[Fact]
	public void BackFromBackground_SameScreenWithinTimeout_StartsAgainAfterIt()
	{
		using var s = AppSession.Start();
		s.TapItem("tabs", 1);
		s.WaitFor(() => s.Top is MenuForm);
		var tabHost = Device.TopActivity;

		Background();
		Assert.Same(tabHost, Device.TopActivity);
		Assert.IsType<MenuForm>(s.Top);

		// The session began more than RestartAppTimeout (60 min by default) ago.
		AppDelegate.SessionStart = DateTime.Now.AddMinutes(-61);
		Background();
		s.WaitFor(() => Device.TopActivity is TabHostForm && Device.TopActivity != tabHost, 30);
		Assert.True(tabHost.IsDestroyed);
		Assert.IsType<GroupListForm>(s.Top);
		Assert.True((DateTime.Now - AppDelegate.SessionStart).TotalMinutes < 1);
	}

	/// <summary>Started with the config's crash restore on, region picked; a server clock in working hours.</summary>
	static AppSession StartWithCrashRestore()
	{
		var s = AppSession.Start(pickRegion: false, serverUp: false);
		s.WaitFor(() => s.Find<Button>("btnOk") != null, 30);
		s.StartServer();
		s.Server.Config["orderSendCrashRestore"] = true;
		s.Server.Clock = () => DateTime.Today.AddHours(13);
		s.Tap("btnOk");
		s.WaitFor(() => s.Find<LinearLayout>("vContent") != null, 30);
		s.TapItem("vContent", 0);
		s.WaitFor(() => Device.TopActivity is TabHostForm, 30);
		return s;
	}

	/// <summary>A pickup order of one product, as the checkout prepares it.</summary>
	static async Task<OrderRequest> PickupOrder(string paymentTypeCode)
	{
		var product = await DatabaseHelper.GetProductAsync("001");
		var request = await new CreateOrderHelper
		{
			Phone = "+375291112233",
			Name = "Олег",
			IsSelfService = true,
			Terminal = (await DatabaseHelper.GetTerminalListAsync()).First(),
			PaymentTypeCode = paymentTypeCode,
			PersonsCount = 1,
			BasketList = new List<Basket> { new Basket { Product = product, Count = 1, Sum = product.Price } },
		}.PrepareOrderRequestAsync();
		request.Order.ExternalId = Guid.NewGuid();
		return request;
	}

	// The app's process starts again (same data folder).
	internal static void Relaunch()
	{
		Device.Start(typeof(StartForm).Assembly, Device.DataDir);
		Device.Launch();
	}

	[Fact]
	public async Task OrderSendCutShortByACrash_ResumesOnTheNextStart()
	{
		using var s = StartWithCrashRestore();
		// Where the order send was when the process died: the order reached the server and its
		// request was saved; the answer with its number never came.
		var request = await PickupOrder("CASH");
		Assert.Equal(ApiDeliveryWorker.ErrorCode.Success, (await ApiDeliveryWorker.CreateOrder2Async(request)).ErrorCode);
		AppSettings.OrderSendSavedState = new AppSettings.OrderSendSavedStateType { OrderRequest = request };

		Relaunch();
		s.WaitFor(() => s.Top is OrderSendNewForm, 30);
		var number = s.Server.Orders.Single(o => o.ExternalId == request.Order.ExternalId).Number;
		s.WaitFor(() => s.Find<TextView>("lblNumber")?.Text?.Contains(number.ToString()) == true, 20);
		Assert.Null(AppSettings.OrderSendSavedState);
	}

	[Fact]
	public async Task OnlinePaymentCutShortByACrash_ResumesAndGoesOnWhenPaid()
	{
		using var s = StartWithCrashRestore();
		// The payment was registered with the provider and saved; then the process died.
		var request = await PickupOrder((string)s.Server.Config["onlinePayTypeCode"]);
		await ApiOnlinePayWorker.RegisterAsync(request.Order.ExternalId.Value, request, false, null, OnlinePaySubtypeEnum.BankCard, null);
		AppSettings.OnlinePaySavedState = new AppSettings.OnlinePaySavedStateType { OrderRequest = request };

		Relaunch();
		s.WaitFor(() => s.Top is OnlinePayForm, 30);
		Assert.True(s.Server.MarkPaid(request.Order.ExternalId.ToString()));
		s.WaitFor(() => s.Top is OrderSendNewForm, 30);
		Assert.Null(AppSettings.OnlinePaySavedState);
		int number = 0;
		s.WaitFor(() => { lock (s.Server.Sync) return (number = s.Server.Orders.FirstOrDefault(o => o.ExternalId == request.Order.ExternalId)?.Number ?? 0) > 0; }, 20);
		s.WaitFor(() => s.Find<TextView>("lblNumber")?.Text?.Contains(number.ToString()) == true, 20);
	}
}
