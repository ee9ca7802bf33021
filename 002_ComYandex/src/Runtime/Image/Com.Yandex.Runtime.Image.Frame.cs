/*
 * Binds the Java Frame class, which pairs an ImageProvider with a long duration. The public
 * constructor builds the Java object from those two values, and Duration and Image read them back
 * through virtual Java calls. The cb_/n_ callback pairs let Java reach overrides in a managed
 * subclass. Every member lookup goes through the shared _members table.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Runtime.Image;

// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='Frame']"
[global::Android.Runtime.Register ("com/yandex/runtime/image/Frame", DoNotGenerateAcw=true)]
public class Frame : global::Java.Lang.Object {
	/// <summary>
	/// The single member table for Frame, keyed by Java class name and managed type. Both the
	/// constructor and the getters resolve through it.
	/// </summary>
	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/runtime/image/Frame", typeof (Frame));

	internal static new IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an existing Java Frame without creating one.
	/// </summary>
	protected Frame (IntPtr is_handle, JniHandleOwnership transfer) : base (is_handle, transfer)
	{
	}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='Frame']/constructor[@name='Frame' and count(parameter)=2 and parameter[1][@type='com.yandex.runtime.image.ImageProvider'] and parameter[2][@type='long']]"
	[global::Android.Runtime.Register (".ctor", "(Lcom/yandex/runtime/image/ImageProvider;J)V", "")]
	public unsafe Frame (global::Com.Yandex.Runtime.Image.ImageProvider? image, long duration) : base (global::System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// Creation is skipped when the runtime has already bound this peer to a Java object.
		if (Handle != global::System.IntPtr.Zero)
			return;

		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null image reaches Java as a null reference. duration is passed as a Java long
			// with no conversion.
			__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
			__args [1] = new JniArgumentValue (duration);
			// Start and Finish must get the same constructor signature and arguments so that the
			// (ImageProvider, long) Java constructor is the one that runs.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/yandex/runtime/image/ImageProvider;J)V", ((object) this).GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Lcom/yandex/runtime/image/ImageProvider;J)V", this, __args);
		} finally {
			// Keeps image reachable until the Java constructor has finished with its reference.
			GC.KeepAlive (image);
		}
	}

	/// <summary>
	/// Created on the first request and then reused.
	/// </summary>
	static Delegate? cb_getDuration;
#pragma warning disable 0169
	static Delegate GetGetDurationHandler ()
	{
		if (cb_getDuration is null)
			cb_getDuration = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetDuration);
		return cb_getDuration;
	}

	static long n_GetDuration (IntPtr jnienv, IntPtr native__this)
	{
		// Finds the managed peer behind the Java 'this' without taking ownership of the caller's
		// reference, then hands its Duration back as a Java long.
		global::Com.Yandex.Runtime.Image.Frame __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.Frame> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Duration;
	}
#pragma warning restore 0169

	static Delegate? cb_getImage;
#pragma warning disable 0169
	static Delegate GetGetImageHandler ()
	{
		if (cb_getImage is null)
			cb_getImage = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetImage);
		return cb_getImage;
	}

	static IntPtr n_GetImage (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Yandex.Runtime.Image.Frame __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.Frame> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new local reference to the provider, or a null reference when Image is null.
		return JNIEnv.ToLocalJniHandle (__this.Image);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='Frame']/method[@name='getDuration' and count(parameter)=0]"
	public virtual unsafe long Duration {
		[global::Android.Runtime.Register ("getDuration", "()J", "GetGetDurationHandler")]
		get {
			const string __id = "getDuration.()J";
			// The call is made with a null argument list because getDuration takes no parameters,
			// and the 64-bit result is returned unchanged.
			return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='Frame']/method[@name='getImage' and count(parameter)=0]"
	public virtual unsafe global::Com.Yandex.Runtime.Image.ImageProvider? Image {
		[global::Android.Runtime.Register ("getImage", "()Lcom/yandex/runtime/image/ImageProvider;", "GetGetImageHandler")]
		get {
			const string __id = "getImage.()Lcom/yandex/runtime/image/ImageProvider;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The wrapper owns the returned local reference and is null when Java returns null.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
}
