// Stand-in of Android.Widget.Toast (no Android runs here): Show puts the toast's text on the device's screen.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		public Toast(Context context) { Context = context; }
		public Context Context { get; }
		public string Text { get; private set; }
		public ToastLength Duration { get; set; }
		public View View { get; set; }
		public GravityFlags Gravity { get; private set; }

		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { Text = text, Duration = duration };
		public void SetText(string s) => Text = s;
		public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) => Gravity = gravity;

		// A custom view shows the texts of its text views.
		public void Show() => Android.StandIn.Device.ShowToast(View == null ? Text : string.Join(" ", Texts(View)));

		static System.Collections.Generic.IEnumerable<string> Texts(View v)
		{
			if (v.Visibility != ViewStates.Visible) yield break;
			if (v is TextView t && t.Text.Length > 0) yield return t.Text;
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					foreach (var s in Texts(g.GetChildAt(i))) yield return s;
		}
	}
}
