using Android.Net;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace DeliveryMobile.Tests;

/// <summary>Job 13: reviews of an order, of the service after an order, and the list of reviews.</summary>
public class ReviewTests
{
	/// <summary>A finished order of the logged-in customer, open in HistoryForm.</summary>
	static DeliveryServer.Order OpenFinishedOrder(AppSession s)
	{
		ProfileTests.LogIn(s, "Анна");
		var order = HistoryTests.OrderInHistory(s, TimeSpan.FromHours(2));
		s.Tap("vCard");
		s.WaitFor(() => s.Top is HistoryForm && s.Find<View>("btnFeedback")?.Visibility == ViewStates.Visible, 20);
		return order;
	}

	/// <summary>
	/// Taps the like (0) or dislike (1) face in the survey's row at this position, as a user finds it on the
	/// screen (the faces have no ids): each group's header, then each question's text and its row of two faces,
	/// so the first question's faces are at 2 and the second's, under the next header, at 5.
	/// </summary>
	static void TapFace(AppSession s, int row, int face) => s.TapItem("vSurveyList", row, face);

	[Fact]
	public void ReviewOfOrderFromHistory()
	{
		using var s = AppSession.Start();
		var order = OpenFinishedOrder(s);

		s.Tap("btnFeedback");
		s.WaitFor(() => s.Top is ReviewOrderForm && s.Screen.Contains("Вкусно ли было?"), 20);
		TapFace(s, 2, 0);
		TapFace(s, 5, 1);
		s.Tap("imgRate4");
		s.Type("eComment", "Всё вкусно");
		s.Tap("btnSend");

		s.WaitFor(() => s.Top is HistoryForm, 20);
		var review = s.Server.Reviews.Single();
		Assert.Equal(order.ExternalId, (Guid)review["orderId"]);
		Assert.Equal(4, (int)review["rate"]);
		Assert.Equal("Всё вкусно", (string)review["comment"]);
		Assert.Equal(new[] { 100, 0 }, review["marks"].Select(m => (int)m["mark"]));
		// The sent review is kept with the order: no second review of it.
		s.WaitFor(() => s.Find<View>("btnFeedback")?.Visibility != ViewStates.Visible);
		Assert.True(DatabaseHelper.GetHistoryListAsync().GetAwaiter().GetResult().Single().Opinion.IsSend);
	}

	[Fact]
	public void ReviewListAndNewReviewFromIt()
	{
		using var s = AppSession.Start();
		ProfileTests.LogIn(s, "Анна");
		s.TapItem("lvMenu", HistoryTests.MenuPosition(s, "review"));
		s.WaitFor(() => s.Top is ReviewListForm && s.Find<View>("TextViewEmptyList")?.Visibility == ViewStates.Visible, 20);

		s.Tap("ReviewListFormButtonCreate");
		s.WaitFor(() => s.Top is ReviewForm);
		s.Tap("imgRate5");
		s.Type("eText", "Быстро привезли");
		s.Tap("btnSend");
		s.WaitFor(() => s.Top is ReviewListForm, 20);
		Assert.Contains("Ваш отзыв принят. Спасибо", Device.Toasts);

		s.Tap("TopBarButtonRefresh");
		s.WaitFor(() => s.Find<ListView>("ReviewListFormListView")?.Adapter?.Count == 1, 20);
		var screen = s.Screen;
		Assert.Contains("Анна", screen);
		Assert.Contains("Быстро привезли", screen);
		Assert.Contains(s.Server.Now.ToString("dd.MM.yyyy"), screen);
		Assert.Equal(5, (int)s.Server.Reviews.Single()["rate"]);
	}

	/// <summary>An order sent (pickup, cash) with the config's feedback prompt on: the prompt shows on OrderSendNewForm.</summary>
	static AppSession SendOrderWithFeedbackPrompt()
	{
		var s = AppSession.Start(setup: st => st.Config["feedbackAfterOrderSendPause"] = 1);
		// A product in the basket as the menu's quick add puts it there (ProductListForm's basket button).
		Device.Post(async () =>
		{
			await BasketForm.AddBasketAsync(null, await DatabaseHelper.GetProductAsync("001"));
			AppDelegate.Sender.RaiseEventChangeBasket();
		});
		s.WaitFor(() => AppSettings.BasketCount > 0);
		ProfileTests.LogIn(s, "Анна");
		PaymentTests.ToPaymentScreen(s);
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderSendNewForm && s.Find<Button>("btnOkMultiple") != null, 30);
		Assert.Contains("Оцените наше приложение", s.Screen);
		return s;
	}

	[Fact]
	public void ReviewAfterOrderThenStorePrompt()
	{
		using var s = SendOrderWithFeedbackPrompt();
		s.Tap("btnOkMultiple");
		s.WaitFor(() => s.Top is ReviewForm);
		s.Tap("imgRate5");
		s.Type("eText", "Удобно заказывать");
		s.Tap("btnSend");

		s.WaitFor(() => s.Top is OrderSendNewForm && s.Screen.Contains("Оставьте отзыв в Google Play"), 20);
		var review = s.Server.Reviews.Single();
		Assert.Equal(5, (int)review["rate"]);
		Assert.Equal("Удобно заказывать", (string)review["text"]);
		Assert.Equal("Анна", (string)review["name"]);
		Assert.True(AppSettings.IsFeedbackAfterOrderSend);
	}

	[Fact]
	public void ReviewOfOrderNeedsAnAnswerAndIsKeptWhenOffline()
	{
		using var s = AppSession.Start();
		OpenFinishedOrder(s);
		s.Tap("btnFeedback");
		s.WaitFor(() => s.Top is ReviewOrderForm && s.Screen.Contains("Вкусно ли было?"), 20);

		// Stars and a comment are not enough: one question must be answered.
		s.Tap("imgRate3");
		s.Type("eComment", "Холодная пицца");
		s.Tap("btnSend");
		s.WaitFor(() => Device.Toasts.Contains("Необходимо ответить на один из вопросов"));
		// A like then a dislike of the same question: the dislike replaces the like.
		TapFace(s, 2, 0);
		TapFace(s, 2, 1);

		ConnectivityManager.DeviceOnline = false;
		try
		{
			s.Tap("btnSend");
			s.WaitFor(() => Device.Toasts.Contains("Отсутствует подключение"));
		}
		finally { ConnectivityManager.DeviceOnline = true; }
		Assert.True(s.Top is ReviewOrderForm);
		Assert.Empty(s.Server.Reviews);
		var kept = DatabaseHelper.GetHistoryListAsync().GetAwaiter().GetResult().Single().Opinion;
		Assert.False(kept.IsSend);
		Assert.Equal(("Холодная пицца", 3), (kept.Comment, kept.Rate));

		s.Tap("btnSend");
		s.WaitFor(() => s.Top is HistoryForm, 20);
		var review = s.Server.Reviews.Single();
		Assert.Equal(0, (int)review["marks"].Single()["mark"]);
		Assert.Equal(3, (int)review["rate"]);
	}

	[Fact]
	public void ReviewNeedsTextAndNetworkButNoStars()
	{
		using var s = AppSession.Start();
		NewsTests.OpenProfileItem(s, "review");
		s.WaitFor(() => s.Top is ReviewListForm);
		s.Tap("ReviewListFormButtonCreate");
		s.WaitFor(() => s.Top is ReviewForm);

		s.Type("eText", "   ");
		s.Tap("btnSend");
		s.WaitFor(() => Device.Toasts.Contains("Необходимо ввести текст отзыва"));
		Assert.True(Device.Invoke(() => ViewActions.Clear(Device.FindView("eText"))));
		s.Type("eText", "Без звёзд");
		ConnectivityManager.DeviceOnline = false;
		try
		{
			s.Tap("btnSend");
			s.WaitFor(() => Device.Toasts.Contains("Отсутствует подключение"));
		}
		finally { ConnectivityManager.DeviceOnline = true; }
		Assert.True(s.Top is ReviewForm);
		Assert.Empty(s.Server.Reviews);

		// Tapping the chosen star again takes one star off: 5, then 4, then 0 stars after the first star twice.
		s.Tap("imgRate5");
		s.Tap("imgRate1");
		s.Tap("imgRate1");
		s.Tap("btnSend");
		s.WaitFor(() => s.Top is ReviewListForm, 20);
		var review = s.Server.Reviews.Single();
		Assert.Equal(0, (int)review["rate"]);
		Assert.Equal("Без звёзд", (string)review["text"]);
	}

	[Fact]
	public void LowRatingAfterOrderGetsNoStorePrompt()
	{
		using var s = SendOrderWithFeedbackPrompt();
		s.Tap("btnOkMultiple");
		s.WaitFor(() => s.Top is ReviewForm);
		s.Tap("imgRate3");
		s.Type("eText", "Долго ждали");
		s.Tap("btnSend");
		s.WaitFor(() => s.Top is OrderSendNewForm && s.Server.Reviews.Count == 1, 20);
		s.Wait(2);
		Assert.Empty(Device.Dialogs);
		Assert.Equal(3, (int)s.Server.Reviews.Single()["rate"]);
		// Rated: the prompt is not offered after the next orders.
		Assert.True(AppSettings.IsFeedbackAfterOrderSend);
	}
}
