// Stand-in of AndroidX.Core.App (no Android runs here): the compat helpers hand on to the activity.
using Android.App;

namespace AndroidX.Core.App
{
	public class ActivityCompat : Java.Lang.Object
	{
		public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
		public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => activity.ShouldShowRequestPermissionRationale(permission);
	}
}
