using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Android.App;
using Android.StandIn;
using Android.Views;
using DeliveryServer;
using Microsoft.AspNetCore.Builder;

// One device per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeliveryMobile.Tests;

/// <summary>
/// The app as the program joins it: the replacement server in-process on 127.0.0.1 (a free port), the
/// stand-in device in-process with a temporary data folder, the app started from its launcher.
/// Start() picks the first region and waits for TabHostForm.
/// </summary>
public sealed class AppSession : IDisposable
{
	readonly string _dataDir = Path.Combine(Path.GetTempPath(), "dm-test-" + Guid.NewGuid().ToString("N"));
	readonly string _url;
	readonly string _home = Environment.GetEnvironmentVariable("HOME");
	WebApplication _server;

	public ServerState Server => _server?.State();

	AppSession(string url) => _url = url;

	/// <param name="pickRegion">false: stop at the region dialog (or wherever the start got to).</param>
	/// <param name="serverUp">false: the server is down until StartServer().</param>
	/// <param name="setup">changes the server's data before the app starts.</param>
	public static AppSession Start(bool pickRegion = true, bool serverUp = true, Action<ServerState> setup = null)
	{
		var s = new AppSession("http://127.0.0.1:" + FreePort());
		try
		{
			if (serverUp)
				s.StartServer();
			if (setup != null)
				setup(s.Server);
			Environment.SetEnvironmentVariable("DELIVERY_API_URL", s._url);
			NewAppProcess();
			Device.Start(typeof(StartForm).Assembly, s._dataDir);
			Device.Launch();
			Device.RunUntilIdle();
			if (pickRegion)
			{
				s.WaitFor(() => Device.TopActivity is TabHostForm || Device.FindView("vContent") != null, 30);
				if (!(Device.TopActivity is TabHostForm))
					s.TapItem("vContent", 0);
				s.WaitFor(() => Device.TopActivity is TabHostForm, 30);
			}
			return s;
		}
		catch
		{
			s.Dispose();
			throw;
		}
	}

	public void StartServer() => _server ??= DeliveryServerApp.Start(_url);

	// Each action is followed by the UI thread finishing what it started (as the device does).
	public void Tap(string id) => Act(() => ViewActions.Tap(Device.FindView(id)), $"no view {id} to tap");

	// More positions step into that item as the screen shows it (the device's `tap <id> <n> <m>...`).
	public void TapItem(string listId, params int[] path) => Act(() => ViewActions.TapItem(Device.FindView(listId), path), $"no item {string.Join(" ", path)} in {listId}");

	// A long press, as the device's `longtap`.
	public void LongTapItem(string listId, params int[] path) => Act(() => ViewActions.TapItem(Device.FindView(listId), path, true), $"no item {string.Join(" ", path)} in {listId}");

	public void Type(string id, string text) => Act(() => ViewActions.Type(Device.FindView(id), text), $"no field {id}");

	public void Back() => Act(() => { Device.Back(); return true; }, null);

	// A push message as the device's `push key=value...` command delivers it: to the app's messaging
	// service (data keys plus a notification part from title/body/tag), then as the C2DM broadcast (data
	// keys as extras) to its receiver.
	public void Push(params string[] pairs)
	{
		var data = pairs.Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
		var service = (Firebase.Messaging.FirebaseMessagingService)Device.GetService(typeof(MyFirebaseMessagingService));
		var notification = new Firebase.Messaging.RemoteMessage.Notification(data.GetValueOrDefault("title"), data.GetValueOrDefault("body"), data.GetValueOrDefault("tag"));
		Task.Run(() => service.OnMessageReceived(new Firebase.Messaging.RemoteMessage(data, notification))).Wait();
		var intent = new Android.Content.Intent("com.google.android.c2dm.intent.RECEIVE");
		foreach (var kv in data)
			intent.PutExtra(kv.Key, kv.Value);
		Device.SendBroadcast(intent);
		Device.RunUntilIdle();
	}

	// As a user would, it waits a little for the view to be on the screen (a load may still be running).
	void Act(Func<bool> action, string failure)
	{
		var end = DateTime.UtcNow.AddSeconds(10);
		while (!Device.Invoke(action))
		{
			if (DateTime.UtcNow >= end)
				Assert.Fail(failure + "\n" + Screen);
			Device.Wait(TimeSpan.FromMilliseconds(100));
		}
		Device.RunUntilIdle();
	}

	public void Wait(double seconds) => Device.Wait(TimeSpan.FromSeconds(seconds));

	// Checks the condition (on the test's thread) while the device runs, until it holds.
	public void WaitFor(Func<bool> condition, double seconds = 10)
	{
		var end = DateTime.UtcNow.AddSeconds(seconds);
		while (!condition())
		{
			if (DateTime.UtcNow >= end)
				Assert.Fail($"not there after {seconds} s\n{Screen}");
			Device.Wait(TimeSpan.FromMilliseconds(100));
		}
	}

	public string Screen => Device.ScreenText();

	// The activity on screen (the innermost one a group shows).
	public Activity Top => Device.FocusedActivity;

	public T Find<T>(string id) where T : View => Device.Invoke(() => Device.FindView(id) as T);

	public void Dispose()
	{
		Device.Stop();
		NewAppProcess();
		_server?.StopAsync().GetAwaiter().GetResult();
		_server?.DisposeAsync().AsTask().GetAwaiter().GetResult();
		Environment.SetEnvironmentVariable("DELIVERY_API_URL", null);
		Environment.SetEnvironmentVariable("HOME", _home);
		try { Directory.Delete(_dataDir, true); } catch (IOException) { }
	}

	static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// A new device is a new app process: the SQLite connections the app keeps open (in the last
	// session's data folder) end with the old one.
	static void NewAppProcess()
	{
		foreach (var name in new[] { "_connection", "_connectionAsync" })
		{
			var field = typeof(DatabaseHelper).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
			switch (field.GetValue(null))
			{
				case SQLite.SQLiteConnection c: c.Close(); break;
				case SQLite.SQLiteAsyncConnection a: a.CloseAsync().GetAwaiter().GetResult(); break;
			}
			field.SetValue(null, null);
		}
	}
}
