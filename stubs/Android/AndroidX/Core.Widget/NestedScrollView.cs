// Stand-in of AndroidX.Core.Widget (no Android runs here): a NestedScrollView is a plain ScrollView.
using Android.Content;
using Android.Util;

namespace AndroidX.Core.Widget
{
	public class NestedScrollView : Android.Widget.ScrollView
	{
		public NestedScrollView(Context context) : base(context) { }
		public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}
