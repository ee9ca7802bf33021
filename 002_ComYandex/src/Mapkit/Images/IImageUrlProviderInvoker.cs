/*
 * Lets managed code call formatUrl on a Java object that implements the URL-provider interface but
 * has no managed class of its own. The runtime wraps such an object through the public
 * constructor, which first checks through Validate that the object implements the Java interface
 * and then keeps a global reference to the object's concrete class. FormatUrl looks up the method
 * ID on that class at first use, stores it per instance and calls it through JNI; Dispose releases
 * the class reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Images {

	/// <java-name>
	/// com/yandex/mapkit/images/ImageUrlProvider
	/// </java-name>
	[Register ("com/yandex/mapkit/images/ImageUrlProvider", DoNotGenerateAcw=true)]
	internal class IImageUrlProviderInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Images.IImageUrlProvider {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/images/ImageUrlProvider", typeof (IImageUrlProviderInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static new IImageUrlProvider? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Images.IImageUrlProvider> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Throws InvalidCastException, naming the object's actual Java class, when the object
			// does not implement the interface; this runs before the base constructor can adopt
			// the handle.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				                                               JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.images.ImageUrlProvider"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroing after the delete makes a second Dispose skip it.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IImageUrlProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Local references die with the current JNI frame, so the class is promoted to a
			// global reference that lasts until Dispose, and the temporary local one is freed at
			// once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_formatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_;
#pragma warning disable 0169
		static Delegate GetFormatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_Handler ()
		{
			if (cb_formatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_ == null)
				cb_formatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_FormatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_);
			return cb_formatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_;
		}

		static IntPtr n_FormatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_ (IntPtr jnienv, IntPtr native__this, IntPtr native_descriptor)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Images.IImageUrlProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var __r = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Images.ImageDataDescriptor> (native_descriptor, JniHandleOwnership.DoNotTransfer)!;
			// Called from Java: neither argument reference is taken over, and the returned string
			// is a new local reference for the caller.
			IntPtr __ret = JNIEnv.NewString (__this.FormatUrl (__r));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_formatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_;
		public unsafe string FormatUrl (global::Com.Yandex.Mapkit.Images.ImageDataDescriptor? descriptor)
		{
			// Looked up on the object's own class at first use; the ID stays valid while that
			// class is held, which class_ref ensures.
			if (id_formatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_ == IntPtr.Zero)
				id_formatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_ = JNIEnv.GetMethodID (class_ref, "formatUrl", "(Lcom/yandex/mapkit/images/ImageDataDescriptor;)Ljava/lang/String;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (descriptor == null ? IntPtr.Zero : ((global::Java.Lang.Object) descriptor).Handle);
			// GetString converts the Java result to a managed string and frees its local
			// reference; a Java null comes back as null despite the !.
			return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_formatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_, __args), JniHandleOwnership.TransferLocalRef)!;
		}
	}
}
