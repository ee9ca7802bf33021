/*
 * Gives the runtime a concrete type for wrapping Java ImageProvider objects that have no managed
 * subclass. It answers Id and Image by calling the Java getters through its own _members table,
 * which the JniPeerMembers override exposes.
 */
using Android.Graphics;
using Android.Runtime;

namespace Com.Yandex.Runtime.Image;

[global::Android.Runtime.Register ("com/yandex/runtime/image/ImageProvider", DoNotGenerateAcw=true)]
internal class ImageProviderInvoker : ImageProvider {

	/// <summary>
	/// Used only to wrap an existing handle, so it never creates a Java object.
	/// </summary>
	public ImageProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/runtime/image/ImageProvider", typeof (ImageProviderInvoker));

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/method[@name='getId' and count(parameter)=0]"
	public unsafe override string? Id {
		[global::Android.Runtime.Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler")]
		get {
			const string __id = "getId.()Ljava/lang/String;";
			// Dispatches virtually to the Java object's own getId. GetString converts the result
			// and frees the local reference.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/method[@name='getImage' and count(parameter)=0]"
	public unsafe override global::Android.Graphics.Bitmap? Image {
		[global::Android.Runtime.Register ("getImage", "()Landroid/graphics/Bitmap;", "GetGetImageHandler")]
		get {
			const string __id = "getImage.()Landroid/graphics/Bitmap;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// Wraps the returned Bitmap, which then owns the local reference, or returns null when
			// Java returns null.
			return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
}
