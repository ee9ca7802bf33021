// Stand-in device (no Android runs here): the one app installed on it (its Application, its package
// from AndroidManifest.xml), the activity stack with Android's lifecycle order, dialogs and toasts on
// the screen, notifications, services, broadcasts and runtime permissions. A console program or a
// test drives it: Start, Launch, RunUntilIdle / Wait / AdvanceClock, FindView, Back, Home / Reopen, ScreenText.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.StandIn
{
	public static partial class Device
	{
		sealed class PendingResult
		{
			public Activity Root;
			public string Who;
			public int RequestCode;
			public Result ResultCode;
			public Intent Data;
		}

		static readonly List<Activity> stack = new List<Activity>();
		static readonly List<Dialog> dialogs = new List<Dialog>();
		static readonly List<PendingResult> pendingResults = new List<PendingResult>();
		static readonly List<(long At, string Text)> toasts = new List<(long, string)>();
		static readonly List<(string Tag, int Id, Notification Notification)> notifications = new List<(string, int, Notification)>();
		static readonly List<Intent> externalIntents = new List<Intent>();
		static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
		static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>();
		static readonly HashSet<string> grantedPermissions = new HashSet<string>();
		static int toastsShownUpTo, externalIntentsShownUpTo;

		public static string DataDir { get; private set; }
		public static Assembly AppAssembly { get; private set; }
		public static Application Application { get; private set; }
		public static string PackageName { get; private set; } = "app";
		public static string VersionName { get; private set; } = "1.0";
		// What the device's user answers when the app asks for a runtime permission.
		public static bool PermissionAnswer { get; set; } = true;

		internal static Resources Resources { get; private set; } = new Resources();
		internal static PackageManager PackageManager { get; private set; } = new PackageManager();
		internal static ContentResolver ContentResolver { get; private set; } = new ContentResolver();
		internal static AssetManager Assets { get; private set; } = new AssetManager();

		// Starts the device with the app in this assembly: its [Application] class (created by its
		// (IntPtr, JniHandleOwnership) constructor, then OnCreate) on a fresh UI thread. HOME is set to
		// dataDir, where the app keeps its files and the device its preferences.
		public static void Start(Assembly appAssembly, string dataDir)
		{
			var appType = appAssembly.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
			Start(appAssembly, appType, dataDir);
		}

		public static void Start(Assembly appAssembly, Type applicationType, string dataDir)
		{
			Stop();
			lock (Errors)
				Errors.Clear();
			DataDir = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(DataDir);
			Environment.SetEnvironmentVariable("HOME", DataDir);
			AppAssembly = appAssembly;
			ReadManifest();
			Resources = new Resources();
			PackageManager = new PackageManager();
			ContentResolver = new ContentResolver();
			Assets = new AssetManager();
			StartLoop();
			Invoke(() =>
			{
				var app = applicationType == null ? new Application()
					: (Application)Activator.CreateInstance(applicationType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
						new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
				Application = app;
				app.OnCreate();
			});
		}

		// Ends the UI thread and forgets the app's activities, dialogs and state on the device.
		public static void Stop()
		{
			StopLoop();
			stack.Clear();
			dialogs.Clear();
			pendingResults.Clear();
			toasts.Clear();
			notifications.Clear();
			lock (PendingIntent.Issued)
				PendingIntent.Issued.Clear();
			externalIntents.Clear();
			services.Clear();
			systemServices.Clear();
			grantedPermissions.Clear();
			preferences.Clear();
			toastsShownUpTo = externalIntentsShownUpTo = 0;
			Application = null;
		}

		static void ReadManifest()
		{
			PackageName = AppAssembly?.GetName().Name ?? "app";
			VersionName = "1.0";
			var dirs = new[] { AppContext.BaseDirectory, Path.GetDirectoryName(AppAssembly?.Location ?? "") };
			var file = dirs.Where(d => !string.IsNullOrEmpty(d)).Select(d => Path.Combine(d, "AndroidManifest.xml")).FirstOrDefault(File.Exists);
			if (file == null)
				return;
			var root = XDocument.Load(file).Root;
			XNamespace android = "http://schemas.android.com/apk/res/android";
			PackageName = (string)root?.Attribute("package") ?? PackageName;
			VersionName = (string)root?.Attribute(android + "versionName") ?? VersionName;
		}

		// The activity the launcher starts: [Activity(MainLauncher = true)].
		public static Type LauncherActivity => AppTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

		// Starts an activity as the launcher does (a new task); run the loop afterwards.
		public static void Launch(Type activityType = null, Intent intent = null)
		{
			Invoke(() =>
			{
				var type = activityType ?? LauncherActivity ?? throw new InvalidOperationException("The app has no [Activity(MainLauncher = true)].");
				StartActivity(Application, intent ?? new Intent(Application, type).AddFlags(ActivityFlags.NewTask), -1);
			});
		}

		public static IReadOnlyList<Activity> Activities => Invoke(() => stack.ToArray());
		public static Activity TopActivity => Invoke(() => Top);
		static Activity Top => stack.Count > 0 ? stack[stack.Count - 1] : null;

		// The innermost activity on screen: the top activity, or the one its groups show now.
		public static Activity FocusedActivity => Invoke(() =>
		{
			var a = Top;
			while (a is ActivityGroup g && g.LocalActivityManager.CurrentActivity is Activity child)
				a = child;
			return a;
		});

		// The dialogs showing over the top activity, the last one on top.
		public static IReadOnlyList<Dialog> Dialogs => Invoke(() => dialogs.Where(d => RootOf(d.Context as Activity) == Top).ToArray());
		public static IReadOnlyList<string> Toasts => Invoke(() => toasts.Select(t => t.Text).ToArray());
		public static IReadOnlyList<Notification> Notifications => Invoke(() => notifications.Select(n => n.Notification).ToArray());
		// Intents that another app on the device handled (browser, dialer, picker, chooser).
		public static IReadOnlyList<Intent> ExternalIntents => Invoke(() => externalIntents.ToArray());

		public static void ShowToast(string text) => Post(() => toasts.Add((UptimeMillis, text)));

		// Finds a view by its id name (Resource.Id.<name>) on the screen: the top dialog first, then
		// the top activity; a shown view before a hidden one.
		public static View FindView(string idName) => Invoke(() =>
		{
			var roots = Dialogs.Reverse().Select(d => d.Window.DecorView).ToList();
			if (Top != null)
				roots.Add(Top.Window.DecorView);
			int id = ViewActions.IdOf(idName);
			return roots.Select(r => ViewActions.FindShown(r, idName)).FirstOrDefault(v => v != null)
				?? (id == 0 ? null : roots.Select(r => r.FindViewById(id)).FirstOrDefault(v => v != null));
		});

		// The back key: to the top dialog if one shows, else to the top activity (down, then up).
		public static void Back() => Invoke(() =>
		{
			var down = new KeyEvent(KeyEventActions.Down, Keycode.Back);
			var up = new KeyEvent(KeyEventActions.Up, Keycode.Back);
			if (Dialogs.LastOrDefault() is Dialog d)
			{
				d.DispatchKeyEvent(down);
				d.DispatchKeyEvent(up);
			}
			else if (Top is Activity a)
			{
				a.DispatchKeyEvent(down);
				a.DispatchKeyEvent(up);
			}
		});

		// The home key: the app goes to the background (its top activity pauses, then stops).
		public static void Home() => Invoke(() =>
		{
			foreach (var a in stack.AsEnumerable().Reverse().ToArray())
				a.MoveTo(Activity.Created);
		});

		// The app's task brought back from the launcher or recents: its top activity restarts and resumes.
		public static void Reopen() => Invoke(() =>
		{
			if (Top != null && Top.LifeState < Activity.Resumed)
				ResumeTop(Top);
		});

		// The screen as text: the top activity (and the activities its groups show), its visible
		// views, the dialogs over it, the toasts shown since the last call or still on screen, and the
		// intents handed to another app since the last call.
		public static string ScreenText() => Invoke(() =>
		{
			var sb = new StringBuilder();
			var top = Top;
			if (top == null)
				sb.AppendLine("(no activity: the app is closed)");
			else
			{
				var chain = new List<string> { top.GetType().Name };
				for (var a = top; a is ActivityGroup g && g.LocalActivityManager.CurrentActivity is Activity child; a = child)
					chain.Add(child.GetType().Name);
				sb.AppendLine("[activity] " + string.Join(" > ", chain));
				ViewDump.Describe(top.Window.DecorView, sb);
			}
			foreach (var d in Dialogs)
			{
				sb.AppendLine("[dialog] " + d.GetType().Name);
				ViewDump.Describe(d.Window.DecorView, sb);
			}
			long now = UptimeMillis;
			for (int i = 0; i < toasts.Count; i++)
				if (i >= toastsShownUpTo || now - toasts[i].At <= 3500)
					sb.AppendLine("[toast] " + toasts[i].Text);
			toastsShownUpTo = toasts.Count;
			foreach (var intent in externalIntents.Skip(externalIntentsShownUpTo))
				sb.AppendLine(("[opened] " + intent.Action + " " + intent.Data).TrimEnd());
			externalIntentsShownUpTo = externalIntents.Count;
			return sb.ToString();
		});

		// --- activities ---

		internal static void StartActivity(Context from, Intent intent, int requestCode)
		{
			if (intent == null)
				throw new ArgumentNullException(nameof(intent));
			var caller = from as Activity;
			// Android returns a result to a top-level activity, or through a top-level group to the
			// activity it hosts (by its embedded id); deeper activities get none.
			Activity root = null;
			string who = null;
			if (requestCode >= 0 && caller != null)
			{
				if (caller.Parent == null)
					root = caller;
				else if (caller.Parent.Parent == null)
				{
					root = caller.Parent;
					who = caller.EmbeddedId;
				}
			}
			// Resolving happens at once (an unknown target throws here, as on Android); the start itself
			// runs on the UI thread after the caller's current work.
			var type = ResolveActivity(intent);
			Enqueue(() =>
			{
				if (type != null)
				{
					LaunchNow(type, intent, root, who, requestCode);
					return;
				}
				// Another app handles it; the user comes straight back (with no result).
				externalIntents.Add(intent);
				if (root != null)
					pendingResults.Add(new PendingResult { Root = root, Who = who, RequestCode = requestCode, ResultCode = Result.Canceled });
				if (root == null || root != Top || root.LifeState != Activity.Resumed)
					return;
				root.MoveTo(Activity.Started);
				ResumeTop(root);
			}, 0, null);
		}

		// The app's activity an intent names, or null when another app handles it.
		static Type ResolveActivity(Intent intent)
		{
			if (intent.ComponentType != null)
				return typeof(Activity).IsAssignableFrom(intent.ComponentType) ? intent.ComponentType : throw NotFound(intent);
			if (intent.Component != null)
			{
				var t = intent.Component.PackageName == PackageName ? AppTypes().FirstOrDefault(x => x.FullName == intent.Component.ClassName) : null;
				return t != null && typeof(Activity).IsAssignableFrom(t) ? t : throw NotFound(intent);
			}
			if (intent.Action == null)
				throw NotFound(intent);
			var own = AppTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
				&& t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));
			if (own != null)
				return own;
			string scheme = intent.Data?.ToString() is string uri && uri.Contains(':') ? uri.Substring(0, uri.IndexOf(':')).ToLowerInvariant() : null;
			if (intent.Action == Intent.ActionChooser || intent.Action == Intent.ActionGetContent || intent.Action == Intent.ActionPick
				|| (intent.Action == Intent.ActionView && scheme is "http" or "https" or "tel" or "mailto" or "geo" or "market"))
				return null;
			throw NotFound(intent);
		}

		static ActivityNotFoundException NotFound(Intent intent) => new ActivityNotFoundException("No Activity found to handle " + intent);

		internal static Activity CreateActivity(Intent intent, Activity parent, string embeddedId)
		{
			var type = ResolveActivity(intent) ?? throw NotFound(intent);
			var a = (Activity)Activator.CreateInstance(type, true);
			a.Attach(intent, parent, embeddedId);
			return a;
		}

		static void LaunchNow(Type type, Intent intent, Activity resultRoot, string resultWho, int requestCode)
		{
			var flags = intent.Flags;
			bool singleTop = (flags & ActivityFlags.SingleTop) != 0 || type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop;
			var top = Top;
			var leaving = new List<Activity>();
			if ((flags & ActivityFlags.NewTask) != 0 && (flags & ActivityFlags.ClearTask) != 0)
			{
				leaving.AddRange(stack);
				stack.Clear();
			}
			else if ((flags & ActivityFlags.ClearTop) != 0 && stack.FindLastIndex(a => a.GetType() == type && !a.IsFinishing) is int i && i >= 0)
			{
				var existing = stack[i];
				leaving.AddRange(stack.Skip(i + 1));
				stack.RemoveRange(i + 1, stack.Count - i - 1);
				if (singleTop)
				{
					leaving.ForEach(a => a.IsFinishing = true);
					top?.MoveTo(Activity.Started);
					existing.DispatchNewIntent(intent);
					ResumeTop(existing);
					Finished(leaving);
					return;
				}
				leaving.Add(existing);
				stack.RemoveAt(i);
			}
			else if (singleTop && top != null && top.GetType() == type && !top.IsFinishing)
			{
				top.MoveTo(Activity.Started);
				top.DispatchNewIntent(intent);
				ResumeTop(top);
				return;
			}
			leaving.ForEach(a => a.IsFinishing = true);
			top?.MoveTo(Activity.Started);
			var created = CreateActivity(intent, null, null);
			created.ResultTo = resultRoot;
			created.ResultWho = resultWho;
			created.RequestCode = resultRoot != null ? requestCode : -1;
			stack.Add(created);
			created.MoveTo(Activity.Resumed);
			if (!created.IsFinishing)
				foreach (var a in stack.Where(a => a != created).ToArray())
					a.MoveTo(Activity.Created);
			Finished(leaving);
		}

		static void Finished(List<Activity> leaving)
		{
			foreach (var a in leaving)
			{
				QueueResult(a);
				a.MoveTo(Activity.Destroyed);
			}
		}

		static void QueueResult(Activity a)
		{
			if (a.ResultTo != null)
				pendingResults.Add(new PendingResult { Root = a.ResultTo, Who = a.ResultWho, RequestCode = a.RequestCode, ResultCode = a.ResultCode, Data = a.ResultData });
		}

		internal static void FinishNow(Activity a)
		{
			int i = stack.IndexOf(a);
			if (i < 0)
				return;
			bool wasTop = i == stack.Count - 1;
			a.MoveTo(Activity.Started);
			stack.RemoveAt(i);
			QueueResult(a);
			if (wasTop && Top != null)
				ResumeTop(Top);
			a.MoveTo(Activity.Destroyed);
		}

		// Android's order for the activity coming back on top: OnRestart/OnStart, the results for it,
		// then OnResume.
		static void ResumeTop(Activity top)
		{
			top.MoveTo(Activity.Started);
			foreach (var r in pendingResults.Where(r => r.Root == top).ToArray())
			{
				pendingResults.Remove(r);
				var to = r.Who == null ? top : (top as ActivityGroup)?.LocalActivityManager.GetActivity(r.Who);
				if (to != null && !to.IsDestroyed)
					to.DispatchActivityResult(r.RequestCode, r.ResultCode, r.Data);
			}
			top.MoveTo(Activity.Resumed);
		}

		internal static void FinishStartedFor(Activity parent, Activity child, int requestCode)
		{
			foreach (var a in stack.Where(a => a.ResultTo == parent && a.ResultWho == child?.EmbeddedId && a.RequestCode == requestCode).ToArray())
				a.Finish();
		}

		internal static void ActivityDestroyed(Activity a)
		{
			dialogs.RemoveAll(d => d.Context == a || RootOf(d.Context as Activity) == a);
			pendingResults.RemoveAll(r => r.Root == a);
		}

		static Activity RootOf(Activity a)
		{
			while (a?.Parent != null)
				a = a.Parent;
			return a;
		}

		// --- dialogs, notifications ---

		internal static void DialogShown(Dialog d)
		{
			dialogs.Remove(d);
			dialogs.Add(d);
		}

		internal static void DialogDismissed(Dialog d) => dialogs.Remove(d);

		internal static void Notify(string tag, int id, Notification n) => Post(() =>
		{
			notifications.RemoveAll(x => x.Tag == tag && x.Id == id);
			notifications.Add((tag, id, n));
		});

		// --- permissions ---

		static readonly string[] runtimePermissions =
		{
			"android.permission.POST_NOTIFICATIONS", "android.permission.ACCESS_FINE_LOCATION", "android.permission.ACCESS_COARSE_LOCATION",
			"android.permission.CAMERA", "android.permission.READ_CONTACTS", "android.permission.READ_EXTERNAL_STORAGE",
			"android.permission.READ_MEDIA_IMAGES", "android.permission.CALL_PHONE",
		};

		internal static Permission CheckPermission(string permission) =>
			!runtimePermissions.Contains(permission) || grantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;

		// The system asks the user over the activity (which pauses meanwhile); the answer is
		// PermissionAnswer.
		internal static void RequestPermissions(Activity a, string[] permissions, int requestCode)
		{
			Enqueue(() =>
			{
				var results = permissions.Select(p =>
				{
					if (CheckPermission(p) == Permission.Granted)
						return Permission.Granted;
					if (PermissionAnswer)
					{
						grantedPermissions.Add(p);
						return Permission.Granted;
					}
					a.DeniedPermissions.Add(p);
					return Permission.Denied;
				}).ToArray();
				var root = RootOf(a);
				bool wasResumed = root.LifeState == Activity.Resumed;
				root.MoveTo(Activity.Started);
				a.DispatchPermissionsResult(requestCode, permissions, results);
				if (wasResumed && root == Top)
					root.MoveTo(Activity.Resumed);
			}, 0, null);
		}

		// --- services, broadcasts, system services ---

		// The app's service of this type (one instance, created and OnCreate'd on first use).
		public static Service GetService(Type serviceType) => Invoke(() =>
		{
			if (!services.TryGetValue(serviceType, out var s))
			{
				s = (Service)Activator.CreateInstance(serviceType, true);
				s.AttachBase(Application);
				services[serviceType] = s;
				s.OnCreate();
			}
			return s;
		});

		// Delivers a broadcast to the app's receivers whose [IntentFilter] takes its action; returns
		// how many received it.
		public static int SendBroadcast(Intent intent) => Invoke(() =>
		{
			var receivers = AppTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract
				&& (t == intent.ComponentType || t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))).ToList();
			foreach (var t in receivers)
				((BroadcastReceiver)Activator.CreateInstance(t, true)).OnReceive(Application, intent);
			return receivers.Count;
		});

		internal static Java.Lang.Object GetSystemService(Context context, string name)
		{
			switch (name)
			{
				case Context.LayoutInflaterService: return LayoutInflater.From(context);
				case Context.ActivityService: return Cached(name, () => new ActivityManager());
				case Context.ClipboardService: return Cached(name, () => new ClipboardManager());
				case Context.LocationService: return Cached(name, () => new Android.Locations.LocationManager());
				case Context.NotificationService: return Cached(name, () => new NotificationManager());
				case Context.VibratorService: return Cached(name, () => new Vibrator());
				case Context.VibratorManagerService: return Cached(name, () => new VibratorManager((Vibrator)GetSystemService(context, Context.VibratorService)));
				case Context.ConnectivityService: return Cached(name, () => Create("Android.Net.ConnectivityManager"));
				case Context.InputMethodService: return Cached(name, () => Create("Android.Views.InputMethods.InputMethodManager"));
				default: return null;
			}
		}

		static Java.Lang.Object Cached(string name, Func<Java.Lang.Object> create)
		{
			lock (systemServices)
			{
				if (!systemServices.TryGetValue(name, out var s))
					systemServices[name] = s = create();
				return s;
			}
		}

		static Java.Lang.Object Create(string typeName) =>
			FindType(typeName) is Type t ? (Java.Lang.Object)Activator.CreateInstance(t, true) : null;

		internal static bool AppIsForeground => stack.Any(a => a.LifeState >= Activity.Started);

		// --- types ---

		static IEnumerable<Type> AppTypes()
		{
			if (AppAssembly == null)
				return Array.Empty<Type>();
			try { return AppAssembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}

		internal static Type FindType(string fullName)
		{
			var t = AppAssembly?.GetType(fullName);
			if (t != null)
				return t;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				if (asm.GetType(fullName) is Type found)
					return found;
			return null;
		}
	}
}
