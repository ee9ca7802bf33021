/*
 * Gives the runtime a concrete type for wrapping Java AnimatedImageProvider objects that have no
 * managed subclass. It answers Id and Image by calling the Java getters, resolving them against
 * its own _members table, which the JniPeerMembers override exposes.
 */
using Android.Runtime;

namespace Com.Yandex.Runtime.Image;

// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='AnimatedImageProvider']"
[global::Android.Runtime.Register ("com/yandex/runtime/image/AnimatedImageProvider", DoNotGenerateAcw=true)]
internal class AnimatedImageProviderInvoker : AnimatedImageProvider {

	/// <summary>
	/// Used only to wrap an existing handle and never creates a Java instance.
	/// </summary>
	public AnimatedImageProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/runtime/image/AnimatedImageProvider", typeof (AnimatedImageProviderInvoker));

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='AnimatedImageProvider']/method[@name='getId' and count(parameter)=0]"
	public unsafe override string? Id {
		[global::Android.Runtime.Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler")]
		get {
			const string __id = "getId.()Ljava/lang/String;";
			// InvokeAbstractObjectMethod dispatches virtually to the Java object's own getId.
			// GetString turns the result into a managed string and frees the local reference.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='AnimatedImageProvider']/method[@name='getImage' and count(parameter)=0]"
	public unsafe override global::Java.Lang.Object? Image {
		[global::Android.Runtime.Register ("getImage", "()Ljava/lang/Object;", "GetGetImageHandler")]
		get {
			const string __id = "getImage.()Ljava/lang/Object;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// Wraps the result as a plain Java.Lang.Object that owns the local reference, or
			// returns null when Java returns null.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
}
