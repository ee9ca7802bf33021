/*
 * Wraps a Java object that implements the PlatformView interface so that managed code can call it
 * through IPlatformView. Construction first checks that the handle is an instance of that
 * interface, then takes a global reference to the object's own runtime class. Each method ID is
 * resolved against that class on first use and cached in a field of the instance. The methods
 * cover start, stop, pause and resume, adding and removing surfaces by an integer, a
 * noninteractive flag, memory warnings, and destroying the native platform view. Dispose releases
 * the class reference, and the static n_ methods let Java call into a managed IPlatformView
 * implementation.
 */
using System;
using Android.Runtime;
using Com.Yandex.Runtime;
using Java.IO;
using Android.Graphics;
using Java.Lang;
using Android.Util;
using Android.Views;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Content.Res;
using Java.Nio;
using Java.Net;
using Java.Interop;

namespace Com.Yandex.Runtime.View {
	/// <summary>
	/// Each instance keeps its own class reference and method-ID cache; only the peer-member table
	/// below is shared between instances.
	/// </summary>
	[global::Android.Runtime.Register ("com/yandex/runtime/view/PlatformView", DoNotGenerateAcw=true)]
	internal class IPlatformViewInvoker : global::Java.Lang.Object, global::Com.Yandex.Runtime.View.IPlatformView {
		/// <summary>
		/// Table keyed by the interface name; its class handle is the one that Validate tests
		/// against.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/runtime/view/PlatformView", typeof (IPlatformViewInvoker));

		/// <summary>
		/// Handle of the interface itself, as opposed to the per-instance class_ref of the concrete
		/// class.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the concrete class of the wrapped object rather than the interface.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class; it is set in the constructor and
		/// released in Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed peer of type IPlatformView for handle, with transfer deciding who
		/// owns the handle afterwards.
		/// </summary>
		public static new global::Com.Yandex.Runtime.View.IPlatformView GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (handle, transfer)!;
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor binds the handle; for example, a plain
			// java.lang.Object handle fails here, and its class name appears in the exception
			// message.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'com.yandex.runtime.view.PlatformView'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Releases the global class reference only once; zeroing it afterwards keeps a second
			// Dispose from deleting it again.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs inside the base call, so an incompatible handle throws before anything is
		/// bound.
		/// </summary>
		public IPlatformViewInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which would stop being valid once the
			// current JNI frame ends. Promoting it to a global reference keeps the class usable
			// for later calls, and the local reference is then released.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Delegate for Java calls to isDebugModeEnabled, created on first request.
		/// </summary>
		static Delegate? cb_isDebugModeEnabled;
#pragma warning disable 0169
		static Delegate GetIsDebugModeEnabledHandler ()
		{
			if (cb_isDebugModeEnabled == null)
				cb_isDebugModeEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsDebugModeEnabled);
			return cb_isDebugModeEnabled;
		}

		/// <summary>
		/// Java-to-managed path: finds the managed IPlatformView for the Java object without taking
		/// ownership and reads its IsDebugModeEnabled.
		/// </summary>
		static bool n_IsDebugModeEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsDebugModeEnabled;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID that stays zero until the first read and is then reused for every later call
		/// on this instance.
		/// </summary>
		IntPtr id_isDebugModeEnabled;
		public bool IsDebugModeEnabled {
			get {
				// Resolves against the concrete class_ref, so a method that class declares or
				// inherits is found.
				if (id_isDebugModeEnabled == IntPtr.Zero)
					id_isDebugModeEnabled = JNIEnv.GetMethodID (class_ref, "isDebugModeEnabled", "()Z");
				// Non-virtual lookup is not needed, because a method ID taken from the runtime
				// class already points at that class's implementation.
				return JNIEnv.CallBooleanMethod (Handle, id_isDebugModeEnabled);
			}
		}

		static Delegate? cb_getNativePlatformView;
#pragma warning disable 0169
		static Delegate GetGetNativePlatformViewHandler ()
		{
			if (cb_getNativePlatformView == null)
				cb_getNativePlatformView = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetNativePlatformView);
			return cb_getNativePlatformView;
		}

		static IntPtr n_GetNativePlatformView (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed NativeObject into a new local JNI reference, which becomes the
			// return value to Java.
			return JNIEnv.ToLocalJniHandle (__this.NativePlatformView);
		}
#pragma warning restore 0169

		IntPtr id_getNativePlatformView;
		public global::Com.Yandex.Runtime.NativeObject NativePlatformView {
			get {
				if (id_getNativePlatformView == IntPtr.Zero)
					id_getNativePlatformView = JNIEnv.GetMethodID (class_ref, "getNativePlatformView", "()Lcom/yandex/runtime/NativeObject;");
				// Takes over the local reference returned by Java and wraps it as a NativeObject;
				// the null-forgiving operator assumes Java returns an object.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.NativeObject> (JNIEnv.CallObjectMethod (Handle, id_getNativePlatformView), JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_getView;
#pragma warning disable 0169
		static Delegate GetGetViewHandler ()
		{
			if (cb_getView == null)
				cb_getView = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetView);
			return cb_getView;
		}

		static IntPtr n_GetView (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns the managed implementation's Android view to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.View);
		}
#pragma warning restore 0169

		IntPtr id_getView;
		public global::Android.Views.View View {
			get {
				if (id_getView == IntPtr.Zero)
					id_getView = JNIEnv.GetMethodID (class_ref, "getView", "()Landroid/view/View;");
				// Same pattern as NativePlatformView: lazy method ID, call, then wrap with
				// ownership taken over.
				return global::Java.Lang.Object.GetObject<global::Android.Views.View> (JNIEnv.CallObjectMethod (Handle, id_getView), JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_addSurface_ILandroid_view_Surface_;
#pragma warning disable 0169
		static Delegate GetAddSurface_ILandroid_view_Surface_Handler ()
		{
			if (cb_addSurface_ILandroid_view_Surface_ == null)
				cb_addSurface_ILandroid_view_Surface_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_V) n_AddSurface_ILandroid_view_Surface_);
			return cb_addSurface_ILandroid_view_Surface_;
		}

		/// <summary>
		/// Java-to-managed path for addSurface: the int passes through unchanged and the surface
		/// handle is wrapped without taking ownership, so a zero handle becomes null.
		/// </summary>
		static void n_AddSurface_ILandroid_view_Surface_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Views.Surface? p1 = global::Java.Lang.Object.GetObject<global::Android.Views.Surface> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.AddSurface (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_addSurface_ILandroid_view_Surface_;
		public unsafe void AddSurface (int p0, global::Android.Views.Surface? p1)
		{
			// The method ID is resolved once per instance from the "(ILandroid/view/Surface;)V"
			// signature.
			if (id_addSurface_ILandroid_view_Surface_ == IntPtr.Zero)
				id_addSurface_ILandroid_view_Surface_ = JNIEnv.GetMethodID (class_ref, "addSurface", "(ILandroid/view/Surface;)V");
			// Uses the JValue form of the call; argument order must match the signature, so the
			// int goes first and then the surface.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			// A null surface is sent as a zero handle, which Java receives as null.
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (Handle, id_addSurface_ILandroid_view_Surface_, __args);
		}

		static Delegate? cb_destroyNativePlatformView;
#pragma warning disable 0169
		static Delegate GetDestroyNativePlatformViewHandler ()
		{
			if (cb_destroyNativePlatformView == null)
				cb_destroyNativePlatformView = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DestroyNativePlatformView);
			return cb_destroyNativePlatformView;
		}

		static void n_DestroyNativePlatformView (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java-to-managed path: forwards destroyNativePlatformView to the managed
			// implementation.
			__this.DestroyNativePlatformView ();
		}
#pragma warning restore 0169

		IntPtr id_destroyNativePlatformView;
		public void DestroyNativePlatformView ()
		{
			if (id_destroyNativePlatformView == IntPtr.Zero)
				id_destroyNativePlatformView = JNIEnv.GetMethodID (class_ref, "destroyNativePlatformView", "()V");
			// Calls Java destroyNativePlatformView through the method ID cached for this instance.
			JNIEnv.CallVoidMethod (Handle, id_destroyNativePlatformView);
		}

		static Delegate? cb_onMemoryWarning;
#pragma warning disable 0169
		static Delegate GetOnMemoryWarningHandler ()
		{
			if (cb_onMemoryWarning == null)
				cb_onMemoryWarning = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnMemoryWarning);
			return cb_onMemoryWarning;
		}

		static void n_OnMemoryWarning (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java-to-managed path: forwards onMemoryWarning to the managed implementation.
			__this.OnMemoryWarning ();
		}
#pragma warning restore 0169

		IntPtr id_onMemoryWarning;
		public void OnMemoryWarning ()
		{
			if (id_onMemoryWarning == IntPtr.Zero)
				id_onMemoryWarning = JNIEnv.GetMethodID (class_ref, "onMemoryWarning", "()V");
			// Forwards the memory warning to Java with no arguments.
			JNIEnv.CallVoidMethod (Handle, id_onMemoryWarning);
		}

		static Delegate? cb_pause;
#pragma warning disable 0169
		static Delegate GetPauseHandler ()
		{
			if (cb_pause == null)
				cb_pause = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Pause);
			return cb_pause;
		}

		static void n_Pause (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java-to-managed path: forwards pause to the managed implementation.
			__this.Pause ();
		}
#pragma warning restore 0169

		IntPtr id_pause;
		public void Pause ()
		{
			if (id_pause == IntPtr.Zero)
				id_pause = JNIEnv.GetMethodID (class_ref, "pause", "()V");
			// Calls Java pause through the method ID cached for this instance.
			JNIEnv.CallVoidMethod (Handle, id_pause);
		}

		static Delegate? cb_removeSurface_I;
#pragma warning disable 0169
		static Delegate GetRemoveSurface_IHandler ()
		{
			if (cb_removeSurface_I == null)
				cb_removeSurface_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_RemoveSurface_I);
			return cb_removeSurface_I;
		}

		static void n_RemoveSurface_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java-to-managed path: forwards the integer straight to the managed RemoveSurface.
			__this.RemoveSurface (p0);
		}
#pragma warning restore 0169

		IntPtr id_removeSurface_I;
		public unsafe void RemoveSurface (int p0)
		{
			if (id_removeSurface_I == IntPtr.Zero)
				id_removeSurface_I = JNIEnv.GetMethodID (class_ref, "removeSurface", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Passes the same kind of integer that AddSurface takes, as the single argument of the
			// "(I)V" signature.
			JNIEnv.CallVoidMethod (Handle, id_removeSurface_I, __args);
		}

		static Delegate? cb_resume;
#pragma warning disable 0169
		static Delegate GetResumeHandler ()
		{
			if (cb_resume == null)
				cb_resume = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Resume);
			return cb_resume;
		}

		static void n_Resume (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java-to-managed path: forwards resume to the managed implementation.
			__this.Resume ();
		}
#pragma warning restore 0169

		IntPtr id_resume;
		public void Resume ()
		{
			if (id_resume == IntPtr.Zero)
				id_resume = JNIEnv.GetMethodID (class_ref, "resume", "()V");
			// Calls Java resume through the method ID cached for this instance.
			JNIEnv.CallVoidMethod (Handle, id_resume);
		}

		static Delegate? cb_setNoninteractive_Z;
#pragma warning disable 0169
		static Delegate GetSetNoninteractive_ZHandler ()
		{
			if (cb_setNoninteractive_Z == null)
				cb_setNoninteractive_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetNoninteractive_Z);
			return cb_setNoninteractive_Z;
		}

		static void n_SetNoninteractive_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java-to-managed path: the JNI boolean arrives as bool and goes to SetNoninteractive
			// unchanged.
			__this.SetNoninteractive (p0);
		}
#pragma warning restore 0169

		IntPtr id_setNoninteractive_Z;
		public unsafe void SetNoninteractive (bool p0)
		{
			if (id_setNoninteractive_Z == IntPtr.Zero)
				id_setNoninteractive_Z = JNIEnv.GetMethodID (class_ref, "setNoninteractive", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Sends the flag as the single Z argument of the setNoninteractive call.
			JNIEnv.CallVoidMethod (Handle, id_setNoninteractive_Z, __args);
		}

		static Delegate? cb_start;
#pragma warning disable 0169
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Start);
			return cb_start;
		}

		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java-to-managed path: forwards start to the managed implementation.
			__this.Start ();
		}
#pragma warning restore 0169

		IntPtr id_start;
		public void Start ()
		{
			if (id_start == IntPtr.Zero)
				id_start = JNIEnv.GetMethodID (class_ref, "start", "()V");
			// Calls Java start through the method ID cached for this instance.
			JNIEnv.CallVoidMethod (Handle, id_start);
		}

		static Delegate? cb_stop;
#pragma warning disable 0169
		static Delegate GetStopHandler ()
		{
			if (cb_stop == null)
				cb_stop = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Stop);
			return cb_stop;
		}

		static void n_Stop (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.View.IPlatformView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.View.IPlatformView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java-to-managed path: forwards stop to the managed implementation.
			__this.Stop ();
		}
#pragma warning restore 0169

		IntPtr id_stop;
		public void Stop ()
		{
			if (id_stop == IntPtr.Zero)
				id_stop = JNIEnv.GetMethodID (class_ref, "stop", "()V");
			// Calls Java stop through the method ID cached for this instance.
			JNIEnv.CallVoidMethod (Handle, id_stop);
		}

	}
}
