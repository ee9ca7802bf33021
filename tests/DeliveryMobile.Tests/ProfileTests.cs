/*
 * Drives the app's profile screens through an AppSession. EnterCode gets from the tabs to the
 * profile form by typing the local part of Phone and then the code the test server recorded for
 * it. SetName clears eName, types the name and taps save. LogIn chains the two and waits for the
 * menu to come back. Customer reads the server's record keyed by the phone's digits, so a test can
 * check what the save sent.
 */
using Android.StandIn;
using Android.Widget;
using DeliveryServer;

namespace DeliveryMobile.Tests;

/// <summary>Job 9/10: log in by phone and the code the server sent, see the profile, change the name.</summary>
public class ProfileTests
{
	internal const string Phone = "+375291234567";

	/// <summary>From the profile tab: login, phone, the code the server printed, then the new customer's name.</summary>
	internal static void LogIn(AppSession s, string name)
	{
		EnterCode(s);
		SetName(s, name);
		s.WaitFor(() => s.Top is MenuForm, 20);
	}

	static void EnterCode(AppSession s)
	{
		s.TapItem("tabs", 1);
		s.WaitFor(() => s.Top is MenuForm);
		s.Tap("btnLogin");
		s.WaitFor(() => s.Top is ProfileLoginForm);
		// Substring(4) drops the first four characters, "+375", so only "291234567" is typed into
		// ePhone.
		s.Type("ePhone", Phone.Substring(4));
		s.Tap("btnNext");
		string code = null;
		// The code is read inside the wait condition, so the wait lasts until the confirm form is
		// on top and the server also holds a code for this phone. The assignment leaves that code
		// in code for the next line.
		s.WaitFor(() => s.Top is ProfileLoginConfirmForm && (code = s.Server.LastLoginCode(Phone)) != null, 20);
		s.Type("eProfileLoginCodeConfirm", code);
		s.WaitFor(() => s.Top is ProfileForm, 20);
	}

	static void SetName(AppSession s, string name)
	{
		Assert.True(Device.Invoke(() => ViewActions.Clear(Device.FindView("eName"))));
		s.Type("eName", name);
		s.Tap("btnSave");
	}

	internal static DeliveryServer.Customer Customer(AppSession s) => s.Server.Customers[ServerState.Digits(Phone)];

	[Fact]
	public void LogInSeeProfileAndChangeName()
	{
		using var s = AppSession.Start();
		LogIn(s, "Анна");
		Assert.Equal("Анна", Customer(s).Name);
		Assert.True(AppSettings.BonusSystem.IsActive);
		s.WaitFor(() => s.Find<TextView>("lblName")?.Text == "Анна");

		s.Tap("vProfile");
		s.WaitFor(() => s.Top is ProfileForm && s.Find<EditText>("eName")?.Text == "Анна");
		Assert.Equal(Phone, s.Find<TextView>("lblPhone").Text);
		s.Tap("btnBirthdayChange");
		s.WaitFor(() => s.Find<DatePicker>("datePicker") != null);
		// The date is set on the picker on the device's side and confirmed with ButtonOk. The
		// server then keeps it as 1990-05-17, and after the next login the profile shows it as
		// 17.05.1990.
		Assert.True(Device.Invoke(() => { ((DatePicker)Device.FindView("datePicker")).DateTime = new DateTime(1990, 5, 17); return true; }));
		s.Tap("ButtonOk");
		SetName(s, "Мария");
		s.WaitFor(() => s.Top is MenuForm, 20);
		Assert.Equal("Мария", Customer(s).Name);
		Assert.Equal("1990-05-17", Customer(s).Birthday);
		s.WaitFor(() => s.Find<TextView>("lblName")?.Text == "Мария");

		// Logged out and in again, the profile shows the birthday the server kept.
		s.Tap("btnLogout");
		s.Tap("btnOk");
		s.WaitFor(() => !AppSettings.BonusSystem.IsActive);
		EnterCode(s);
		s.WaitFor(() => s.Find<TextView>("lblBirthday")?.Text == "17.05.1990");
	}

	[Fact]
	public void LoginNeedsNameAndLeavingProfileCancelsIt()
	{
		using var s = AppSession.Start();
		EnterCode(s);
		Assert.True(Device.Invoke(() => ViewActions.Clear(Device.FindView("eName"))));
		s.Tap("btnSave");
		s.WaitFor(() => Device.Toasts.Contains(AppLocalization.ProfileForm.eNameIsEmpty));
		Assert.True(s.Top is ProfileForm);
		Assert.Null(Customer(s).Name);

		s.Tap("btnBack");
		s.WaitFor(() => !(s.Top is ProfileForm) && !(s.Top is ProfileLoginConfirmForm));
		Assert.False(AppSettings.BonusSystem.IsActive);
	}
}
