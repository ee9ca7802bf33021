/*
 * Starts the app from a fresh AppSession against the test server and checks each way the start can
 * go. It covers a normal load with the region prompt, update offers set in the server config, a
 * relaunch after the city list changed, and a server that is down at first. Tabs cuts the screen
 * dump at the tab widget, so title checks see only the tab bar. The data checks compare the
 * server's nomenclature, cities and payment types with what DatabaseHelper reads back.
 */
using Android.StandIn;
using Android.Widget;
using Newtonsoft.Json.Linq;

namespace DeliveryMobile.Tests;

// The start: StartForm loads the server's data into the app's storage, asks for the region, then shows
// TabHostForm with the tabs the config names.
public class StartTests
{
	static string Tabs(AppSession s)
	{
		var screen = s.Screen;
		// IndexOf gives -1 when the dump holds no tab widget, and Substring(-1) then throws
		// ArgumentOutOfRangeException, so this is called only after the tabs are on screen.
		return screen.Substring(screen.IndexOf("TabWidget tabs"));
	}

	[Fact]
	public async Task Start_LoadsData_AsksRegion_ShowsTabs()
	{
		using var s = AppSession.Start(pickRegion: false);
		s.WaitFor(() => s.Find<LinearLayout>("vContent") != null, 30);
		Assert.Contains("Выберите регион", s.Screen);
		Assert.Contains("\"Брест\"", s.Screen);

		s.TapItem("vContent", 1);
		s.WaitFor(() => s.Top is GroupListForm, 30);
		Assert.Equal("Брест", AppSettings.Region);
		var tabs = Tabs(s);
		foreach (var title in new[] { "Меню", "Профиль", "Корзина", "Контакты" })
			Assert.Contains($"\"{title}\"", tabs);

		var menu = s.Server.Nomenclature;
		var groups = await DatabaseHelper.GetGroupListAsync();
		// Both sides are sorted before comparing, so the order the app stores groups in does not
		// matter, only the names and how often each occurs.
		Assert.Equal(menu["groupList"].Select(g => (string)g["name"]).OrderBy(n => n), groups.Select(g => g.Name).OrderBy(n => n));
		foreach (var p in menu["productList"])
			Assert.Equal((string)p["name"], (await DatabaseHelper.GetProductAsync((Guid)p["id"]))?.Name);
		Assert.Equal(s.Server.Cities.Count, (await DatabaseHelper.GetCityListAsync()).Count);
		Assert.Equal(s.Server.PaymentTypes.Count, (await DatabaseHelper.GetPaymentTypeListAsync()).Count);
		Assert.True(AppSettings.DbIsInit);
	}

	// The app comes from the store: a newer build in the config is offered before the data loads.
	[Fact]
	public void NewerBuild_RecommendedUpdateCanBePutOff_RequiredOneOnlyOpensTheStore()
	{
		// Each session sets a build number in the config that is higher than the app's own build.
		// The recommended threshold offers btnCancel to put the update off, while the required one
		// offers only btnOk.
		using (var s = AppSession.Start(pickRegion: false, setup: st => st.Config["updateMinBuildAndroidRecommended"] = 99999))
		{
			s.WaitFor(() => s.Find<Button>("btnCancel") != null, 30);
			Assert.Contains("\"Обновление\"", s.Screen);
			s.Tap("btnCancel");
			s.WaitFor(() => s.Find<LinearLayout>("vContent") != null, 30);
		}

		using (var s = AppSession.Start(pickRegion: false, setup: st => st.Config["updateMinBuildAndroid"] = 99999))
		{
			s.WaitFor(() => s.Find<Button>("btnOk") != null, 30);
			Assert.DoesNotContain("btnCancel", s.Screen);
			s.Tap("btnOk");
			s.WaitFor(() => Device.ExternalIntents.Any(i => i.Data?.ToString() == (string)s.Server.Config["updateLinkAndroid"]));
			Assert.IsType<StartForm>(s.Top);
		}
	}

	// A newer city list that still holds the chosen region keeps it: the next start goes on to the tabs.
	[Fact]
	public void NewerCityList_KeepsTheChosenRegion()
	{
		using var s = AppSession.Start(setup: st => st.Config["configDownloadGap"] = 0);
		var region = AppSettings.Region;
		var tabHost = Device.TopActivity;
		s.Server.BumpRevision("cityList");

		HousekeepingTests.Relaunch();
		// The wait ends either on a new TabHostForm, different from the one saved before the
		// relaunch, or on the region list. The next assertion then tells which of the two came.
		s.WaitFor(() => Device.TopActivity is TabHostForm && Device.TopActivity != tabHost || s.Find<LinearLayout>("vContent") != null, 30);
		Assert.IsType<TabHostForm>(Device.TopActivity);
		Assert.Equal(region, AppSettings.Region);
	}

	[Fact]
	public void ServerDown_ShowsRetry_RetryAfterServerUp_ReachesConfiguredTabs()
	{
		using var s = AppSession.Start(pickRegion: false, serverUp: false);
		s.WaitFor(() => s.Find<Button>("btnOk") != null, 30);
		Assert.Contains("Запуск приложения", s.Screen);
		Assert.IsType<StartForm>(s.Top);

		s.StartServer();
		// The tab list is changed after the server starts and before the retry tap, so the config
		// fetched on retry names only the menu and basket tabs.
		s.Server.Config["tabList"] = new JArray("menu", "basket");
		s.Tap("btnOk");
		s.WaitFor(() => s.Find<LinearLayout>("vContent") != null, 30);
		s.TapItem("vContent", 0);
		s.WaitFor(() => s.Top is GroupListForm, 30);

		var tabs = Tabs(s);
		Assert.Contains("\"Меню\"", tabs);
		Assert.Contains("\"Корзина\"", tabs);
		Assert.DoesNotContain("\"Профиль\"", tabs);
	}
}
