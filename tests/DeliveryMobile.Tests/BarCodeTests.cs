using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Widget;
using DeliveryMobile.Extensions;
using DeliveryServer;

namespace DeliveryMobile.Tests;

/// <summary>Job 12: the customer's card barcode and check-in by the short code from a receipt.</summary>
public class BarCodeTests
{
	static void OpenBarCode(AppSession s)
	{
		ProfileTests.LogIn(s, "Анна");
		s.TapItem("lvMenu", HistoryTests.MenuPosition(s, ProfileItemEnum.BonusCard));
		s.WaitFor(() => s.Top is BarCodeForm);
	}

	/// <summary>The card the server gave, drawn into the image view the config's code type names.</summary>
	static void AssertCardDrawn(AppSession s, string imageId)
	{
		s.WaitFor(() => ProfileTests.Customer(s).CardNumber != null && s.Find<TextView>("lblBarCode")?.Text == ProfileTests.Customer(s).CardNumber, 20);
		var image = s.Find<ImageView>(imageId);
		Assert.True(ViewActions.IsShown(image));
		Assert.True(image.Drawable is BitmapDrawable { Bitmap.Width: > 0 });
		Assert.Equal(ProfileTests.Customer(s).CardNumber, Device.Invoke(() => image.GetIdentity()));
	}

	static void TypeShortCode(AppSession s, string first, string second)
	{
		s.Type("e1", first);
		s.Type("e2", second);
	}

	[Fact]
	public void CardBarcodeAndCheckinByShortCode()
	{
		using var s = AppSession.Start();
		OpenBarCode(s);
		AssertCardDrawn(s, "imgCode128");

		var shortCode = s.Server.CreateCheckinOrder(700m);
		var order = s.Server.Orders.Single(o => o.ShortCode == shortCode);
		TypeShortCode(s, shortCode.Substring(0, 4), shortCode.Substring(5, 4));
		s.WaitFor(() => s.Screen.Contains($"Заказ №{order.Number}") && s.Screen.Contains($"Вы успешно авторизовались в заказе №{order.Number}"), 20);
		Assert.Equal(ServerState.Digits(ProfileTests.Phone), order.CustomerPhone);
		s.Tap("btnOk");
		s.Tap("btnClose");
		s.WaitFor(() => s.Top is MenuForm);
	}

	[Fact]
	public void QrCodeWhenConfigSaysQr()
	{
		using var s = AppSession.Start(setup: st => st.Config["barCodeType"] = "qr");
		OpenBarCode(s);
		AssertCardDrawn(s, "imgQR");
		Assert.False(ViewActions.IsShown(s.Find<ImageView>("imgCode128")));
	}

	[Fact]
	public void CheckinRefusals()
	{
		using var s = AppSession.Start();
		OpenBarCode(s);
		// A half-typed code is refused on the device, the server is not asked.
		s.Type("e1", "12");
		s.Tap("btnCheckinOrder");
		s.WaitFor(() => s.Screen.Contains("Ваш код неверный"));
		s.Tap("btnOk");

		// A code the server doesn't know, then an order another guest has already checked in to.
		Assert.True(Device.Invoke(() => ViewActions.Clear(Device.FindView("e1"))));
		TypeShortCode(s, "0000", "0000");
		s.WaitFor(() => s.Screen.Contains("Не удалось открыть заказ"), 20);
		s.Tap("btnOk");
		var shortCode = s.Server.CreateCheckinOrder(300m);
		var order = s.Server.Orders.Single(o => o.ShortCode == shortCode);
		order.CustomerPhone = "375290000000";
		s.Tap("btnClear");
		TypeShortCode(s, shortCode.Substring(0, 4), shortCode.Substring(5, 4));
		s.WaitFor(() => s.Screen.Contains("Не удалось открыть заказ"), 20);
		Assert.Equal("375290000000", order.CustomerPhone);
	}
}
