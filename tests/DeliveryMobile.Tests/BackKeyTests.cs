using Android.StandIn;

namespace DeliveryMobile.Tests;

/// <summary>The back key inside a tab steps back in that tab; at the tab's root it asks before leaving.</summary>
public class BackKeyTests
{
	[Fact]
	public void BackInsideProfileTab_ReturnsToItsMenu_ThenAsksBeforeExit()
	{
		using var s = AppSession.Start();
		ProfileTests.LogIn(s, "Анна");
		s.TapItem("lvMenu", HistoryTests.MenuPosition(s, ProfileItemEnum.History));
		s.WaitFor(() => s.Top is HistoryListForm);

		s.Back();
		s.WaitFor(() => s.Top is MenuForm);
		Assert.DoesNotContain("Нажмите ещё раз для выхода", Device.Toasts);

		s.Back();
		s.WaitFor(() => Device.Toasts.Contains("Нажмите ещё раз для выхода"));
		Assert.IsType<MenuForm>(s.Top);
	}
}
