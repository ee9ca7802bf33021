using Android.Content;
using Android.StandIn;
using Android.Widget;

namespace DeliveryMobile.Tests;

/// <summary>
/// The checkout screen, started as BasketForm's order button starts it.
/// </summary>
static class CheckoutPath
{
    public static void Open(AppSession s)
    {
        Device.Invoke(() =>
        {
            var a = Device.FocusedActivity;
            var intent = new Intent(a, typeof(OrderCheckoutForm));
            intent.PutExtra("paramSum", Convert.ToDouble(AppSettings.BasketSum));
            a.StartActivity(intent);
        });
        s.WaitFor(() => Device.FocusedActivity is OrderCheckoutForm);
    }
}

public class AddressTests
{
    // Checkout's address button: a new address with a street from StreetListForm is saved and is then
    // in the address list.
    [Fact]
    public void NewAddressWithStreetIsSavedAndListed()
    {
        using var s = AppSession.Start();
        CheckoutPath.Open(s);
        s.Tap("btnAddress");
        s.WaitFor(() => Device.FocusedActivity is AddressListForm);
        s.Tap("btnNew");
        s.Tap("btnStreet");
        s.WaitFor(() => Device.FocusedActivity is StreetListForm);
        var street = Device.Invoke(() => ((StreetListAdapter)s.Find<ListView>("StreetListFormListView").Adapter)[1].Name);
        s.TapItem("StreetListFormListView", 1);
        s.WaitFor(() => Device.FocusedActivity is AddressListForm);
        s.Type("eHome", "12");
        s.Tap("btnSave");

        var saved = DatabaseHelper.GetAddressListAsync().GetAwaiter().GetResult();
        Assert.Contains(saved, a => a.Street == street && a.Home == "12");

        CheckoutPath.Open(s);
        s.Tap("btnAddress");
        s.WaitFor(() => Device.FocusedActivity is AddressListForm);
        s.Tap("btnList");
        // The list is read from the database after the screen opens.
        s.WaitFor(() => s.Screen.Contains(street + ", 12"));
    }

    // With no streets stored yet, StreetListForm downloads them; a street tapped at once is taken.
    [Fact]
    public void StreetsTheListDownloadsCanBePicked()
    {
        using var s = AppSession.Start();
        s.WaitFor(() => DatabaseHelper.GetStreetListByCityAsync(AppSettings.CityName).GetAwaiter().GetResult().Count > 1, 30);
        Assert.True(DatabaseHelper.SaveStreetListAsync(new List<CityStreet>()).GetAwaiter().GetResult());
        CheckoutPath.Open(s);
        s.Tap("btnAddress");
        s.WaitFor(() => Device.FocusedActivity is AddressListForm);
        s.Tap("btnNew");
        s.Tap("btnStreet");
        s.WaitFor(() => Device.FocusedActivity is StreetListForm && s.Find<ListView>("StreetListFormListView")?.Adapter?.Count > 1, 20);
        s.TapItem("StreetListFormListView", 1);
        s.WaitFor(() => Device.FocusedActivity is AddressListForm);
    }
}
