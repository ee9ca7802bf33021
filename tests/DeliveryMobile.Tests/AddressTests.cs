using Android.Content;
using Android.StandIn;

namespace DeliveryMobile.Tests;

/// <summary>
/// The way to the checkout screen.
/// </summary>
static class CheckoutPath
{
    public static void Open(AppSession s)
    {
        Device.Invoke(() =>
        {
            var a = Device.FocusedActivity;
            a.StartActivity(new Intent(a, typeof(OrderCheckoutForm)));
            return true;
        });
        s.WaitFor(() => Device.FocusedActivity is OrderCheckoutForm);
    }
}
