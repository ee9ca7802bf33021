// Stand-in of Android.Views.Window (no Android runs here): each activity's or dialog's window holds a
// decor view (a frame with the android:id/content frame inside), its flags, colours and size settings.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Android.Views
{
	public class Window : Java.Lang.Object
	{
		readonly FrameLayout decor;
		readonly FrameLayout content;

		public Window(Context context)
		{
			Context = context;
			decor = new FrameLayout(context);
			content = new FrameLayout(context) { Id = Android.Resource.Id.Content };
			decor.AddView(content, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
			// The decor counts as attached from construction, so views added under it are attached
			// at once; on Android attachment waits until the window is added to the window
			// manager.
			decor.DispatchAttached(true);
			Attributes = new WindowManagerLayoutParams();
			InsetsController = new StandInInsetsController();
		}

		public Context Context { get; }
		public View DecorView => decor;
		public View CurrentFocus => decor.FindFocus();
		public T FindViewById<T>(int id) where T : View => decor.FindViewById<T>(id);
		public View FindViewById(int id) => decor.FindViewById(id);

		public void SetContentView(View view) => SetContentView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
		public void SetContentView(View view, ViewGroup.LayoutParams @params) { content.RemoveAllViews(); content.AddView(view, @params); }
		public void SetContentView(int layoutResID) { content.RemoveAllViews(); LayoutInflater.From(Context).Inflate(layoutResID, content, true); }
		public void AddContentView(View view, ViewGroup.LayoutParams @params) => content.AddView(view, @params);

		/// <summary>
		/// Setting replaces the whole object, while Android copies the given fields into the
		/// window's own parameters.
		/// </summary>
		public WindowManagerLayoutParams Attributes { get; set; }
		public WindowManagerFlags Flags => Attributes.Flags;
		public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;
		public void ClearFlags(WindowManagerFlags flags) => Attributes.Flags &= ~flags;

		readonly HashSet<WindowFeatures> features = new HashSet<WindowFeatures>();
		/// <summary>
		/// Always true here and accepted at any time; Android throws if content was already set and
		/// reports whether the feature is supported.
		/// </summary>
		public bool RequestFeature(WindowFeatures featureId) { features.Add(featureId); return true; }
		public bool HasFeature(WindowFeatures featureId) => features.Contains(featureId);

		public Drawable BackgroundDrawable { get; private set; }
		public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;
		public void SetBackgroundDrawableResource(int resId) => BackgroundDrawable = Android.StandIn.ResourceTable.GetDrawable(resId);
		public void SetDimAmount(float amount) => Attributes.DimAmount = amount;
		public void SetGravity(GravityFlags gravity) => Attributes.Gravity = gravity;
		public void SetLayout(int width, int height) { Attributes.Width = width; Attributes.Height = height; }

		public Color StatusBarColor { get; set; }
		public Color NavigationBarColor { get; set; }
		public void SetStatusBarColor(Color color) => StatusBarColor = color;
		public void SetNavigationBarColor(Color color) => NavigationBarColor = color;

		public bool DecorFitsSystemWindows { get; private set; } = true;
		public void SetDecorFitsSystemWindows(bool decorFitsSystemWindows) => DecorFitsSystemWindows = decorFitsSystemWindows;
		public IWindowInsetsController InsetsController { get; }

		sealed class StandInInsetsController : Java.Lang.Object, IWindowInsetsController
		{
			public int HiddenTypes { get; private set; }
			public void Hide(int types) => HiddenTypes |= types;
			public void Show(int types) => HiddenTypes &= ~types;
		}
	}

	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
		public GravityFlags Gravity { get; set; }
		public float DimAmount { get; set; }
		public WindowManagerFlags Flags { get; set; }
	}

	public interface IWindowInsetsController
	{
		int HiddenTypes { get; }
		void Hide(int types);
		void Show(int types);
	}

	public sealed class WindowInsets : Java.Lang.Object
	{
		WindowInsets() { }
		public static class Type
		{
			public static int StatusBars() => 1;
			public static int NavigationBars() => 2;
			public static int Ime() => 8;
			public static int SystemBars() => 7;
		}
	}

	public class Surface : Java.Lang.Object { }
}

// Namespaces named only by using lines: a namespace exists in an assembly through a type in it.
namespace Android.Views.Accessibility { internal static class NamespaceMarker { } }
namespace Android.Views.AccessibilityServices { internal static class NamespaceMarker { } }
namespace Android.Views.Inputmethods { internal static class NamespaceMarker { } }
