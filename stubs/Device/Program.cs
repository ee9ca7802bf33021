// Stand-in device (no Android runs here): the host's part of starting the app and no more. It loads the
// app assembly, starts the Android stand-in's device with it (the [Application] class, then the
// [Activity(MainLauncher = true)] activity), runs the UI loop and prints the screen as text after each
// command read from stdin:
//   tap <id> | tap <listId> <position>... | longtap <id> | longtap <listId> <position>... (held past the
//   long-press timeout; more positions step into that item: child n, then child m, as the screen shows them)
//   type <id> <text> (a field; a DatePicker takes dd.MM.yyyy, a TimePicker HH:mm) | back | wait <seconds>
//   home | open (the home key, then the app's task brought back) | notification (taps the last one)
//   push key=value... (a push message: to the app's FirebaseMessagingService and its receiver) | screen | quit
// Usage: dotnet run --project stubs/Device -- [--data <dir>]   (default $HOME/.deliverymobile-device)
// The app finds its server through DELIVERY_API_URL, which it reads from this process's environment.
// The screen goes to stdout; the app's own console output (Android's log) to stderr.
using System.Reflection;
using Android.App;
using Android.Content;
using Android.StandIn;
using Firebase.Messaging;

namespace DeliveryDevice;

public static class Program
{
	// The screen goes to stdout; what the app writes to the console goes to stderr (Android's log).
	static TextWriter screen;

	public static int Main(string[] args)
	{
		screen = Console.Out;
		Console.SetOut(Console.Error);
		string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".deliverymobile-device");
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--data" && i + 1 < args.Length)
				dataDir = args[++i];

		var app = Assembly.Load("DeliveryMobile");
		Device.Start(app, dataDir);
		screen.WriteLine($"[device] data folder {Device.DataDir}; server {Environment.GetEnvironmentVariable("DELIVERY_API_URL") ?? "(the app's default)"}");
		Device.Launch();
		Settle();
		screen.Write(Device.ScreenText());

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
				continue;
			if (line == "quit")
				break;
			try
			{
				string error = Run(line);
				if (error != null)
					screen.WriteLine("[device] " + error);
			}
			catch (Exception e)
			{
				screen.WriteLine("[device] " + e.GetBaseException().Message);
			}
			Settle();
			screen.Write(Device.ScreenText());
		}
		Device.Stop();
		return 0;
	}

	// Lets the UI thread finish what the last command started.
	static void Settle() => Device.RunUntilIdle(TimeSpan.FromSeconds(60));

	// Runs one command; returns what went wrong, or null.
	static string Run(string line)
	{
		var parts = line.Split(' ', 2);
		string rest = parts.Length > 1 ? parts[1].Trim() : "";
		var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (parts[0])
		{
			case "tap" or "longtap" when words.Length == 1:
				return Device.Invoke(() => ViewActions.Tap(Device.FindView(words[0]), parts[0] == "longtap")) ? null : $"no view {words[0]} to tap";
			case "tap" or "longtap" when words.Length >= 2 && words.Skip(1).All(w => int.TryParse(w, out _)):
				var path = words.Skip(1).Select(int.Parse).ToArray();
				return Device.Invoke(() => ViewActions.TapItem(Device.FindView(words[0]), path, parts[0] == "longtap")) ? null : $"no item {string.Join(" ", path)} in {words[0]}";
			case "type" when words.Length >= 1:
				string text = rest.Substring(rest.IndexOf(words[0]) + words[0].Length).TrimStart();
				return Device.Invoke(() => ViewActions.Type(Device.FindView(words[0]), text)) ? null : $"no field {words[0]} to type in, or no picker that takes {text}";
			case "back":
				Device.Back();
				return null;
			case "home":
				Device.Home();
				return null;
			case "open":
				Device.Reopen();
				return null;
			case "notification":
				if (Device.Notifications.LastOrDefault() is not { } notification)
					return "no notification to tap";
				notification.ContentIntent?.Send();
				return null;
			case "wait" when double.TryParse(rest, System.Globalization.CultureInfo.InvariantCulture, out double seconds):
				Device.Wait(TimeSpan.FromSeconds(seconds));
				return null;
			case "push":
				return Push(words);
			case "screen":
				return null;
			default:
				return "commands: tap <id> | tap <listId> <position>... | longtap <id> | longtap <listId> <position>... | type <id> <text> | back | home | open | wait <seconds> | push key=value... | notification | screen | quit";
		}
	}

	// A push message as Firebase delivers it: to the app's messaging service (data keys plus a
	// notification part from title/body/tag) and, as the C2DM broadcast, to the app's receiver (data keys as
	// extras). Values may not hold spaces.
	static string Push(string[] pairs)
	{
		var data = new Dictionary<string, string>();
		foreach (var pair in pairs)
		{
			int eq = pair.IndexOf('=');
			if (eq <= 0)
				return "push takes key=value pairs";
			data[pair.Substring(0, eq)] = pair.Substring(eq + 1);
		}
		int shown = Device.Notifications.Count;
		var types = AppTypes();
		var serviceType = types.FirstOrDefault(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract);
		if (serviceType != null)
		{
			var service = (FirebaseMessagingService)Device.GetService(serviceType);
			var notification = new RemoteMessage.Notification(data.GetValueOrDefault("title"), data.GetValueOrDefault("body"), data.GetValueOrDefault("tag"));
			// Firebase calls the service on a worker thread.
			Task.Run(() => service.OnMessageReceived(new RemoteMessage(data, notification))).Wait();
		}
		var action = types.Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && t.GetCustomAttribute<BroadcastReceiverAttribute>() != null)
			.SelectMany(t => t.GetCustomAttributes<IntentFilterAttribute>()).SelectMany(f => f.Actions).FirstOrDefault();
		if (action != null)
		{
			var intent = new Intent(action);
			foreach (var kv in data)
				intent.PutExtra(kv.Key, kv.Value);
			Device.SendBroadcast(intent);
		}
		Settle();
		foreach (var n in Device.Notifications.Skip(shown))
			screen.WriteLine($"[notification] {n.Extras.GetString("android.title")}: {n.Extras.GetString("android.text")}");
		return serviceType == null && action == null ? "the app takes no push messages" : null;
	}

	static IEnumerable<Type> AppTypes()
	{
		try { return Device.AppAssembly.GetTypes(); }
		catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
	}
}
