// Stand-in of the framework's resource ids (Android.Resource) and permission names (Android.Manifest)
// (no Android runs here): the ids and names the app and its layouts use (@android:id/...).
namespace Android
{
	public sealed partial class Resource
	{
		public sealed class Id
		{
			public const int Content = 0x01020002;
			public const int Tabcontent = 0x01020011;
			public const int Tabhost = 0x01020012;
			public const int TabHost = Tabhost;
			public const int Tabs = 0x01020013;
		}

		public sealed class Color
		{
			public const int Transparent = 0x0106000d;
		}
	}

	public sealed partial class Manifest
	{
		public sealed class Permission
		{
			public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string Camera = "android.permission.CAMERA";
			public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
		}
	}
}
