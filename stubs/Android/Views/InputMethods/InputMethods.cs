// Stand-in of Android.Views.InputMethods (no Android runs here): the soft keyboard is only a shown/hidden state.
using System;
using Android.Widget;

namespace Android.Views.InputMethods
{
	[Flags] public enum ShowFlags { None = 0, Implicit = 1, Forced = 2 }
	[Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	public class InputMethodManager : Java.Lang.Object
	{
		public bool IsSoftInputShown { get; private set; }
		/// <summary>
		/// The token and flags are ignored, so any call hides the keyboard; Android hides it only
		/// for the window holding it.
		/// </summary>
		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) { bool was = IsSoftInputShown; IsSoftInputShown = false; return was; }
		public bool ShowSoftInput(View view, ShowFlags flags) { if (view == null || !view.IsFocused) return false; IsSoftInputShown = true; return true; }
		public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => IsSoftInputShown = !IsSoftInputShown;
	}
}
