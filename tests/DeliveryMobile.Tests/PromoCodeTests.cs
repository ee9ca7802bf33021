using Android.Widget;

namespace DeliveryMobile.Tests;

/// <summary>A promo code at checkout: the loyalty calculation takes it, the checkout shows what it gives.</summary>
public class PromoCodeTests
{
	static AppSession ToCheckoutWithAddress()
	{
		// The promo code button exists only when the config's promoCodeAvailable is true.
		var s = AppSession.Start(setup: st => st.Config["promoCodeAvailable"] = true);
		CheckoutTests.ToCheckout(s);
		CheckoutTests.NewAddress(s, "3");
		// 12,50 is the pizza's sum before any promo, and the 10% below is taken from it.
		s.WaitFor(() => s.Find<Button>("btnSendOrder").Enabled && s.Find<TextView>("lblSumPay").Text == "12,50 руб", 20);
		return s;
	}

	static void EnterPromoCode(AppSession s, string code)
	{
		s.Tap("btnPromoCode");
		PaymentTests.TapShown(s, "ePromoCode");
		s.Type("ePromoCode", code);
		s.Tap("btnOk");
	}

	[Fact]
	public void KnownPromoCodeDiscountsTheOrder()
	{
		using var s = ToCheckoutWithAddress();
		EnterPromoCode(s, "start10");
		// 10% off the pizza (12,50).
		s.WaitFor(() => s.Find<TextView>("lblSumPay").Text == "11,25 руб" && s.Find<TextView>("lblSumDiscount").Text == "-1,25 руб", 20);
		Assert.Equal("Промокод", s.Find<TextView>("lblSumDiscountTitle").Text);
		Assert.Equal("start10", s.Find<Button>("btnPromoCode").Text);

		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Top is OrderCheckoutPayForm, 20);
		s.Tap("vCash");
		// The pay form's confirm button has the same id as the checkout's.
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Server.Orders.Count == 1, 30);
		var order = s.Server.Orders.Single();
		Assert.Equal("start10", (string)order.Request["promoCode"]);
		// 10% of 12,50 is 1,25. The single payment item carries 12,50 − 1,25 = 11,25.
		Assert.Equal(1.25m, order.Discount);
		Assert.Equal(11.25m, (decimal)order.Request["order"]["paymentItems"].Single()["sum"]);
	}

	[Fact]
	public void UnknownPromoCodeIsNotFound()
	{
		using var s = ToCheckoutWithAddress();
		EnterPromoCode(s, "NOPE");
		s.WaitFor(() => s.Find<TextView>("lblPromoCodeApplied")?.Text == "Промокод не найден" && s.Screen.Contains("Промокод не найден"), 20);
		Assert.Equal("12,50 руб", s.Find<TextView>("lblSumPay").Text);
		// An unknown code leaves the sum at 12,50 and the discount row hidden.
		Assert.NotEqual(Android.Views.ViewStates.Visible, s.Find<TextView>("lblSumDiscount").Visibility);
	}
}
