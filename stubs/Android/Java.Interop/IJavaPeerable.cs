// Stand-in of Java.Interop.IJavaPeerable (no Android runs here): a managed peer of a Java object.
namespace Java.Interop
{
	public interface IJavaPeerable : System.IDisposable
	{
		JniObjectReference PeerReference { get; }

		JniPeerMembers JniPeerMembers { get; }
	}
}
