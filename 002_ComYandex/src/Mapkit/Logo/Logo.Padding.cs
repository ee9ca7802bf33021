/*
 * Wraps a Java value object that holds horizontal and vertical padding as two ints. The
 * constructors create the Java instance and bind it to this peer, and the virtual getters call the
 * Java getters. Java can call back into managed overrides through the Get...Handler methods named
 * in the Register attributes, which lazily build delegates around the static n_ callbacks.
 * Serialize writes the object into an archive on the Java side.
 */
namespace Com.Yandex.Mapkit.Logo
{
	[global::Android.Runtime.Register ("com/yandex/mapkit/logo/Padding", DoNotGenerateAcw=true)]
	public class Padding : global::Java.Lang.Object, global::Android.Runtime.IJavaObject, System.IDisposable, global::Java.Interop.IJavaPeerable
	{
		internal static nint class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		/// <summary>
		/// Wraps an existing Java object; transfer decides whether the peer takes over the
		/// reference.
		/// </summary>
		protected Padding(nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) { }
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Padding() : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";
			// A non-zero handle means the runtime already bound this peer to a Java object, so no
			// new one is created.
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;
			// Creates the Java instance for the runtime type of this object. SetHandle binds the
			// local reference before FinishCreateInstance runs the no-argument Java constructor.
			global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
		[global::Android.Runtime.Register (".ctor", "(II)V", "")]
		public unsafe Padding(int horizontalPadding, int verticalPadding) : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(II)V";
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;
			// The ints are passed by value, so, unlike reference arguments, they need no KeepAlive
			// afterwards. For example, Padding(8, 4) sends 8 and 4 straight to the (II)V
			// constructor.
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
			__args [0] = new global::Java.Interop.JniArgumentValue (horizontalPadding);
			__args [1] = new global::Java.Interop.JniArgumentValue (verticalPadding);
			global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}
		/// <summary>
		/// Delegate cache for the Java-to-managed callback; it is created on first request and then
		/// reused.
		/// </summary>
		static System.Delegate? cb_getHorizontalPadding;
		static global::System.Delegate GetGetHorizontalPaddingHandler ()
		{
			if (cb_getHorizontalPadding == null)
				cb_getHorizontalPadding = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_I(n_GetHorizontalPadding));
			return cb_getHorizontalPadding;
		}
		static int n_GetHorizontalPadding (nint jnienv, nint native__this)
		{
			// Called from Java: finds the managed peer without taking Java's reference and reads
			// the virtual property, so an override runs. The int goes back by value.
			return global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Logo.Padding>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer).HorizontalPadding;
		}
		public virtual unsafe int HorizontalPadding {
			[global::Android.Runtime.Register ("getHorizontalPadding", "()I", "GetGetHorizontalPaddingHandler")]
			get {
				// An int result needs no reference handling, unlike the object getters on
				// Alignment.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getHorizontalPadding.()I", this, null);
			}
		}
		/// <summary>
		/// Same delegate cache as for the horizontal getter, for getVerticalPadding.
		/// </summary>
		static System.Delegate? cb_getVerticalPadding;
		static global::System.Delegate GetGetVerticalPaddingHandler ()
		{
			if (cb_getVerticalPadding == null)
				cb_getVerticalPadding = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_I(n_GetVerticalPadding));
			return cb_getVerticalPadding;
		}
		static int n_GetVerticalPadding (nint jnienv, nint native__this)
		{
			return global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Logo.Padding>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer).VerticalPadding;
		}
		public virtual unsafe int VerticalPadding {
			[global::Android.Runtime.Register ("getVerticalPadding", "()I", "GetGetVerticalPaddingHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getVerticalPadding.()I", this, null);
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
			global::Com.Yandex.Mapkit.Logo.Padding __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Logo.Padding>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The archive reference stays owned by Java; a null reference gives a null archive.
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive>(native_archive, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.Serialize (archive);
		}
		[global::Android.Runtime.Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null archive reaches Java as null. KeepAlive in the finally block holds the
				// wrapper until the call has returned.
				__args [0] = new global::Java.Interop.JniArgumentValue ((archive == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (archive);
			}
		}
		/// <summary>
		/// Binds the Java class name to this type; every InstanceMethods key above resolves through
		/// it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/mapkit/logo/Padding", typeof (Com.Yandex.Mapkit.Logo.Padding));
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
