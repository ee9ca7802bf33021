// Stand-in of AndroidX.AppCompat (no Android runs here): the app only names the namespaces
// AndroidX.AppCompat.App and AndroidX.AppCompat.Content.Res in `using` lines; each holds the one real
// type kept here for that.
namespace AndroidX.AppCompat.App
{
	public sealed class AppCompatDelegate : Java.Lang.Object
	{
		AppCompatDelegate() { }
	}
}

namespace AndroidX.AppCompat.Content.Res
{
	public sealed class AppCompatResources : Java.Lang.Object
	{
		AppCompatResources() { }
	}
}
