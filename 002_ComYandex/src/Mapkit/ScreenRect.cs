/*
 * Wraps a Java rectangle object that is built from two ScreenPoint peers, its top-left and
 * bottom-right corners, and reads them back as managed ScreenPoint wrappers. All members resolve
 * through one static _members table keyed by the JNI class name. Construction passes the corner
 * handles into the Java constructor, and the getters wrap the object references that Java returns.
 * The n_ methods carry Java calls back into the virtual managed members, turning managed results
 * into JNI references. Serialize passes an archive handle to the Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenRect']"
	[global::Android.Runtime.Register("com/yandex/mapkit/ScreenRect", DoNotGenerateAcw = true)]
	public partial class ScreenRect : global::Java.Lang.Object
	{
		/// <summary>
		/// Same class handle as ThresholdClass, both read from _members.
		/// </summary>
		internal static new nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when wrapping a rectangle that Java already holds; no Java constructor runs on this
		/// path.
		/// </summary>
		protected ScreenRect (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/ScreenRect", typeof (ScreenRect));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenRect']/constructor[@name='ScreenRect' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ScreenRect () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the handle is already set, so the Java object is never built
			// twice for one peer.
			if (Handle != IntPtr.Zero)
				return;

			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenRect']/constructor[@name='ScreenRect' and count(parameter)=2 and parameter[1][@type='com.yandex.mapkit.ScreenPoint'] and parameter[2][@type='com.yandex.mapkit.ScreenPoint']]"
		[Register (".ctor", "(Lcom/yandex/mapkit/ScreenPoint;Lcom/yandex/mapkit/ScreenPoint;)V", "")]
		public unsafe ScreenRect (global::Com.Yandex.Mapkit.ScreenPoint? topLeft, global::Com.Yandex.Mapkit.ScreenPoint? bottomRight) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The try/finally covers the whole creation, so the corner peers are kept alive even
			// if the Java constructor throws.
			try {
				var __args = stackalloc JniArgumentValue [2];
				// Each corner is sent as its Java handle, and a null corner as a zero handle; new
				// ScreenRect(a, null) therefore passes a's handle and a Java null.
				__args [0] = new JniArgumentValue (topLeft == null ? IntPtr.Zero : ((global::Java.Lang.Object) topLeft).Handle);
				__args [1] = new JniArgumentValue (bottomRight == null ? IntPtr.Zero : ((global::Java.Lang.Object) bottomRight).Handle);
				// The signature lists the two ScreenPoint parameters in the order topLeft,
				// bottomRight, matching the argument slots above.
				JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("(Lcom/yandex/mapkit/ScreenPoint;Lcom/yandex/mapkit/ScreenPoint;)V", ((object) this).GetType (), __args);
				SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/yandex/mapkit/ScreenPoint;Lcom/yandex/mapkit/ScreenPoint;)V", this, __args);
			} finally {
				// Keeps both corner peers reachable until construction ends, so their handles are
				// still valid when Java reads them.
				global::System.GC.KeepAlive (topLeft);
				global::System.GC.KeepAlive (bottomRight);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getBottomRight, made on first use.
		/// </summary>
		static global::System.Delegate cb_getBottomRight;
#pragma warning disable 0169
		static global::System.Delegate GetGetBottomRightHandler ()
		{
			if (cb_getBottomRight == null)
				cb_getBottomRight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBottomRight);
			return cb_getBottomRight;
		}

		/// <summary>
		/// Java calls into this when it asks a managed subclass for the corner; it finds the peer,
		/// then reads the virtual BottomRight property.
		/// </summary>
		static IntPtr n_GetBottomRight (nint jnienv, nint native__this)
		{
			global::Com.Yandex.Mapkit.ScreenRect __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.ScreenRect> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.ScreenPoint? __ret = __this.BottomRight;
			// Converts the managed point to a new local JNI reference for the Java caller.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Each read asks the Java object again, and a new call may return a different managed
		/// wrapper.
		/// </summary>
		public virtual unsafe global::Com.Yandex.Mapkit.ScreenPoint? BottomRight {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenRect']/method[@name='getBottomRight' and count(parameter)=0]"
			[Register ("getBottomRight", "()Lcom/yandex/mapkit/ScreenPoint;", "GetGetBottomRightHandler")]
			get {
				const string __id = "getBottomRight.()Lcom/yandex/mapkit/ScreenPoint;";
				// TransferLocalRef gives the returned local reference to the wrapper, so it is not
				// released twice; a Java null becomes a null result.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.ScreenPoint> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static global::System.Delegate cb_getTopLeft;
#pragma warning disable 0169
		static global::System.Delegate GetGetTopLeftHandler ()
		{
			if (cb_getTopLeft == null)
				cb_getTopLeft = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTopLeft);
			return cb_getTopLeft;
		}

		/// <summary>
		/// Mirrors n_GetBottomRight for the top-left corner.
		/// </summary>
		static IntPtr n_GetTopLeft (nint jnienv, nint native__this)
		{
			global::Com.Yandex.Mapkit.ScreenRect __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.ScreenRect> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.ScreenPoint? __ret = __this.TopLeft;
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		public virtual unsafe global::Com.Yandex.Mapkit.ScreenPoint? TopLeft {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenRect']/method[@name='getTopLeft' and count(parameter)=0]"
			[Register ("getTopLeft", "()Lcom/yandex/mapkit/ScreenPoint;", "GetGetTopLeftHandler")]
			get {
				const string __id = "getTopLeft.()Lcom/yandex/mapkit/ScreenPoint;";
				// Same ownership handoff as BottomRight, with only the method id changed.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.ScreenPoint> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static global::System.Delegate cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static global::System.Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
		{
			if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ == null)
				cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);
			return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		}

		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (nint jnienv, nint native__this, nint native_archive)
		{
			// Borrows both references from Java, hence DoNotTransfer, before handing the archive
			// to the managed Serialize.
			global::Com.Yandex.Mapkit.ScreenRect __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.ScreenRect> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer)!;
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenRect']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((archive == null) ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds archive alive until the Java serialize call finishes.
				global::System.GC.KeepAlive (archive);
			}
		}
	}
}
