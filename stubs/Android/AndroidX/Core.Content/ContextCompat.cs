// Stand-in of AndroidX.Core.Content (no Android runs here): the compat helper hands on to the
// context. AndroidX.Core.Content.PM and .Res only need to exist as namespaces (the app names them
// in `using` lines); each holds the one real type kept here for that.
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.Content
{
	public class ContextCompat : Java.Lang.Object
	{
		public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
	}
}

namespace AndroidX.Core.Content.PM
{
	public sealed class PackageInfoCompat : Java.Lang.Object
	{
		PackageInfoCompat() { }
	}
}

namespace AndroidX.Core.Content.Res
{
	public sealed class ResourcesCompat : Java.Lang.Object
	{
		ResourcesCompat() { }
	}
}
