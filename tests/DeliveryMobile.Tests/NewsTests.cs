/*
 * Drives the news screen from the profile menu against the test server. The first test lists two
 * news, waits for their pictures to load into the rows and the cache, and checks that a tap hands
 * a view intent to the browser. The second empties the server's news, then refills it and
 * refreshes the screen.
 */
using Android.Content;
using Newtonsoft.Json.Linq;
using Android.StandIn;
using Android.Views;
using Android.Widget;
using Square.Picasso;

namespace DeliveryMobile.Tests;

/// <summary>Job 15: the news from the config's other account, with their pictures; a tap opens the news in the browser.</summary>
public class NewsTests
{
	/// <summary>
	/// Opens the profile tab, waits for its menu, then taps the row whose position MenuPosition
	/// finds for the given code; the review tests reach their screen through it too.
	/// </summary>
	internal static void OpenProfileItem(AppSession s, string code)
	{
		s.TapItem("tabs", 1);
		s.WaitFor(() => s.Top is MenuForm);
		s.TapItem("lvMenu", HistoryTests.MenuPosition(s, code));
	}

	[Fact]
	public void NewsListWithPicturesOpensNews()
	{
		using var s = AppSession.Start();
		OpenProfileItem(s, "news");
		s.WaitFor(() => s.Top is NewsListForm && s.Find<ListView>("NewsListFormListView")?.Adapter?.Count == 2, 20);
		Assert.Contains("Открылись в Бресте", s.Screen);
		Assert.Contains("Домашний лимонад и клюквенный морс.", s.Screen);

		// The pictures come down after the list and show in its rows.
		var list = s.Find<ListView>("NewsListFormListView");
		// Runs on the device's UI thread because it reads the list's row views; it passes once the
		// image views of both rows are keys in Picasso's loaded map.
		s.WaitFor(() => Device.Invoke(() => Enumerable.Range(0, 2).All(i => Picasso.LoadedUrls.ContainsKey(list.GetChildAt(i).FindViewById<ImageView>(Resource.Id.imgPhoto)))), 20);
		Assert.True(DatabaseHelper.CheckPhoto("news", new Guid("dddddddd-0000-0000-0000-000000000012")));

		s.TapItem("NewsListFormListView", 1);
		var opened = Device.ExternalIntents.Last();
		Assert.Equal(Intent.ActionView, opened.Action);
		Assert.EndsWith("/pages/news/2", opened.Data.ToString());
		Assert.True(s.Top is NewsListForm);

		s.Tap("TopBarButtonBack");
		s.WaitFor(() => s.Top is MenuForm);
	}

	[Fact]
	public void EmptyNewsThenRefreshWithNewsWithoutPictureOrLink()
	{
		using var s = AppSession.Start();
		JArray saved;
		lock (s.Server.Sync)
		{
			// Copied before Clear, so saved still holds the news to put back later; without the
			// copy it would be the same array, emptied.
			saved = (JArray)s.Server.News.DeepClone();
			s.Server.News.Clear();
		}
		OpenProfileItem(s, "news");
		s.WaitFor(() => s.Top is NewsListForm && s.Find<View>("TextViewEmptyList")?.Visibility == ViewStates.Visible, 20);
		Assert.Equal(ViewStates.Gone, s.Find<View>("NewsListFormListView").Visibility);

		lock (s.Server.Sync)
		{
			s.Server.News.Add(new JObject { ["name"] = "Без картинки", ["date"] = "2024-05-01", ["description"] = "Текст" });
			s.Server.News.Add(saved[0]);
		}
		s.Tap("TopBarButtonRefresh");
		s.WaitFor(() => s.Find<ListView>("NewsListFormListView")?.Adapter?.Count == 2 && s.Find<View>("TextViewEmptyList").Visibility == ViewStates.Gone, 20);
		s.WaitFor(() => DatabaseHelper.CheckPhoto("news", new Guid("dddddddd-0000-0000-0000-000000000011")), 20);
		// Only the news that has a picture has one in the cache; a news without a link opens nothing.
		Assert.Single(Directory.GetFiles(Path.GetDirectoryName(DatabaseHelper.GetPhotoFileName("news", Guid.Empty)), "*_small.png"));
		s.TapItem("NewsListFormListView", 0);
		Assert.Empty(Device.ExternalIntents);
	}
}
