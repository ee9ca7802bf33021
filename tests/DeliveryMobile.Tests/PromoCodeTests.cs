using Android.Widget;
using Newtonsoft.Json.Linq;

namespace DeliveryMobile.Tests;

/// <summary>A promo code at checkout: the loyalty calculation takes it, the checkout shows what it gives.</summary>
public class PromoCodeTests
{
	static AppSession ToCheckoutWithAddress()
	{
		var s = AppSession.Start(setup: st => st.Config["promoCodeAvailable"] = true);
		CheckoutTests.ToCheckout(s);
		CheckoutTests.NewAddress(s, "3");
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
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Server.Orders.Count == 1, 30);
		var order = s.Server.Orders.Single();
		Assert.Equal("start10", (string)order.Request["promoCode"]);
		Assert.Equal(1.25m, order.Discount);
		Assert.Equal(11.25m, (decimal)order.Request["order"]["paymentItems"].Single()["sum"]);
	}

	// The salad can't be ordered now, which stops the send; the basket stays whole, so the promo code
	// entered after that takes 10% off both the pizza (12,50) and the salad (9,00).
	[Fact]
	public void PromoCodeAfterAnOrderTimeRefusalDiscountsTheWholeBasket()
	{
		// Day 0 is no day of the week (1 is Monday, 7 Sunday).
		using var s = AppSession.Start(setup: st =>
		{
			st.Config["promoCodeAvailable"] = true;
			((JArray)st.Nomenclature["productList"]).First(p => (string)p["code"] == "003")["orderTimeAvailable"] = new JArray(new JObject { ["dayOfWeek"] = 0, ["from"] = 0, ["to"] = 1439 });
		});
		CheckoutTests.ToCheckout(s, "003");
		CheckoutTests.NewAddress(s, "3");
		s.WaitFor(() => s.Find<Button>("btnSendOrder").Enabled && s.Find<TextView>("lblSumPay").Text == "21,50 руб", 20);
		s.Tap("btnSendOrder");
		s.WaitFor(() => s.Screen.Contains("Недоступно на данный момент"));
		s.Back();
		EnterPromoCode(s, "start10");
		s.WaitFor(() => s.Find<TextView>("lblSumDiscount")?.Text is "-2,15 руб" or "-0,90 руб", 20);
		Assert.Equal("-2,15 руб", s.Find<TextView>("lblSumDiscount").Text);
	}

	[Fact]
	public void UnknownPromoCodeIsNotFound()
	{
		using var s = ToCheckoutWithAddress();
		EnterPromoCode(s, "NOPE");
		s.WaitFor(() => s.Find<TextView>("lblPromoCodeApplied")?.Text == "Промокод не найден" && s.Screen.Contains("Промокод не найден"), 20);
		Assert.Equal("12,50 руб", s.Find<TextView>("lblSumPay").Text);
		Assert.NotEqual(Android.Views.ViewStates.Visible, s.Find<TextView>("lblSumDiscount").Visibility);
	}
}
