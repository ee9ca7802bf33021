// Stand-in of Android.Runtime.JniHandleOwnership (no Android runs here): how a wrapper takes over a JNI handle.
namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}
}
