/*
 * Wraps a Java Subpolyline, built from two PolylinePosition values that are read back as Begin and
 * End. Construction creates the Java object through _members unless a handle is already set. Each
 * getter calls the Java accessor and wraps the returned local reference as a PolylinePosition
 * peer. Serialize passes an archive to the Java serialize method, and static n_ callbacks with
 * cached delegates let Java calls reach managed overrides.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Geometry {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Subpolyline']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/geometry/Subpolyline", DoNotGenerateAcw=true)]
	public class Subpolyline : global::Java.Lang.Object {
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Subpolyline () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means this peer is already bound to a Java object, so the Java
			// constructor is not run again.
			if (Handle != IntPtr.Zero)
				return;

			// Same two-step creation as the other constructor, with no arguments.
			SetHandle (_members.InstanceMethods.StartCreateInstance ("()V", GetType (), null).Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[global::Android.Runtime.Register (".ctor", "(Lcom/yandex/mapkit/geometry/PolylinePosition;Lcom/yandex/mapkit/geometry/PolylinePosition;)V", "")]
		public unsafe Subpolyline (global::Com.Yandex.Mapkit.Geometry.PolylinePosition? p0, global::Com.Yandex.Mapkit.Geometry.PolylinePosition? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Either position may be null and is sent as a zero handle; the finally block keeps
			// both peers alive until the Java constructor has run, since __args holds only their
			// raw handles.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// The same signature string goes to both StartCreateInstance and
				// FinishCreateInstance so that both steps refer to the same Java constructor.
				SetHandle (_members.InstanceMethods.StartCreateInstance ("(Lcom/yandex/mapkit/geometry/PolylinePosition;Lcom/yandex/mapkit/geometry/PolylinePosition;)V", GetType (), __args).Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/yandex/mapkit/geometry/PolylinePosition;Lcom/yandex/mapkit/geometry/PolylinePosition;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getBegin, created once on first request.
		/// </summary>
		static Delegate? cb_getBegin;
#pragma warning disable 0169
		static Delegate GetGetBeginHandler () => cb_getBegin ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBegin);

		/// <summary>
		/// Returns the managed Begin to Java as a new local reference; a null result becomes a zero
		/// handle.
		/// </summary>
		static IntPtr n_GetBegin (IntPtr jnienv, IntPtr native__this)
			=> JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Subpolyline> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Begin);
#pragma warning restore 0169

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Subpolyline']/field[@name='begin']"
		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.PolylinePosition Begin {
			[Register ("getBegin", "()Lcom/yandex/mapkit/geometry/PolylinePosition;", "GetGetBeginHandler")]
			get {
				// Nothing is cached on the managed side: each read calls getBegin in Java and
				// wraps the returned local reference, which the peer then owns through
				// TransferLocalRef.
				global::Com.Yandex.Mapkit.Geometry.PolylinePosition __v = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.PolylinePosition> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getBegin.()Lcom/yandex/mapkit/geometry/PolylinePosition;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				return __v;
			}
		}

		static Delegate? cb_getEnd;
#pragma warning disable 0169
		static Delegate GetGetEndHandler () => cb_getEnd ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEnd);

		static IntPtr n_GetEnd (IntPtr jnienv, IntPtr native__this)
			=> JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Subpolyline> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.End);
#pragma warning restore 0169

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Subpolyline']/field[@name='end']"
		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.PolylinePosition End {
			[Register ("getEnd", "()Lcom/yandex/mapkit/geometry/PolylinePosition;", "GetGetEndHandler")]
			get {
				// Same as Begin, but calls getEnd.
				global::Com.Yandex.Mapkit.Geometry.PolylinePosition __v = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.PolylinePosition> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getEnd.()Lcom/yandex/mapkit/geometry/PolylinePosition;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				return __v;
			}
		}

		static Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler () => cb_serialize_Lcom_yandex_runtime_bindings_Archive_ ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);

		/// <summary>
		/// The archive may be null and is wrapped without taking its reference before the
		/// overridable Serialize is called.
		/// </summary>
		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
		{
			global::Com.Yandex.Mapkit.Geometry.Subpolyline __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Subpolyline> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer);
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Subpolyline']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null archive is sent to Java as a zero handle.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("serialize.(Lcom/yandex/runtime/bindings/Archive;)V", this, __args);
			} finally {
				// Keeps the archive peer alive until the Java call has finished, even if it
				// throws.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Member table for the Subpolyline Java class; every constructor and getter above resolves
		/// its Java member through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/geometry/Subpolyline", typeof (Subpolyline));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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
		/// Binds an existing Java object, as happens when another type wraps a returned Subpolyline
		/// handle.
		/// </summary>
		protected Subpolyline (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
