/*
 * Book-table tests: each logs in, opens BookTableForm from the profile menu, sets date and time
 * through PickDateTime and taps btnBook; the first checks each field of the booking the server
 * stores, the second a time less than an hour ahead, the third the server's refusal.
 */
using Android.StandIn;
using Android.Widget;

namespace DeliveryMobile.Tests;

/// <summary>Job 14: book a table at a restaurant for a date, a time and a number of guests.</summary>
public class BookTableTests
{
	static void OpenBookTable(AppSession s)
	{
		ProfileTests.LogIn(s, "Анна");
		s.TapItem("lvMenu", HistoryTests.MenuPosition(s, ProfileItemEnum.BookTable));
		s.WaitFor(() => s.Top is BookTableForm);
	}

	/// <summary>The date and time dialogs, their pickers turned to the given values.</summary>
	static void PickDateTime(AppSession s, DateTime when)
	{
		s.Tap("btnDate");
		// Sets the picker directly on the UI thread; the lambda returns true so Invoke yields a
		// bool for the assert, and ButtonOk then hands the value to the form.
		Assert.True(Device.Invoke(() => { ((DatePicker)Device.FindView("datePicker")).DateTime = when.Date; return true; }));
		s.Tap("ButtonOk");
		s.Tap("btnTime");
		Assert.True(Device.Invoke(() => { var p = (TimePicker)Device.FindView("TimePicker"); p.Hour = when.Hour; p.Minute = when.Minute; return true; }));
		s.Tap("ButtonOk");
	}

	[Fact]
	public void BookTableAtRestaurant()
	{
		using var s = AppSession.Start();
		OpenBookTable(s);
		// The first row of lvTerminal is taken to be this server record, whose name, address and
		// id are checked below.
		var terminal = s.Server.Terminals[0];
		s.Tap("btnTerminal");
		s.WaitFor(() => s.Top is TerminalListForm);
		s.TapItem("lvTerminal", 0);
		s.WaitFor(() => s.Screen.Contains("Вы хотите забронировать стол на точке " + terminal["name"]));
		s.Tap("btnOk");
		s.WaitFor(() => s.Top is BookTableForm && s.Find<TextView>("lblTerminalName").Text == (string)terminal["address"]);
		var when = DateTime.Today.AddDays(1).AddHours(19);
		PickDateTime(s, when);
		// Two taps give the 3 persons asserted below, so the count starts at 1.
		s.Tap("btnPlus");
		s.Tap("btnPlus");
		s.Type("eTable", "5");
		s.Type("eComment", "У окна");
		s.Tap("btnBook");
		s.WaitFor(() => s.Screen.Contains("Ваша заявка на бронь стола принята"), 20);
		var booking = s.Server.Bookings.Single();
		Assert.Equal((string)terminal["id"], (string)booking["terminalId"], ignoreCase: true);
		// The server gets local time as text; tomorrow at 19:00 is far enough ahead to pass the
		// one-hour rule.
		Assert.Equal(when.ToString("yyyy-MM-dd HH:mm:ss"), (string)booking["date"]);
		Assert.Equal(3, (int)booking["person"]);
		Assert.Equal("Анна", (string)booking["name"]);
		Assert.Equal(ProfileTests.Phone, (string)booking["phone"]);
		Assert.Equal("5", (string)booking["table"]);
		Assert.Equal("У окна", (string)booking["comment"]);
		s.Tap("btnOk");
		s.WaitFor(() => s.Top is MenuForm);
	}

	[Fact]
	public void TooEarlyTimeIsMovedToTheNearestAllowed()
	{
		using var s = AppSession.Start();
		OpenBookTable(s);
		// The restaurant takes bookings from an hour ahead: now is too early.
		var now = DateTime.Now;
		PickDateTime(s, now);
		s.Tap("btnBook");
		s.WaitFor(() => s.Screen.Contains("К сожаление, выбранное время недоступно. Ближайшее доступное время"));
		Assert.Empty(s.Server.Bookings);
		s.Tap("btnOk");
		// After OK the time button shows the moved time, which the retry books.
		var time = s.Find<Button>("btnTime").Text;
		Assert.NotEqual(now.ToString("HH:mm"), time);

		s.Tap("btnBook");
		s.WaitFor(() => s.Screen.Contains("Ваша заявка на бронь стола принята"), 20);
		// For example, now 14:07:30 plus an hour is 15:07:30, rounded up to 15:10, inside the 59
		// to 66 minute window.
		var booked = DateTime.ParseExact((string)s.Server.Bookings.Single()["date"], "yyyy-MM-dd HH:mm:ss", null);
		Assert.Equal(time, booked.ToString("HH:mm"));
		// the app counts in whole minutes, rounded up to 5
		Assert.InRange(booked, now.AddMinutes(59), now.AddMinutes(66));
	}

	[Fact]
	public void ServerRefusalShowsItsMessageAndOffersACall()
	{
		using var s = AppSession.Start();
		OpenBookTable(s);
		// The restaurant stopped taking bookings after the app loaded its list.
		lock (s.Server.Sync)
			s.Server.Terminals[0]["isBookProhibited"] = true;
		// Tomorrow evening passes the time rule, so only the server's flag can refuse.
		PickDateTime(s, DateTime.Today.AddDays(1).AddHours(19));
		s.Tap("btnBook");
		s.WaitFor(() => s.Screen.Contains("В этом ресторане бронирование столов недоступно"), 20);
		Assert.Contains("\"Позвонить\"", s.Screen);
		Assert.Empty(s.Server.Bookings);
		s.Tap("btnOk");
		// The refusal leaves the form open for another try.
		Assert.True(s.Top is BookTableForm);
	}
}
