/*
 * Wraps a Java point object holding two floats as a managed peer, so each read and each serialize
 * call is forwarded over JNI to the Java instance behind the handle. All members share the static
 * _members table, which names the Java class and finds constructors and methods by name plus JNI
 * signature. The public constructors create and bind a new Java object, while the protected one
 * wraps a reference that already exists. The static n_ methods carry calls the other way, from
 * Java into the virtual managed methods.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenPoint']"
	[global::Android.Runtime.Register("com/yandex/mapkit/ScreenPoint", DoNotGenerateAcw = true)]
	public partial class ScreenPoint : global::Java.Lang.Object
	{
		/// <summary>
		/// Class handle looked up through _members; the new modifier gives this type its own class
		/// reference in place of the base one.
		/// </summary>
		internal static new nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The class handle and managed type given to the base Java.Lang.Object both come from
		/// _members, so they agree with class_ref.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference without running any Java constructor; transfer tells
		/// the base whether it now owns that reference.
		/// </summary>
		protected ScreenPoint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// One table per class, keyed by the JNI class name; every constructor and method lookup
		/// below resolves through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/ScreenPoint", typeof (ScreenPoint));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenPoint']/constructor[@name='ScreenPoint' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ScreenPoint () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means this peer is already bound to a Java object, so a second one
			// is not created.
			if (Handle != IntPtr.Zero)
				return;

			// Start, SetHandle and Finish must run in this order with the same signature: the new
			// reference is bound to this peer before construction completes, and TransferLocalRef
			// hands the local reference to SetHandle.
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenPoint']/constructor[@name='ScreenPoint' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
		[Register (".ctor", "(FF)V", "")]
		public unsafe ScreenPoint (float x, float y) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Arguments go in signature order, so new ScreenPoint(10f, 20f) puts 10 in slot 0 and
			// 20 in slot 1 for "(FF)V".
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (x);
			__args [1] = new JniArgumentValue (y);
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("(FF)V", ((object) this).GetType (), __args);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(FF)V", this, __args);
		}

		static global::System.Delegate cb_getX;
#pragma warning disable 0169
		/// <summary>
		/// Builds the callback delegate for getX on first request and returns the cached one
		/// afterwards; the Register attribute on GetX names this method.
		/// </summary>
		static global::System.Delegate GetGetXHandler ()
		{
			if (cb_getX == null)
				cb_getX = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetX);
			return cb_getX;
		}

		static float n_GetX (nint jnienv, nint native__this)
		{
			// The Java caller still owns native__this, hence DoNotTransfer; the call then goes to
			// the virtual GetX, so an override in a managed subclass supplies the value.
			global::Com.Yandex.Mapkit.ScreenPoint __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.ScreenPoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			float __ret = __this.GetX ();
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenPoint']/method[@name='getX' and count(parameter)=0]"
		[Register ("getX", "()F", "GetGetXHandler")]
		public virtual unsafe float GetX ()
		{
			// The id joins the Java method name to its JNI signature; "()F" means no arguments and
			// a float result.
			const string __id = "getX.()F";
			return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
		}

		static global::System.Delegate cb_getY;
#pragma warning disable 0169
		static global::System.Delegate GetGetYHandler ()
		{
			if (cb_getY == null)
				cb_getY = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetY);
			return cb_getY;
		}

		static float n_GetY (nint jnienv, nint native__this)
		{
			global::Com.Yandex.Mapkit.ScreenPoint __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.ScreenPoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			float __ret = __this.GetY ();
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenPoint']/method[@name='getY' and count(parameter)=0]"
		[Register ("getY", "()F", "GetGetYHandler")]
		public virtual unsafe float GetY ()
		{
			const string __id = "getY.()F";
			return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
		}

		static global::System.Delegate cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static global::System.Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
		{
			if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ == null)
				cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);
			return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		}

		/// <summary>
		/// Both incoming references belong to the Java caller; the archive is wrapped as its
		/// interface type before the managed Serialize runs.
		/// </summary>
		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (nint jnienv, nint native__this, nint native_archive)
		{
			global::Com.Yandex.Mapkit.ScreenPoint __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.ScreenPoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer)!;
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='ScreenPoint']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null archive is passed as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((archive == null) ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps archive reachable until the Java call returns, so its handle stays valid
				// for the whole call.
				global::System.GC.KeepAlive (archive);
			}
		}
	}
}
