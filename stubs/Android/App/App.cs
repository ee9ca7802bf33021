// Stand-in of Android.App (no Android runs here): the Application and its lifecycle callbacks,
// dialogs on the stand-in device's screen (Android.StandIn.Device), services, the manifest
// attributes, notifications (kept by the device) and the small types around them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
	public class Application : ContextWrapper
	{
		readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

		public Application() : base((Context)null) { }
		protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public static Context Context => Device.Application;

		public virtual void OnCreate() { }
		public virtual void OnTerminate() { }

		public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);
		public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Remove(callback);

		internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
		{
			foreach (var c in callbacks.ToArray())
				call(c);
		}

		public interface IActivityLifecycleCallbacks
		{
			void OnActivityCreated(Activity activity, Bundle savedInstanceState);
			void OnActivityDestroyed(Activity activity);
			void OnActivityPaused(Activity activity);
			void OnActivityResumed(Activity activity);
			void OnActivitySaveInstanceState(Activity activity, Bundle outState);
			void OnActivityStarted(Activity activity);
			void OnActivityStopped(Activity activity);
		}
	}

	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		bool created, cancelable = true;
		IDialogInterfaceOnDismissListener onDismiss;
		IDialogInterfaceOnKeyListener onKey;

		public Dialog(Context context) : this(context, 0) { }
		/// <summary>
		/// The theme id is ignored here; Android wraps the dialog's context in that theme.
		/// </summary>
		public Dialog(Context context, int themeResId)
		{
			Context = context;
			Window = new Window(context);
		}

		public Context Context { get; }
		public Window Window { get; }
		internal bool IsShowing { get; private set; }
		internal bool CanceledOnTouchOutside { get; private set; } = true;

		public T FindViewById<T>(int id) where T : View => Window.FindViewById<T>(id);
		public View FindViewById(int id) => Window.FindViewById(id);
		public void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);
		public void SetContentView(View view) => Window.SetContentView(view);

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }

		public void Show()
		{
			if (IsShowing)
				return;
			// Showing a dialog over a destroyed activity returns silently here; Android throws a
			// WindowManager.BadTokenException.
			if ((Context as Activity)?.IsDestroyed == true)
				return;
			if (!created)
			{
				created = true;
				OnCreate(null);
			}
			OnStart();
			IsShowing = true;
			Device.DialogShown(this);
		}

		public void Dismiss()
		{
			if (!Device.IsUiThread)
			{
				Device.Post(Dismiss);
				return;
			}
			if (!IsShowing)
				return;
			IsShowing = false;
			Device.DialogDismissed(this);
			if (onDismiss != null)
				Device.Post(() => onDismiss.OnDismiss(this));
		}

		public void Cancel() => Dismiss();

		public virtual void SetCancelable(bool flag) => cancelable = flag;
		/// <summary>
		/// Android also makes the dialog cancelable when this is set to true; here the cancelable
		/// flag is left as it was.
		/// </summary>
		public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;
		public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => onDismiss = listener;
		public void SetOnKeyListener(IDialogInterfaceOnKeyListener listener) => onKey = listener;

		public virtual void OnBackPressed()
		{
			if (cancelable)
				Cancel();
		}

		public virtual bool DispatchKeyEvent(KeyEvent e)
		{
			if (onKey != null && onKey.OnKey(this, e.KeyCode, e))
				return true;
			if (e.KeyCode != Keycode.Back)
				return false;
			if (e.Action == KeyEventActions.Up)
				OnBackPressed();
			return true;
		}
	}

	public class AlertDialog : Dialog
	{
		protected AlertDialog(Context context) : base(context) { }
	}

	public abstract class Service : ContextWrapper
	{
		protected Service() : base((Context)null) { }
		protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public virtual void OnCreate() { }
	}

	public class ActivityManager : Java.Lang.Object
	{
		internal ActivityManager() { }

		// The stand-in device runs one app process: the app's own.
		public IList<RunningAppProcessInfo> RunningAppProcesses => new List<RunningAppProcessInfo>
		{
			new RunningAppProcessInfo { ProcessName = Device.PackageName, Importance = Device.AppIsForeground ? Importance.Foreground : Importance.Cached },
		};

		public class RunningAppProcessInfo : Java.Lang.Object
		{
			public string ProcessName { get; internal set; }
			public Importance Importance { get; internal set; }
		}
	}

	public enum Importance
	{
		Foreground = 100,
		Visible = 200,
		Service = 300,
		Cached = 400,
		Gone = 1000,
	}

	public sealed class ActivityOptions : Java.Lang.Object
	{
		readonly int enterResId, exitResId;
		ActivityOptions(int enterResId, int exitResId) { this.enterResId = enterResId; this.exitResId = exitResId; }

		public static ActivityOptions MakeCustomAnimation(Context context, int enterResId, int exitResId) => new ActivityOptions(enterResId, exitResId);

		public Bundle ToBundle()
		{
			var b = new Bundle();
			b.Put("android:activity.animEnterRes", enterResId);
			b.Put("android:activity.animExitRes", exitResId);
			return b;
		}
	}

	public sealed class PendingIntent : Java.Lang.Object
	{
		// As the system keeps them: one pending intent per request code and intent (its action, data
		// and component; extras aside). Asked for again, it is the same one; UpdateCurrent puts the new
		// intent's extras in it.
		internal static readonly List<PendingIntent> Issued = new List<PendingIntent>();
		Context context;
		readonly int requestCode;
		PendingIntent(Context context, int requestCode, Intent intent) { this.context = context; this.requestCode = requestCode; Intent = intent; }
		internal Intent Intent { get; private set; }

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
		{
			lock (Issued)
			{
				var same = Issued.Find(p => p.requestCode == requestCode && p.Intent.Action == intent.Action && Equals(p.Intent.Data, intent.Data) && p.Intent.ComponentType == intent.ComponentType);
				if (same == null)
					Issued.Add(same = new PendingIntent(context, requestCode, intent));
				else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
					(same.context, same.Intent) = (context, intent);
				return same;
			}
		}

		// What tapping the notification does: starts the intent as a new task.
		public void Send() => Device.Invoke(() => context.StartActivity(Intent.AddFlags(ActivityFlags.NewTask)));
	}

	[Flags]
	public enum PendingIntentFlags
	{
		UpdateCurrent = 0x08000000,
		Immutable = 0x04000000,
	}

	public class Notification : Java.Lang.Object
	{
		internal Notification(string channelId, int icon, string title, string text, bool autoCancel, PendingIntent contentIntent)
		{
			ChannelId = channelId;
			Icon = icon;
			ContentIntent = contentIntent;
			Extras = new Bundle();
			Extras.PutString("android.title", title);
			Extras.PutString("android.text", text);
			AutoCancel = autoCancel;
		}

		public string ChannelId { get; }
		public int Icon { get; }
		public PendingIntent ContentIntent { get; }
		public Bundle Extras { get; }
		internal bool AutoCancel { get; }

		public class Builder : Java.Lang.Object
		{
			readonly string channelId;
			int icon;
			string title, text;
			bool autoCancel;
			PendingIntent contentIntent;

			[Obsolete]
			public Builder(Context context) { }
			public Builder(Context context, string channelId) { this.channelId = channelId; }

			public Builder SetSmallIcon(int icon) { this.icon = icon; return this; }
			public Builder SetContentTitle(string title) { this.title = title; return this; }
			public Builder SetContentText(string text) { this.text = text; return this; }
			public Builder SetAutoCancel(bool autoCancel) { this.autoCancel = autoCancel; return this; }
			public Builder SetContentIntent(PendingIntent intent) { contentIntent = intent; return this; }
			[Obsolete]
			public Builder SetSound(Android.Net.Uri sound) => this;
			public Notification Build() => new Notification(channelId, icon, title, text, autoCancel, contentIntent);
		}
	}

	public class NotificationChannel : Java.Lang.Object
	{
		public NotificationChannel(string id, string name, [GeneratedEnum] NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
		internal string Id { get; }
		internal string Name { get; }
		internal NotificationImportance Importance { get; }
	}

	public enum NotificationImportance
	{
		None = 0,
		Min = 1,
		Low = 2,
		Default = 3,
		High = 4,
	}

	public class NotificationManager : Java.Lang.Object
	{
		readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
		internal NotificationManager() { }

		public static NotificationManager FromContext(Context context) => (NotificationManager)context.GetSystemService(Context.NotificationService);

		/// <summary>
		/// A channel whose id is already held is replaced whole here. Android keeps the existing
		/// channel and changes at most its name, its description and, in some cases, a lowered
		/// importance.
		/// </summary>
		public void CreateNotificationChannel(NotificationChannel channel) => channels[channel.Id] = channel;
		public void Notify(int id, Notification notification) => Notify(null, id, notification);
		public void Notify(string tag, int id, Notification notification) => Device.Notify(tag, id, notification);
	}

	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1,
	}

	public enum OverrideTransition
	{
		Open = 0,
		Close = 1,
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool Exported { get; set; }
		public string Label { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public bool MainLauncher { get; set; }
		public string Name { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public string Theme { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public bool Debuggable { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
	}
}
