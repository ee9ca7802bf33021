// Stand-in of Android.Content.Intent and its companions (no Android runs here): an intent names its
// target (an activity type of the app, a component of another package, or an action) and carries
// extras; the stand-in device (Android.StandIn.Device) resolves and starts it.
using System;
using System.Collections.Generic;
using Android.OS;
using Uri = Android.Net.Uri;

namespace Android.Content
{
	public class Intent : Java.Lang.Object
	{
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionPick = "android.intent.action.PICK";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionView = "android.intent.action.VIEW";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string ExtraText = "android.intent.extra.TEXT";
		internal const string ExtraIntent = "android.intent.extra.INTENT";
		internal const string ExtraTitle = "android.intent.extra.TITLE";

		Bundle extras;
		readonly List<string> categories = new List<string>();

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Uri uri) { Action = action; Data = uri; }
		public Intent(Context packageContext, Type type) { SetClass(packageContext, type); }

		public string Action { get; private set; }
		public Uri Data { get; private set; }
		internal string Type { get; private set; }
		internal ActivityFlags Flags { get; private set; }
		internal ComponentName Component { get; private set; }
		// The app's class this intent names explicitly (SetClass / Intent(Context, Type)).
		internal Type ComponentType { get; private set; }

		public Bundle Extras => extras == null ? null : new Bundle(extras);

		public Intent SetAction(string action) { Action = action; return this; }
		public Intent SetData(Uri data) { Data = data; Type = null; return this; }
		public Intent SetType(string type) { Type = type; Data = null; return this; }
		public Intent AddCategory(string category) { if (!categories.Contains(category)) categories.Add(category); return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetComponent(ComponentName component) { Component = component; ComponentType = null; return this; }
		public Intent SetClass(Context packageContext, Type type)
		{
			ComponentType = type;
			// A null context falls back to the device's package name in this stub, unlike Android,
			// which throws because it reads the package from the context.
			Component = new ComponentName(packageContext?.PackageName ?? Android.StandIn.Device.PackageName, type.FullName);
			return this;
		}

		public Intent PutExtra(string name, string value) => Put(name, value);
		public Intent PutExtra(string name, bool value) => Put(name, value);
		public Intent PutExtra(string name, int value) => Put(name, value);
		public Intent PutExtra(string name, double value) => Put(name, value);
		public Intent PutExtras(Bundle extras)
		{
			if (extras != null) foreach (var kv in extras.Map) Put(kv.Key, kv.Value);
			return this;
		}

		public string GetStringExtra(string name) => extras?.Get(name) as string;
		public bool GetBooleanExtra(string name, bool defaultValue) => extras?.Get(name) is bool v ? v : defaultValue;
		public int GetIntExtra(string name, int defaultValue) => extras?.Get(name) is int v ? v : defaultValue;
		public double GetDoubleExtra(string name, double defaultValue) => extras?.Get(name) is double v ? v : defaultValue;

		public static Intent CreateChooser(Intent target, string title)
		{
			var chooser = new Intent(ActionChooser);
			chooser.Put(ExtraIntent, target);
			chooser.Put(ExtraTitle, title);
			return chooser;
		}

		// The action, data, type, class and categories (not the extras), as Intent.filterEquals.
		internal bool FilterEquals(Intent other) =>
			other != null && Action == other.Action && Equals(Data?.ToString(), other.Data?.ToString()) && Type == other.Type
			&& ComponentType == other.ComponentType && Equals(Component?.ClassName, other.Component?.ClassName)
			&& categories.Count == other.categories.Count && !categories.Exists(c => !other.categories.Contains(c));

		Intent Put(string name, object value)
		{
			(extras ??= new Bundle()).Put(name, value);
			return this;
		}

		public override string ToString()
		{
			var parts = new List<string>();
			if (Action != null) parts.Add("act=" + Action);
			if (Data != null) parts.Add("dat=" + Data);
			if (Type != null) parts.Add("typ=" + Type);
			if (Component != null) parts.Add("cmp=" + Component.PackageName + "/" + Component.ClassName);
			if (extras != null) parts.Add("(has extras)");
			// The component prints as package/full class name; Android shortens a class that sits
			// in its own package to a leading dot and the short name.
			return "Intent { " + string.Join(" ", parts) + " }";
		}
	}

	public sealed class ComponentName : Java.Lang.Object
	{
		public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public string PackageName { get; }
		public string ClassName { get; }
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; } = true;
		public bool Exported { get; set; }
		public string Name { get; set; }
		public string Permission { get; set; }
	}

	public sealed class ClipData : Java.Lang.Object
	{
		ClipData(string label, string text) { Label = label; Text = text; }
		internal string Label { get; }
		internal string Text { get; }
		public static ClipData NewPlainText(string label, string text) => new ClipData(label, text);
	}

	public class ClipboardManager : Java.Lang.Object
	{
		internal ClipboardManager() { }
		public ClipData PrimaryClip { get; set; }
	}

	// No content provider is installed on the stand-in device: every query finds nothing (null, as
	// Android answers for an unknown authority).
	public class ContentResolver : Java.Lang.Object
	{
		internal ContentResolver() { }
		public Android.Database.ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;
	}

	public interface IDialogInterface
	{
		void Cancel();
		void Dismiss();
	}

	public interface IDialogInterfaceOnDismissListener
	{
		void OnDismiss(IDialogInterface dialog);
	}

	public interface IDialogInterfaceOnKeyListener
	{
		bool OnKey(IDialogInterface dialog, Android.Views.Keycode keyCode, Android.Views.KeyEvent e);
	}

	public interface ISharedPreferences
	{
		IDictionary<string, object> All { get; }
		bool Contains(string key);
		ISharedPreferencesEditor Edit();
		bool GetBoolean(string key, bool defValue);
		string GetString(string key, string defValue);
	}

	public interface ISharedPreferencesEditor
	{
		void Apply();
		bool Commit();
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor Remove(string key);
	}
}
