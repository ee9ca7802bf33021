/*
 * Wraps a Java value object that pairs a horizontal and a vertical alignment, and works across JNI
 * in both directions. Managed code builds it through the constructors, which create the Java
 * instance and bind it to this peer, then reads it through virtual getters that call into Java.
 * Java code can also reach managed overrides: each Register attribute names a Get...Handler method
 * that lazily builds a delegate around a static n_ callback, which finds the managed peer for the
 * Java object and runs the virtual member on it. Serialize hands the object to an archive on the
 * Java side.
 */
namespace Com.Yandex.Mapkit.Logo
{
	[global::Android.Runtime.Register ("com/yandex/mapkit/logo/Alignment", DoNotGenerateAcw=true)]
	public class Alignment : global::Java.Lang.Object, global::Android.Runtime.IJavaObject, System.IDisposable, global::Java.Interop.IJavaPeerable
	{
		internal static nint class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		/// <summary>
		/// Wraps an already existing Java object; transfer decides whether the peer takes over the
		/// reference.
		/// </summary>
		protected Alignment(nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) { }
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Alignment() : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";
			// A non-zero handle means the runtime has already bound this peer to a Java object,
			// for example when Java created it, so no second Java instance is made.
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;
			// The Java instance is created for the runtime type of this object, so a managed
			// subclass gets its own Java counterpart. SetHandle must bind the reference before
			// FinishCreateInstance runs the Java constructor on it.
			global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
		[global::Android.Runtime.Register (".ctor", "(Lcom/yandex/mapkit/logo/HorizontalAlignment;Lcom/yandex/mapkit/logo/VerticalAlignment;)V", "")]
		public unsafe Alignment(Com.Yandex.Mapkit.Logo.HorizontalAlignment horizontalAlignment, Com.Yandex.Mapkit.Logo.VerticalAlignment verticalAlignment) : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lcom/yandex/mapkit/logo/HorizontalAlignment;Lcom/yandex/mapkit/logo/VerticalAlignment;)V";
			// Same early return as the no-argument constructor when a Java object is already
			// bound.
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				// A null argument is passed to Java as a null reference.
				__args [0] = new global::Java.Interop.JniArgumentValue ((horizontalAlignment == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) horizontalAlignment).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((verticalAlignment == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) verticalAlignment).Handle);
				global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps both wrappers, and the Java references they hold, alive until the JNI call
				// has returned.
				global::System.GC.KeepAlive (horizontalAlignment);
				global::System.GC.KeepAlive (verticalAlignment);
			}
		}
		/// <summary>
		/// Delegate cache for the Java-to-managed getter callback; it is built on first request and
		/// reused afterwards.
		/// </summary>
		static System.Delegate? cb_getHorizontalAlignment;
		static global::System.Delegate GetGetHorizontalAlignmentHandler ()
		{
			if (cb_getHorizontalAlignment == null)
				cb_getHorizontalAlignment = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetHorizontalAlignment));
			return cb_getHorizontalAlignment;
		}
		static nint n_GetHorizontalAlignment (nint jnienv, nint native__this)
		{
			// Called from Java. It looks up the managed peer without taking over Java's reference
			// and reads the virtual property, so a managed override runs. It then returns a new
			// local reference for Java to own.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle(global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Logo.Alignment>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer).HorizontalAlignment);
		}
		public virtual unsafe global::Com.Yandex.Mapkit.Logo.HorizontalAlignment HorizontalAlignment {
			[global::Android.Runtime.Register ("getHorizontalAlignment", "()Lcom/yandex/mapkit/logo/HorizontalAlignment;", "GetGetHorizontalAlignmentHandler")]
			get {
				// The returned local reference is handed to GetObject, which releases it after
				// producing the managed peer.
				return global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Logo.HorizontalAlignment> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getHorizontalAlignment.()Lcom/yandex/mapkit/logo/HorizontalAlignment;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			}
		}
		/// <summary>
		/// Same delegate cache as for the horizontal getter, for getVerticalAlignment.
		/// </summary>
		static System.Delegate? cb_getVerticalAlignment;
		static global::System.Delegate GetGetVerticalAlignmentHandler ()
		{
			if (cb_getVerticalAlignment == null)
				cb_getVerticalAlignment = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetVerticalAlignment));
			return cb_getVerticalAlignment;
		}
		static nint n_GetVerticalAlignment (nint jnienv, nint native__this)
		{
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle(global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Logo.Alignment>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer).VerticalAlignment);
		}
		public virtual unsafe global::Com.Yandex.Mapkit.Logo.VerticalAlignment VerticalAlignment {
			[global::Android.Runtime.Register ("getVerticalAlignment", "()Lcom/yandex/mapkit/logo/VerticalAlignment;", "GetGetVerticalAlignmentHandler")]
			get {
				return global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Logo.VerticalAlignment> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getVerticalAlignment.()Lcom/yandex/mapkit/logo/VerticalAlignment;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			}
		}
		/// <summary>
		/// Delegate cache for the serialize callback named by the Register attribute on Serialize.
		/// </summary>
		static System.Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		static global::System.Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
		{
			if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ == null)
				cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_Serialize_Lcom_yandex_runtime_bindings_Archive_));
			return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		}
		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_(nint jnienv, nint native__this, nint native_archive)
		{
			global::Com.Yandex.Mapkit.Logo.Alignment __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Logo.Alignment>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The archive reference stays owned by Java; a null reference yields a null archive.
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive>(native_archive, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.Serialize (archive);
		}
		[global::Android.Runtime.Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null archive reaches Java as a null reference. KeepAlive in the finally block
				// holds the wrapper until the call returns.
				__args [0] = new global::Java.Interop.JniArgumentValue ((archive == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (archive);
			}
		}
		/// <summary>
		/// Binds the Java class name to this managed type; every InstanceMethods call above
		/// resolves its "name.signature" key through it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/mapkit/logo/Alignment", typeof (Com.Yandex.Mapkit.Logo.Alignment));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	}
}
