using Android.Gms.Maps;
using Android.Locations;
using Android.StandIn;
using Android.Widget;

namespace DeliveryMobile.Tests;

public class TerminalTests
{
    // Takeaway at checkout: the pickup point is chosen from TerminalListForm's list, then again on its map.
    [Fact]
    public void PickPickupPointFromListAndMap()
    {
        using var s = AppSession.Start();
        CheckoutPath.Open(s);
        s.Tap("btnSelfService");
        s.Tap("btnTerminal");
        s.WaitFor(() => Device.FocusedActivity is TerminalListForm);
        s.WaitFor(() => Device.FindView("lblName") != null);

        var fromList = Device.Invoke(() => ((TerminalListAdapter)s.Find<ListView>("lvTerminal").Adapter)[1]);
        s.TapItem("lvTerminal", 1);
        s.Tap("btnOk");
        s.WaitFor(() => Device.FocusedActivity is OrderCheckoutForm);
        Assert.Equal(fromList.Address, s.Find<TextView>("lblTerminalName").Text);

        s.Tap("btnTerminal");
        s.WaitFor(() => Device.FocusedActivity is TerminalListForm);
        s.Tap("btnMaps");
        var map = Device.Invoke(() => ((MapView)s.Find<RelativeLayout>("vMaps").GetChildAt(0)).Map);
        s.WaitFor(() => map.Markers.Count == 2);
        var marker = Device.Invoke(() => map.Markers.First(m => m.Title != fromList.Name));
        Device.Invoke(() => { map.PerformMarkerClick(marker); return true; });
        s.Tap("btnSelect");
        s.Tap("btnOk");
        s.WaitFor(() => Device.FocusedActivity is OrderCheckoutForm);
        Assert.StartsWith(s.Find<TextView>("lblTerminalName").Text, marker.Snippet);
    }

    // With the device's location known, each point in the list shows its distance from the customer.
    [Fact]
    public void ListShowsDistanceFromDeviceLocation()
    {
        LocationManager.DeviceLocation = new Location(LocationManager.GpsProvider) { Latitude = 53.9050, Longitude = 27.5620 };
        try
        {
            using var s = AppSession.Start();
            CheckoutPath.Open(s);
            s.Tap("btnSelfService");
            s.Tap("btnTerminal");
            s.WaitFor(() => Device.FocusedActivity is TerminalListForm);
            // The distance comes with the first location fix after the list.
            s.WaitFor(() => s.Screen.Contains("lblDistance \"65 м\""));
        }
        finally
        {
            LocationManager.DeviceLocation = null;
        }
    }
}
