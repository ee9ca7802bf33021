using Android.Views;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json.Linq;

namespace DeliveryMobile.Tests;

/// <summary>The tabs the config may choose: the loyalty home tab and the contacts page in a WebView.</summary>
public class TabsTests
{
	[Fact]
	public void LoyaltyHomeAndWebContactsTabs()
	{
		using var s = AppSession.Start(setup: st => st.Config["tabList"] = new JArray("loyality", "profile", "basket", "aboutweb"));
		// The first tab is the loyalty home: not logged in, it offers the login.
		s.WaitFor(() => s.Top is LoyaltyForm && s.Find<Button>("btnLogin")?.Visibility == ViewStates.Visible);
		Assert.Equal((string)s.Server.Config["bonusDescription"], s.Find<TextView>("lblBonusDescription").Text);

		ProfileTests.LogIn(s, "Анна");
		s.TapItem("tabs", 0);
		s.WaitFor(() => s.Top is LoyaltyForm && s.Find<View>("vProfile")?.Visibility == ViewStates.Visible);
		Assert.Equal("Анна", s.Find<TextView>("lblName").Text);
		Assert.Equal("100,00", s.Find<TextView>("lblBonusSum").Text);
		Assert.NotEqual(ViewStates.Visible, s.Find<Button>("btnLogin").Visibility);

		s.TapItem("tabs", 3);
		s.WaitFor(() => s.Top is AboutWebForm && s.Find<WebView>("wvAbout")?.Url != null);
		Assert.Equal(Environment.GetEnvironmentVariable("DELIVERY_API_URL") + "/pages/about", s.Find<WebView>("wvAbout").Url);
	}

	// The status bar text over a see-through wallpaper strip: its transparent pixels count as the light
	// background they show, so the strip is not dark.
	[Fact]
	public void TransparentWallpaperStripIsNotDark()
	{
		var strip = Android.Graphics.Bitmap.CreateBitmap(4, 2, Android.Graphics.Bitmap.Config.Argb8888);
		Assert.False(DeliveryMobile.Extensions.BitmapExtensions.IsDarkArea(strip, new Android.Graphics.Rect(0, 0, 4, 2)));
	}
}
