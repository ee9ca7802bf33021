// Stand-in of Android.Content.Context (no Android runs here): every context of the one app on the
// stand-in device (Android.StandIn.Device) shares its resources, package, preferences and services.
using System;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.StandIn;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string ActivityService = "activity";
		public const string ClipboardService = "clipboard";
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";
		public const string LayoutInflaterService = "layout_inflater";
		public const string LocationService = "location";
		public const string NotificationService = "notification";
		public const string VibratorService = "vibrator";
		public const string VibratorManagerService = "vibrator_manager";

		protected Context() { }
		protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual Resources Resources => Device.Resources;
		public virtual Context ApplicationContext => (Context)Device.Application ?? this;
		public virtual string PackageName => Device.PackageName;
		public virtual PackageManager PackageManager => Device.PackageManager;
		public virtual ContentResolver ContentResolver => Device.ContentResolver;
		public virtual AssetManager Assets => Device.Assets;

		public virtual void StartActivity(Intent intent) => Device.StartActivity(this, intent, -1);
		/// <summary>
		/// The options bundle is ignored in this stub, unlike Android, which applies the launch
		/// options it carries.
		/// </summary>
		public virtual void StartActivity(Intent intent, Android.OS.Bundle options) => Device.StartActivity(this, intent, -1);
		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Device.GetSharedPreferences(name);
		public virtual Java.Lang.Object GetSystemService(string name) => Device.GetSystemService(this, name);
		public virtual Permission CheckSelfPermission(string permission) => Device.CheckPermission(permission);
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper(Context @base) { BaseContext = @base; }
		protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public Context BaseContext { get; private set; }
		internal void AttachBase(Context @base) => BaseContext = @base;
	}

	[Flags]
	public enum FileCreationMode
	{
		Private = 0,
		WorldReadable = 1,
		WorldWriteable = 2,
		Append = 32768,
	}

	[Flags]
	public enum ActivityFlags
	{
		ClearTask = 0x00008000,
		ClearTop = 0x04000000,
		NewTask = 0x10000000,
		SingleTop = 0x20000000,
	}

	public class ActivityNotFoundException : Java.Lang.Exception
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}
}
