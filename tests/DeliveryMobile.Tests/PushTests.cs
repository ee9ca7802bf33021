using Android.StandIn;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile.Tests;

/// <summary>
/// Job 16: a push delivered by the device reaches the messaging service (a notification) and the
/// receiver (the inbox in the app's storage); its tap routes through TabHostForm to the screen of its
/// type, whether the app runs or not.
/// </summary>
public class PushTests
{
	/// <summary>
	/// The newest notification whose extras carry this title, or null when none with it was shown.
	/// </summary>
	static Android.App.Notification Shown(string title) => Device.Notifications.LastOrDefault(n => n.Extras.GetString("android.title") == title);

	internal static void TapNotification(string title)
	{
		Shown(title).ContentIntent.Send();
		// Lets the activities that the intent starts finish coming up before the caller checks the
		// screen.
		Device.RunUntilIdle();
	}

	[Fact]
	public async Task NewsPush_IsStored_ItsTapOpensTheInboxAndTheLink()
	{
		using var s = AppSession.Start();
		s.Push("type=news", "id=" + Guid.NewGuid(), "title=Акция", "body=Пицца_в_подарок", "url=https://example.com/promo");

		Assert.Equal("Пицца_в_подарок", Shown("Акция").Extras.GetString("android.text"));
		var stored = Assert.Single(await DatabaseHelper.GetMessageListAsync());
		Assert.Equal(("news", "Акция", "https://example.com/promo"), (stored.Type, stored.Title, stored.Url));

		TapNotification("Акция");
		// The tap lands in the inbox, which asks before opening the message's link and quotes its
		// body.
		s.WaitFor(() => s.Top is MessageListForm && s.Screen.Contains("Открыть ссылку?"));
		Assert.Contains("\"Пицца_в_подарок\"", s.Screen);
		s.Tap("btnOk");
		Assert.Equal("https://example.com/promo", Device.ExternalIntents.Last().Data.ToString());
		s.WaitFor(() => s.Find<TextView>("lblMessageTitle")?.Text == "Акция");
		Assert.Contains("tbMessageNews [x] \"Новости\"", s.Screen);
	}

	[Fact]
	public void TwoTaggedPushes_TheOlderTapOpensItsOwnLink()
	{
		using var s = AppSession.Start();
		s.Push("type=news", "id=" + Guid.NewGuid(), "tag=first", "title=Первая", "body=Текст_1", "url=https://example.com/1");
		s.Push("type=news", "id=" + Guid.NewGuid(), "tag=second", "title=Вторая", "body=Текст_2", "url=https://example.com/2");

		// The older notification is tapped, so its intent must still carry its own message and not
		// the later one's.
		TapNotification("Первая");
		s.WaitFor(() => s.Top is MessageListForm && s.Screen.Contains("Открыть ссылку?"));
		Assert.Equal("Текст_1", s.Find<TextView>("lblMessage").Text);
	}

	[Fact]
	public void OrderPush_AppClosed_TapStartsTheAppAndOpensThatOrder()
	{
		using var s = AppSession.Start();
		ProfileTests.LogIn(s, "Анна");
		var order = HistoryTests.OrderInHistory(s);
		// Backs out of at most six screens until no activity is left, so the app is closed when
		// the push arrives.
		for (int i = 0; i < 6 && Device.TopActivity != null; i++)
			s.Back();
		Assert.Null(Device.TopActivity);

		s.Push("type=order", "id=" + Guid.NewGuid(), "orderId=" + order.ExternalId, "orderState=1", "orderStatus=Принят", "title=Заказ", "body=Заказ_принят");
		TapNotification("Заказ");
		s.WaitFor(() => s.Top is HistoryForm, 30);
		s.WaitFor(() => s.Find<TextView>("lblNumber")?.Text == "№ " + order.Number);
		// The tap starts the app through TabHostForm, which then opens the order's HistoryForm.
		Assert.IsType<TabHostForm>(Device.TopActivity);
	}

	[Fact]
	public async Task OrderMessage_InTheInbox_KeepsThePushedStateAndOpensTheOrder()
	{
		using var s = AppSession.Start();
		ProfileTests.LogIn(s, "Анна");
		var order = HistoryTests.OrderInHistory(s);
		s.Server.Clock = () => DateTime.Now.AddHours(1);

		s.Push("type=order", "id=" + Guid.NewGuid(), "orderId=" + order.ExternalId, "orderState=4", "orderStatus=Выдан", "title=Заказ_выдан", "body=Приятного_аппетита");
		var stored = Assert.Single(await DatabaseHelper.GetMessageListAsync());
		// The pushed orderState, 4 here, is stored on the message as Completed; the next push,
		// with 1, adds a second message.
		Assert.Equal(ApiDeliveryWorker.State.Completed, stored.OrderState);
		s.Push("type=order", "id=" + Guid.NewGuid(), "orderId=" + order.ExternalId, "orderState=1", "orderStatus=Принят", "title=Заказ_принят", "body=Готовим");

		s.Tap("lblTitle");
		s.TapItem("lvMenu", HistoryTests.MenuPosition(s, ProfileItemEnum.Message));
		s.WaitFor(() => s.Top is MessageListForm);
		s.Tap("tbMessageNotification");
		s.WaitFor(() => s.Find<ListView>("lvMessage")?.Adapter?.Count == 2);
		// A long press on the newer message (first in the list) deletes it; the list is built anew and the other still opens.
		s.LongTapItem("lvMessage", 0);
		s.WaitFor(() => s.Screen.Contains("\"Удалить\""));
		s.TapItem("vContent", 1);
		s.WaitFor(() => s.Find<ListView>("lvMessage")?.Adapter?.Count == 1);
		Assert.Equal("Заказ_выдан", s.Find<TextView>("lblMessageTitle").Text);
		s.Tap("vMessageCard");
		// The remaining message opens the order showing "Выдан", the state its own push carried.
		s.WaitFor(() => s.Top is HistoryForm && s.Screen.Contains("Выдан"), 20);
		Assert.Contains(order.Number.ToString(), s.Screen);
	}

	[Fact]
	public void BalancePush_RefreshesTheCustomerAndOpensBonusHistory()
	{
		using var s = AppSession.Start();
		ProfileTests.LogIn(s, "Анна");
		var customer = ProfileTests.Customer(s);
		// The balance grows by 50 and a transaction is added under the server's lock, without the
		// app being told; only the push should make the app fetch them.
		lock (s.Server.Sync)
		{
			customer.Balance += 50m;
			customer.Transactions.Add(new DeliveryServer.BonusTransaction { Date = DateTime.Now, Name = "Подарок", Description = "Акция", Sum = 50m });
		}
		s.TapItem("tabs", 0);

		s.Push("type=balance", "id=" + Guid.NewGuid(), "title=Бонусы", "body=Начислено_50");
		TapNotification("Бонусы");
		s.WaitFor(() => s.Top is BonusInfoForm, 20);
		s.WaitFor(() => s.Screen.Contains("Подарок"), 20);
		s.Back();
		// The profile's bonus sum must equal the server's new balance in the app's currency
		// format, which shows the customer was fetched again.
		s.WaitFor(() => s.Top is MenuForm && s.Find<TextView>("lblBonusSum")?.Text == customer.Balance.ToCurrencyStr(false));
	}

	[Fact]
	public void Inbox_DenyingNotifications_TurnsPromoPushesOffOnTheServer()
	{
		using var s = AppSession.Start();
		ProfileTests.LogIn(s, "Анна");
		// The device answers no to the next permission request; finally sets it back so that later
		// sessions are not denied.
		Device.PermissionAnswer = false;
		try
		{
			s.TapItem("lvMenu", HistoryTests.MenuPosition(s, ProfileItemEnum.Message));
			s.WaitFor(() => s.Top is MessageListForm && s.Find<View>("vMessagePermission")?.Visibility == ViewStates.Visible);
			s.Tap("btnMessagePermission");
			// Denying turns the promo setting off both in the app's settings and on the server's
			// customer.
			s.WaitFor(() => !AppSettings.BonusSystem.ShouldReceivePromoActionsInfo, 20);
			Assert.False(ProfileTests.Customer(s).ShouldReceivePromoActionsInfo);
		}
		finally
		{
			Device.PermissionAnswer = true;
		}
	}

	[Fact]
	public async Task Pushes_SameIdStoredOnce_AuthCodeNotShown_MessageWithoutTextNotRouted()
	{
		using var s = AppSession.Start();
		var id = "id=" + Guid.NewGuid();
		s.Push("type=news", id, "title=Новость", "body=Текст");
		s.Push("type=news", id, "title=Новость", "body=Текст");
		// Two pushes with the same id leave one stored message.
		Assert.Single(await DatabaseHelper.GetMessageListAsync());

		string code = null;
		AppDelegate.Sender.OnReceiveAuthConfirmCode += c => code = c;
		int shown = Device.Notifications.Count;
		// An authconfirm push hands its code to OnReceiveAuthConfirmCode and adds no notification.
		s.Push("type=authconfirm", "code=1234", "title=Код", "body=1234");
		Assert.Equal("1234", code);
		Assert.Equal(shown, Device.Notifications.Count);

		// A notification without title and body: its tap leaves the app where it is.
		s.Push("type=news", "id=" + Guid.NewGuid());
		// With no title, Shown can't find this notification, so the newest one is tapped directly.
		Device.Notifications.Last().ContentIntent.Send();
		Device.RunUntilIdle();
		Assert.IsType<GroupListForm>(s.Top);
	}
}
