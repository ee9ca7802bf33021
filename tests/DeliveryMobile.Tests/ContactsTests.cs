/*
 * Checks that the contacts tab shows the organisation's name and phone as the server holds them,
 * then that its restaurant list opens with at least one row and back returns to it.
 */
using Android.Widget;

namespace DeliveryMobile.Tests;

/// <summary>Job 21: the contacts tab shows the organisation and opens its restaurants.</summary>
public class ContactsTests
{
	[Fact]
	public void ContactsShowOrganisationAndRestaurants()
	{
		using var s = AppSession.Start();
		s.TapItem("tabs", 3);
		s.WaitFor(() => s.Top is AboutForm);
		var organization = s.Server.Organization;
		Assert.Equal((string)organization["name"], s.Find<TextView>("lblName").Text);
		// Contains rather than Equal, so the label may carry text around the phone.
		Assert.Contains((string)organization["phone"], s.Find<TextView>("lblPhone").Text);

		s.Tap("btnTerminal");
		s.WaitFor(() => s.Top is TerminalListForm && s.Find<ListView>("lvTerminal")?.Adapter?.Count > 0, 20);
		s.Tap("btnBack");
		s.WaitFor(() => s.Top is AboutForm);
	}
}
