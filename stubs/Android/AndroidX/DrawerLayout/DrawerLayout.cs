// Stand-in of AndroidX.DrawerLayout.Widget (no Android runs here): only named by the app's using lines.
using Android.Content;
using Android.Views;

namespace AndroidX.DrawerLayout.Widget
{
	public class DrawerLayout : ViewGroup
	{
		public DrawerLayout(Context context) : base(context) { }
	}
}
