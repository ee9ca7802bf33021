// Stand-in of AndroidX.Lifecycle (no Android runs here): the app only names the namespace in `using`
// lines; it holds the one real type kept here for that.
namespace AndroidX.Lifecycle
{
	public interface ILifecycleOwner
	{
	}
}
