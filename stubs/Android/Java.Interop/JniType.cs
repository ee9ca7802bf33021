// Stand-in of Java.Interop.JniType (no Android runs here): a Java class by its JNI name. No JVM loads
// it, so its class reference is null.
namespace Java.Interop
{
	public sealed class JniType
	{
		public JniType (string classname)
		{
			Name = classname;
		}

		public string Name { get; }

		public JniObjectReference PeerReference => default;
	}
}
