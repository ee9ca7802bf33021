/*
 * Wraps a Java tile identifier made of three ints named x, y and z as a managed peer. One static
 * _members table, keyed by the JNI class name, resolves every constructor and method. The
 * three-int constructor passes its values in order to the Java constructor, and each getter reads
 * one int back with a "()I" call. Java can also call back into the virtual managed getters and
 * Serialize through the n_ methods, whose cached delegates are created on first request.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='TileId']"
	[global::Android.Runtime.Register("com/yandex/mapkit/TileId", DoNotGenerateAcw = true)]
	public partial class TileId : global::Java.Lang.Object
	{
		/// <summary>
		/// Hides the base class_ref so this type reports its own Java class handle.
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
		/// Lets the base type compare against this class and managed type; both values come from
		/// _members.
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
		/// Wraps an existing Java TileId reference; transfer decides whether this peer takes
		/// ownership.
		/// </summary>
		protected TileId (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// The class name string must match the Java class, because each id below is looked up
		/// within it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/TileId", typeof (TileId));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='TileId']/constructor[@name='TileId' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe TileId () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Nonzero only if the peer is already bound, in which case nothing is created.
			if (Handle != IntPtr.Zero)
				return;

			// The reference from StartCreateInstance is bound with SetHandle before
			// FinishCreateInstance, both using "()V".
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='TileId']/constructor[@name='TileId' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register (".ctor", "(III)V", "")]
		public unsafe TileId (int x, int y, int z) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Three slots for "(III)V"; new TileId(3, 5, 4) stores 3, 5 and 4 in slots 0, 1 and 2,
			// and GetX, GetY and GetZ then return 3, 5 and 4.
			var __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (x);
			__args [1] = new JniArgumentValue (y);
			__args [2] = new JniArgumentValue (z);
			// The type passed is the runtime type of this, so a managed subclass is created the
			// same way.
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("(III)V", ((object) this).GetType (), __args);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(III)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for Java's getX callback, typed for a call with no arguments and an int
		/// result.
		/// </summary>
		static global::System.Delegate cb_getX;
#pragma warning disable 0169
		static global::System.Delegate GetGetXHandler ()
		{
			if (cb_getX == null)
				cb_getX = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetX);
			return cb_getX;
		}

		/// <summary>
		/// Resolves the peer for native__this without taking over the caller's reference, then
		/// calls the virtual GetX.
		/// </summary>
		static int n_GetX (nint jnienv, nint native__this)
		{
			global::Com.Yandex.Mapkit.TileId __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.TileId> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.GetX ();
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='TileId']/method[@name='getX' and count(parameter)=0]"
		[Register ("getX", "()I", "GetGetXHandler")]
		public virtual unsafe int GetX ()
		{
			// "()I" marks a call with no arguments and an int result; InvokeVirtualInt32Method
			// matches that return type.
			const string __id = "getX.()I";
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
		}

		static global::System.Delegate cb_getY;
#pragma warning disable 0169
		static global::System.Delegate GetGetYHandler ()
		{
			if (cb_getY == null)
				cb_getY = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetY);
			return cb_getY;
		}

		/// <summary>
		/// Same callback path as n_GetX, reading y instead.
		/// </summary>
		static int n_GetY (nint jnienv, nint native__this)
		{
			global::Com.Yandex.Mapkit.TileId __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.TileId> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.GetY ();
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='TileId']/method[@name='getY' and count(parameter)=0]"
		[Register ("getY", "()I", "GetGetYHandler")]
		public virtual unsafe int GetY ()
		{
			// Id differs from getX only in the method name.
			const string __id = "getY.()I";
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
		}

		static global::System.Delegate cb_getZ;
#pragma warning disable 0169
		/// <summary>
		/// Built lazily like the other callback delegates; the Register attribute on GetZ refers to
		/// it by name.
		/// </summary>
		static global::System.Delegate GetGetZHandler ()
		{
			if (cb_getZ == null)
				cb_getZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetZ);
			return cb_getZ;
		}

		static int n_GetZ (nint jnienv, nint native__this)
		{
			// Borrows native__this with DoNotTransfer and forwards to the virtual GetZ.
			global::Com.Yandex.Mapkit.TileId __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.TileId> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.GetZ ();
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='TileId']/method[@name='getZ' and count(parameter)=0]"
		[Register ("getZ", "()I", "GetGetZHandler")]
		public virtual unsafe int GetZ ()
		{
			// Reads z with the same int-returning JNI call.
			const string __id = "getZ.()I";
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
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
			// Wraps both borrowed references, then calls the virtual managed Serialize with the
			// archive.
			global::Com.Yandex.Mapkit.TileId __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.TileId> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer)!;
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='TileId']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null archive becomes a zero handle, which reaches Java as null.
				__args [0] = new JniArgumentValue ((archive == null) ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Ensures archive is not collected while Java is still using its handle.
				global::System.GC.KeepAlive (archive);
			}
		}
	}
}
