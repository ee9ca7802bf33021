// Stand-in of Android.Views.LayoutInflater (no Android runs here): inflates Resources/layout/<name>.xml
// through the stand-in's XML inflater (Android.StandIn.Inflater).
using Android.Content;

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		protected LayoutInflater(Context context) { Context = context; }
		public Context Context { get; }
		public static LayoutInflater From(Context context) => new LayoutInflater(context);
		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
		public View Inflate(int resource, ViewGroup root, bool attachToRoot) => Android.StandIn.Inflater.Inflate(Context, resource, root, attachToRoot);
	}
}
