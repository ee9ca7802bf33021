// Stand-in of AndroidX.Fragment (no Android runs here): the app only names the namespace
// AndroidX.Fragment.App in `using` lines; it holds the one real type kept here for that.
namespace AndroidX.Fragment.App
{
	public sealed class FragmentManager : Java.Lang.Object
	{
		FragmentManager() { }
	}
}
