// Stand-in of Android.Views enums and flags (no Android runs here): Android's values, the names the app uses.
using System;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17,
		Top = 48, Bottom = 80, Start = 8388611, End = 8388613
	}

	[Flags]
	public enum SystemUiFlags
	{
		Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LightNavigationBar = 16,
		LayoutStable = 256, LayoutHideNavigation = 512, LayoutFullscreen = 1024, LightStatusBar = 8192
	}

	[Flags]
	public enum StatusBarVisibility
	{
		Visible = 0, Hidden = 1, LightNavigationBar = 16, LightStatusBar = 8192
	}

	[Flags]
	public enum WindowManagerFlags
	{
		DimBehind = 2, LayoutNoLimits = 512, Fullscreen = 1024, TranslucentStatus = 67108864,
		TranslucentNavigation = 134217728, DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
	}

	public enum WindowFeatures { NoTitle = 1 }

	public enum DescendantFocusability { BeforeDescendants = 0x20000, AfterDescendants = 0x40000, BlockDescendants = 0x60000 }

	public enum MeasureSpecMode { Unspecified = 0, Exactly = 0x40000000, AtMost = unchecked((int)0x80000000) }

	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4 }

	public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }

	/// <summary>
	/// Only these three of Android's key codes have a name here.
	/// </summary>
	public enum Keycode { Unknown = 0, Back = 4, Enter = 66 }
}
