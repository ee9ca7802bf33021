using Android.Widget;
using DeliveryServer;

namespace DeliveryMobile.Tests;

/// <summary>Job 11: the profile's order history and one order.</summary>
public class HistoryTests
{
	[Fact]
	public void HistoryListOpensOneOrder()
	{
		using var s = AppSession.Start();
		ProfileTests.LogIn(s, "Анна");
		var order = OrderInHistory(s);

		s.Tap("vCard");
		s.WaitFor(() => s.Top is HistoryForm, 20);
		s.WaitFor(() => s.Screen.Contains(order.Number.ToString()));
		s.Tap("btnBack");
		s.WaitFor(() => s.Top is HistoryListForm);

		// A long press on the order offers to delete it.
		s.LongTapItem("lvHistory", 0);
		s.WaitFor(() => s.Screen.Contains("\"Удалить\""));
		s.TapItem("vContent", 0);
		s.WaitFor(() => s.Find<ListView>("lvHistory")?.Adapter?.Count == 0);
		Assert.Empty(DatabaseHelper.GetHistoryListAsync().GetAwaiter().GetResult());
	}

	/// <summary>
	/// An order of the logged-in customer made at the restaurant (placed that long ago), brought into the
	/// app's history by the history list's refresh (the archive download).
	/// </summary>
	internal static DeliveryServer.Order OrderInHistory(AppSession s, TimeSpan age = default)
	{
		DeliveryServer.Order order;
		lock (s.Server.Sync)
		{
			var code = s.Server.CreateCheckinOrder(700m);
			order = s.Server.Orders.Single(o => o.ShortCode == code);
			order.CustomerPhone = ServerState.Digits(ProfileTests.Phone);
			order.Created -= age;
			// as an order sent from the app carries them (the server leaves them null for waiter orders)
			order.Request["isSelfInside"] = false;
			order.Request["noCall"] = false;
		}
		s.TapItem("lvMenu", MenuPosition(s, ProfileItemEnum.History));
		s.WaitFor(() => s.Top is HistoryListForm);
		s.Tap("btnRefresh");
		s.WaitFor(() => s.Find<ListView>("lvHistory")?.Adapter?.Count == 1, 20);
		return order;
	}

	/// <summary>The row of the profile menu that opens the given section.</summary>
	internal static int MenuPosition(AppSession s, string code)
	{
		s.WaitFor(() => s.Find<ListView>("lvMenu")?.Adapter is MenuListAdapter);
		var adapter = (MenuListAdapter)s.Find<ListView>("lvMenu").Adapter;
		return Enumerable.Range(0, adapter.Count).First(i => adapter[i].Code == code);
	}
}
