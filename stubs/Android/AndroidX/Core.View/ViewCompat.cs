// Stand-in of AndroidX.Core.View (no Android runs here): the stand-in screen's system bars are fixed
// (status bar 24dp on top, navigation bar 48dp at the bottom, keyboard not counted); a window-insets
// listener is called once on the UI thread with them, as after the first layout pass.
using System.Collections.Generic;
using AndroidX.Core.Graphics;
using Android.Views;

namespace AndroidX.Core.View
{
	public interface IOnApplyWindowInsetsListener
	{
		WindowInsetsCompat OnApplyWindowInsets(Android.Views.View v, WindowInsetsCompat insets);
	}

	public class WindowInsetsCompat : Java.Lang.Object
	{
		internal const int StatusBarHeight = 72, NavigationBarHeight = 144;

		public static class Type
		{
			public static int StatusBars() => 1;
			public static int NavigationBars() => 2;
			public static int CaptionBar() => 4;
			public static int Ime() => 8;
			public static int SystemBars() => 7;
		}

		public class Builder : Java.Lang.Object
		{
			readonly Dictionary<int, Insets> byType = new Dictionary<int, Insets>();
			public Builder() { }
			public Builder(WindowInsetsCompat insets) { foreach (var pair in insets.byType) byType[pair.Key] = pair.Value; }
			public Builder SetInsets(int typeMask, Insets insets)
			{
				for (int bit = 1; bit <= 8; bit <<= 1) if ((typeMask & bit) != 0) byType[bit] = insets;
				return this;
			}
			public WindowInsetsCompat Build() => new WindowInsetsCompat(new Dictionary<int, Insets>(byType));
		}

		readonly Dictionary<int, Insets> byType;
		WindowInsetsCompat(Dictionary<int, Insets> byType) { this.byType = byType; }

		internal static WindowInsetsCompat ForStandInScreen() => new WindowInsetsCompat(new Dictionary<int, Insets>
		{
			[Type.StatusBars()] = Insets.Of(0, StatusBarHeight, 0, 0),
			[Type.NavigationBars()] = Insets.Of(0, 0, 0, NavigationBarHeight),
		});

		public static WindowInsetsCompat Consumed { get; } = new WindowInsetsCompat(new Dictionary<int, Insets>());

		// Per side the largest inset among the types asked for.
		public Insets GetInsets(int typeMask)
		{
			int l = 0, t = 0, r = 0, b = 0;
			foreach (var kv in byType)
				if ((kv.Key & typeMask) != 0)
				{
					l = System.Math.Max(l, kv.Value.Left); t = System.Math.Max(t, kv.Value.Top);
					r = System.Math.Max(r, kv.Value.Right); b = System.Math.Max(b, kv.Value.Bottom);
				}
			return Insets.Of(l, t, r, b);
		}
		public Insets SystemWindowInsets => GetInsets(Type.SystemBars());
		/// <summary>
		/// Here this answers true if any type in the mask has an entry, even an all-zero one;
		/// Android answers true only when every type in the mask is visible.
		/// </summary>
		public bool IsVisible(int typeMask)
		{
			foreach (var type in byType.Keys)
				if ((type & typeMask) != 0) return true;
			return false;
		}
		public bool IsConsumed => byType.Count == 0;
		public WindowInsetsCompat ConsumeSystemWindowInsets() => Consumed;
	}

	public static class ViewCompat
	{
		public static void SetOnApplyWindowInsetsListener(Android.Views.View v, IOnApplyWindowInsetsListener listener)
		{
			// A null listener is ignored here, where AndroidX removes the view's listener. The
			// insets the listener returns are dropped, not applied to the view.
			if (listener != null) v.Post(() => listener.OnApplyWindowInsets(v, WindowInsetsCompat.ForStandInScreen()));
		}
	}

	public static class WindowCompat
	{
		public static void SetDecorFitsSystemWindows(Window window, bool decorFitsSystemWindows) => window.SetDecorFitsSystemWindows(decorFitsSystemWindows);
	}
}
