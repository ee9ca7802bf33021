/*
 * Wraps a Java object that provides a custom UI element built from an Android View, and exposes
 * its string id, its cacheable flag and a snapshot call. One constructor takes only the view and
 * the other also takes a boolean. A constructor creates and binds a Java instance only when none
 * is bound already. The getters and Snapshot forward through JNI using the shared peer-member
 * table. The static n_ methods and their lazily cached delegates let Java reach the virtual
 * members, so overrides in a managed subclass also take effect for calls that come from Java.
 */
using System;
using System.Text;
using Android.Runtime;
using Com.Yandex.Runtime;
using Java.IO;
using Android.Graphics;
using Java.Lang;
using Android.Views;
using Android.Views.Accessibility;
using Android.Graphics.Drawables;
using Java.Net;
using Java.Nio;
using Android.Views.Animations;
using Android.Content.Res;
using Android.OS;
using Android.Text;
using Android.Views.Inputmethods;
using Android.Content;
using Android.Util;
using Java.Interop;


namespace Com.Yandex.Runtime.Ui_view {
	/// <summary>
	///   <para>Provides a cached instance of a custom UI element.</para>
	/// </summary>
	/// <java-name>com/yandex/runtime/ui_view/ViewProvider</java-name>
	[global::Android.Runtime.Register ("com/yandex/runtime/ui_view/ViewProvider", DoNotGenerateAcw=true)]
	public class ViewProvider : global::Java.Lang.Object {

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/runtime/ui_view/ViewProvider", typeof (ViewProvider));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected ViewProvider (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Android.Runtime.RegisterAttribute (".ctor", "(Landroid/view/View;)V", "")]
		public unsafe ViewProvider (global::Android.Views.View? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Java instance already bound to this peer means there is nothing left to create.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null view is passed as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Allocates for the runtime type of this, then SetHandle binds the result before
				// FinishCreateInstance completes construction on this.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/view/View;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/view/View;)V", this, __args);
			} finally {
				// Keeps the view reachable until the constructor call has returned, so its handle
				// cannot be released during the call.
				global::System.GC.KeepAlive (p0);
			}
		}

		[Android.Runtime.RegisterAttribute (".ctor", "(Landroid/view/View;Z)V", "")]
		public unsafe ViewProvider (global::Android.Views.View? p0, bool p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as in the one-argument constructor.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The boolean travels as the Java Z argument in the "(Landroid/view/View;Z)V"
				// signature.
				__args [1] = new JniArgumentValue (p1);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/view/View;Z)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/view/View;Z)V", this, __args);
			} finally {
				// Same lifetime guard on the view as in the one-argument constructor.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Delegate for Java calls to getId, created on the first request through GetGetIdHandler
		/// and reused afterwards.
		/// </summary>
		static Delegate? cb_getId;
#pragma warning disable 0169
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetId);
			return cb_getId;
		}

		/// <summary>
		/// Entry point from Java: finds the managed peer without taking ownership of its handle and
		/// reads the virtual Id, so an override supplies the value.
		/// </summary>
		static IntPtr n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.Ui_view.ViewProvider __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Ui_view.ViewProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed string into a new local Java string, which becomes the return
			// value to Java.
			return JNIEnv.NewString (__this.Id);
		}
#pragma warning restore 0169

		/// <summary>
		///   <para>Returns a string identifier of custom UI element.</para>
		/// </summary>
		public virtual unsafe string? Id {
			[Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler")]
			get {
				const string __id = "getId.()Ljava/lang/String;";
				// Virtual call, so an override on the Java side is honoured.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Converts the Java string into a managed string and takes over the local
				// reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate for Java calls to isCacheable, built on first use.
		/// </summary>
		static Delegate? cb_isCacheable;
#pragma warning disable 0169
		static Delegate GetIsCacheableHandler ()
		{
			if (cb_isCacheable == null)
				cb_isCacheable = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsCacheable);
			return cb_isCacheable;
		}

		/// <summary>
		/// Java-to-managed path that returns the virtual IsCacheable of the peer, so a managed
		/// override answers Java's question.
		/// </summary>
		static bool n_IsCacheable (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.Ui_view.ViewProvider __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Ui_view.ViewProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsCacheable;
		}
#pragma warning restore 0169

		public virtual unsafe bool IsCacheable {
			[Register ("isCacheable", "()Z", "GetIsCacheableHandler")]
			get {
				const string __id = "isCacheable.()Z";
				// Forwards to Java isCacheable; a Java boolean maps directly to bool.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

		static Delegate? cb_snapshot;
#pragma warning disable 0169
		static Delegate GetSnapshotHandler ()
		{
			if (cb_snapshot == null)
				cb_snapshot = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Snapshot);
			return cb_snapshot;
		}

		/// <summary>
		/// Java-to-managed path for snapshot; it runs the managed Snapshot, including any override.
		/// </summary>
		static void n_Snapshot (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.Ui_view.ViewProvider __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Ui_view.ViewProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Snapshot ();
		}
#pragma warning restore 0169

		[Register ("snapshot", "()V", "GetSnapshotHandler")]
		public virtual unsafe void Snapshot ()
		{
			// Calls Java snapshot virtually with no arguments and returns nothing.
			const string __id = "snapshot.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

	}
}
