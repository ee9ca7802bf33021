/*
 * Wraps a Java image descriptor that holds an image id and up to three optional colors, each color
 * a boxed Java Integer that may be null. Managed code builds one through either constructor, reads
 * the fields through getters that call the Java getters over JNI, and writes it out through
 * Serialize. The shared _members table caches the class and method IDs for all of these calls. For
 * each getter and for Serialize, a cached delegate made by a Get...Handler method lets Java call
 * back into managed code, so a managed subclass can override them; those callbacks turn JNI
 * references into wrappers and back.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Images {

	/// <java-name>
	/// com/yandex/mapkit/images/ImageDataDescriptor
	/// </java-name>
	[global::Android.Runtime.Register ("com/yandex/mapkit/images/ImageDataDescriptor", DoNotGenerateAcw=true)]
	public class ImageDataDescriptor : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/images/ImageDataDescriptor", typeof (ImageDataDescriptor));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, lets the runtime tell a plain wrapper from a managed
		/// subclass when it picks how to call the Java getters.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java descriptor that already exists, taking over the
		/// reference or not as transfer says.
		/// </summary>
		protected ImageDataDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Built once on first request and then shared by every instance; the handler is named in
		/// the Register attribute on ImageId.
		/// </summary>
		static Delegate cb_getImageId;
#pragma warning disable 0169
		static Delegate GetGetImageIdHandler ()
		{
			if (cb_getImageId == null)
				cb_getImageId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetImageId);
			return cb_getImageId;
		}

		static IntPtr n_GetImageId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Images.ImageDataDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed string into a new Java string reference that Java takes over; a
			// null ImageId becomes a Java null.
			IntPtr __ret = JNIEnv.NewString (__this.ImageId);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.images']/class[@name='ImageDataDescriptor']/method[@name='getImageId' and count(parameter)=0]"
		public virtual unsafe string? ImageId {
			[Register ("getImageId", "()Ljava/lang/String;", "GetGetImageIdHandler")]
			get {
				const string __id = "getImageId.()Ljava/lang/String;";
				// A managed subclass gets a non-virtual call here, so base.ImageId reaches the
				// Java getter rather than its own override.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString copies the Java characters into a managed string and frees the local
				// reference; a Java null gives null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getPrimaryColor;
#pragma warning disable 0169
		static Delegate GetGetPrimaryColorHandler ()
		{
			if (cb_getPrimaryColor == null)
				cb_getPrimaryColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPrimaryColor);
			return cb_getPrimaryColor;
		}

		static IntPtr n_GetPrimaryColor (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Images.ImageDataDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The color is a boxed Integer, so a missing color passes back to Java as null rather
			// than 0.
			return JNIEnv.ToLocalJniHandle (__this.PrimaryColor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.images']/class[@name='ImageDataDescriptor']/method[@name='getPrimaryColor' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Integer? PrimaryColor {
			[Register ("getPrimaryColor", "()Ljava/lang/Integer;", "GetGetPrimaryColorHandler")]
			get {
				const string __id = "getPrimaryColor.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Unlike the id, the color stays a Java.Lang.Integer wrapper; check it for null,
				// then call IntValue() on it to get the number.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSecondaryColor;
#pragma warning disable 0169
		static Delegate GetGetSecondaryColorHandler ()
		{
			if (cb_getSecondaryColor == null)
				cb_getSecondaryColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSecondaryColor);
			return cb_getSecondaryColor;
		}

		static IntPtr n_GetSecondaryColor (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Images.ImageDataDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same conversion as for PrimaryColor: a null color becomes a Java null.
			return JNIEnv.ToLocalJniHandle (__this.SecondaryColor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.images']/class[@name='ImageDataDescriptor']/method[@name='getSecondaryColor' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Integer? SecondaryColor {
			[Register ("getSecondaryColor", "()Ljava/lang/Integer;", "GetGetSecondaryColorHandler")]
			get {
				const string __id = "getSecondaryColor.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Takes over the returned local reference; a color the descriptor lacks comes back
				// as null.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getTertiaryColor;
#pragma warning disable 0169
		static Delegate GetGetTertiaryColorHandler ()
		{
			if (cb_getTertiaryColor == null)
				cb_getTertiaryColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTertiaryColor);
			return cb_getTertiaryColor;
		}

		static IntPtr n_GetTertiaryColor (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Images.ImageDataDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same conversion as the other colors; Java takes over the new local reference.
			return JNIEnv.ToLocalJniHandle (__this.TertiaryColor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.images']/class[@name='ImageDataDescriptor']/method[@name='getTertiaryColor' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Integer? TertiaryColor {
			[Register ("getTertiaryColor", "()Ljava/lang/Integer;", "GetGetTertiaryColorHandler")]
			get {
				const string __id = "getTertiaryColor.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Same rules as PrimaryColor and SecondaryColor, only for the third color.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds the callback that lets Java reach a managed override of Serialize; the
		/// result is cached in the static field above.
		/// </summary>
		static Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
		{
			if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ == null)
				cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);
			return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		}

		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Images.ImageDataDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The archive reference is borrowed from the calling frame, so it is wrapped with
			// DoNotTransfer and never deleted here.
			var __archive = global::Java.Lang.Object.GetObject<Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer)!;
			__this.Serialize (__archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.images']/class[@name='ImageDataDescriptor']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null archive is sent as a Java null; a non-null one must derive from
				// Java.Lang.Object, or the cast throws InvalidCastException.
				__args [0] = new JniArgumentValue (archive == null ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the archive wrapper alive until the Java serialize call returns.
				GC.KeepAlive (archive);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.images']/class[@name='ImageDataDescriptor']/constructor[@name='ImageDataDescriptor' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ImageDataDescriptor () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means Java is constructing this object for a managed
			// subclass, so no second Java instance is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() selects the Java peer class of a managed subclass when there is one;
				// SetHandle adopts the new reference before FinishCreateInstance runs the Java
				// constructor.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.images']/class[@name='ImageDataDescriptor']/constructor[@name='ImageDataDescriptor' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Integer'] and parameter[3][@type='java.lang.Integer'] and parameter[4][@type='java.lang.Integer']]"
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe ImageDataDescriptor (string? imageId, global::Java.Lang.Integer? primaryColor, global::Java.Lang.Integer? secondaryColor, global::Java.Lang.Integer? tertiaryColor) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The id is copied into a new Java string before the call; its local reference is
			// deleted in the finally block, whether or not the constructor throws.
			IntPtr native_imageId = JNIEnv.NewString (imageId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_imageId);
				// Each color goes across as the handle of its Integer, or as a Java null when
				// absent; for example, a null primaryColor with a set secondaryColor passes
				// IntPtr.Zero and then that Integer's handle.
				__args [1] = new JniArgumentValue (primaryColor == null ? IntPtr.Zero : ((global::Java.Lang.Object) primaryColor).Handle);
				__args [2] = new JniArgumentValue (secondaryColor == null ? IntPtr.Zero : ((global::Java.Lang.Object) secondaryColor).Handle);
				__args [3] = new JniArgumentValue (tertiaryColor == null ? IntPtr.Zero : ((global::Java.Lang.Object) tertiaryColor).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_imageId);
				// Keeps the three color wrappers reachable until the Java constructor has
				// returned, so their handles stay valid during the call.
				GC.KeepAlive (primaryColor);
				GC.KeepAlive (secondaryColor);
				GC.KeepAlive (tertiaryColor);
			}
		}

	}
}
