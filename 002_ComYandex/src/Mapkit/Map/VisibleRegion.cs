/*
 * Wraps a Java object that holds four corner points of a visible map region, and lets managed
 * subclasses override its getters and serialization. Calls flow both ways. Managed callers go
 * through the virtual properties, which invoke the Java methods. Java callers reach the static n_
 * methods through lazily created delegates named in each Register attribute, and those forward to
 * the same virtual members, so a managed override answers both sides. Constructors either wrap an
 * existing reference or create a Java instance, with the four corner points passed by handle.
 */
using System;
using System.Runtime.Versioning;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map {
	/// <summary>
	/// <para>This class stores visible region bounds;</para>
	/// </summary>
	/// <java-name>
	/// com/yandex/mapkit/map/VisibleRegion
	/// </java-name>
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/VisibleRegion", DoNotGenerateAcw=true)]
	public class VisibleRegion : global::Java.Lang.Object {
		/// <summary>
		/// Peer table for the Java class. All invokes and the two-step creation look up members
		/// here by name and signature.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/VisibleRegion", typeof (VisibleRegion));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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
		/// Protected so that subclasses can wrap an existing Java reference, for example when Java
		/// passes one of their instances back.
		/// </summary>
		protected VisibleRegion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='VisibleRegion']/constructor[@name='VisibleRegion' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe VisibleRegion ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means this object already has a Java instance (for example, when
			// Java created it), so no second one is made.
			if (Handle != IntPtr.Zero)
				return;

			// Using the runtime type lets a managed subclass get a matching Java instance and not
			// a plain VisibleRegion. The handle is attached before FinishCreateInstance, so
			// callbacks during Java construction can find this wrapper.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='VisibleRegion']/constructor[@name='VisibleRegion' and count(parameter)=4 and parameter[1][@type='com.yandex.mapkit.geometry.Point'] and parameter[2][@type='com.yandex.mapkit.geometry.Point'] and parameter[3][@type='com.yandex.mapkit.geometry.Point'] and parameter[4][@type='com.yandex.mapkit.geometry.Point']]"
		[Register (".ctor", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;)V", "")]
		public unsafe VisibleRegion (global::Com.Yandex.Mapkit.Geometry.Point? topLeft, global::Com.Yandex.Mapkit.Geometry.Point? topRight, global::Com.Yandex.Mapkit.Geometry.Point? bottomLeft, global::Com.Yandex.Mapkit.Geometry.Point? bottomRight)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The corners are sent in the signature's order: top-left, top-right, bottom-left,
			// bottom-right.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// Any corner may be null, in which case Java receives null for that point.
				__args [0] = new JniArgumentValue ((topLeft == null) ? IntPtr.Zero : ((global::Java.Lang.Object) topLeft).Handle);
				__args [1] = new JniArgumentValue ((topRight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) topRight).Handle);
				__args [2] = new JniArgumentValue ((bottomLeft == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bottomLeft).Handle);
				__args [3] = new JniArgumentValue ((bottomRight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bottomRight).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;)V", this, __args);
			} finally {
				// The argument block holds only raw handles, so all four point wrappers are kept
				// reachable until both creation steps have returned.
				GC.KeepAlive (topLeft);
				GC.KeepAlive (topRight);
				GC.KeepAlive (bottomLeft);
				GC.KeepAlive (bottomRight);
			}
		}

		/// <summary>
		/// Cached delegate for Java-to-managed calls of getBottomLeft. It is created on first
		/// request and reused after that.
		/// </summary>
		static Delegate? cb_getBottomLeft;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on BottomLeft names this method, so the runtime calls it to get
		/// the callback when the method is bound.
		/// </summary>
		static Delegate GetGetBottomLeftHandler ()
		{
			// Wraps n_GetBottomLeft with the runtime's native wrapper. The marshal type fixes the
			// shape: environment and this pointers in, a reference out.
			if (cb_getBottomLeft == null)
				cb_getBottomLeft = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBottomLeft);
			return cb_getBottomLeft;
		}

		/// <summary>
		/// Entry point when Java calls getBottomLeft on an object that has a managed peer.
		/// </summary>
		static IntPtr n_GetBottomLeft (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer: the reference belongs to the Java caller, so the lookup must not take
			// it over or free it.
			global::Com.Yandex.Mapkit.Map.VisibleRegion __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.VisibleRegion> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual property, so a subclass override supplies the value. The result is
			// returned as a new local reference that Java then owns.
			return JNIEnv.ToLocalJniHandle (__this.BottomLeft);
		}

#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='VisibleRegion']/method[@name='getBottomLeft' and count(parameter)=0]"
		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Point BottomLeft {
			// The third Register argument links this getter to its callback factory, which is what
			// makes the Java method overridable from managed code.
			[Register ("getBottomLeft", "()Lcom/yandex/mapkit/geometry/Point;", "GetGetBottomLeftHandler")]
			get {
				const string __id = "getBottomLeft.()Lcom/yandex/mapkit/geometry/Point;";
				// When this is a managed subclass, the virtual invoke calls the Java method
				// non-virtually, so an override that reads base.BottomLeft does not loop back
				// through the callback above.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Callback cache for getBottomRight, created and used in the same way as the bottom-left
		/// one.
		/// </summary>
		static Delegate? cb_getBottomRight;
#pragma warning disable 0169
		static Delegate GetGetBottomRightHandler ()
		{
			if (cb_getBottomRight == null)
				cb_getBottomRight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBottomRight);
			return cb_getBottomRight;
		}

		/// <summary>
		/// Maps the Java this to its managed peer, reads the virtual BottomRight, and returns a
		/// local reference to the point.
		/// </summary>
		static IntPtr n_GetBottomRight (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Map.VisibleRegion __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.VisibleRegion> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.BottomRight);
		}

#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='VisibleRegion']/method[@name='getBottomRight' and count(parameter)=0]"
		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Point BottomRight {
			// A null corner from Java comes back as a managed null when wrapped.
			[Register ("getBottomRight", "()Lcom/yandex/mapkit/geometry/Point;", "GetGetBottomRightHandler")]
			get {
				const string __id = "getBottomRight.()Lcom/yandex/mapkit/geometry/Point;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Callback cache for getTopLeft, filled on first request.
		/// </summary>
		static Delegate? cb_getTopLeft;
#pragma warning disable 0169
		static Delegate GetGetTopLeftHandler ()
		{
			if (cb_getTopLeft == null)
				cb_getTopLeft = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTopLeft);
			return cb_getTopLeft;
		}

		/// <summary>
		/// Java entry for getTopLeft, dispatched to the managed property so that overrides apply.
		/// </summary>
		static IntPtr n_GetTopLeft (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Map.VisibleRegion __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.VisibleRegion> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.TopLeft);
		}

#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='VisibleRegion']/method[@name='getTopLeft' and count(parameter)=0]"
		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Point TopLeft {
			// Reads the top-left point from the Java object and wraps the returned local
			// reference.
			[Register ("getTopLeft", "()Lcom/yandex/mapkit/geometry/Point;", "GetGetTopLeftHandler")]
			get {
				const string __id = "getTopLeft.()Lcom/yandex/mapkit/geometry/Point;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Callback cache for getTopRight, the last of the four corner getters.
		/// </summary>
		static Delegate? cb_getTopRight;
#pragma warning disable 0169
		static Delegate GetGetTopRightHandler ()
		{
			if (cb_getTopRight == null)
				cb_getTopRight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTopRight);
			return cb_getTopRight;
		}

		/// <summary>
		/// Forwards Java's getTopRight call to the virtual TopRight property.
		/// </summary>
		static IntPtr n_GetTopRight (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Map.VisibleRegion __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.VisibleRegion> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.TopRight);
		}

#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='VisibleRegion']/method[@name='getTopRight' and count(parameter)=0]"
		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Point TopRight {
			// Same virtual-invoke pattern as the other corners, returning a fresh wrapper on each
			// read.
			[Register ("getTopRight", "()Lcom/yandex/mapkit/geometry/Point;", "GetGetTopRightHandler")]
			get {
				const string __id = "getTopRight.()Lcom/yandex/mapkit/geometry/Point;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Callback cache for serialize. The name carries the Java parameter type, which keeps it
		/// distinct from any other overload.
		/// </summary>
		static Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
		{
			if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ == null)
				cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);
			return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		}

		/// <summary>
		/// Java entry for serialize. Both the receiver and the archive are looked up without taking
		/// over their references, since the Java caller still owns them.
		/// </summary>
		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
		{
			global::Com.Yandex.Mapkit.Map.VisibleRegion __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.VisibleRegion> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A zero archive handle gives a null archive, which is passed on to Serialize
			// unchanged.
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual method, so a managed override does the writing. Without an
			// override, the base method calls back into Java's own implementation.
			__this.Serialize (archive);
		}

#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='VisibleRegion']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			// Writes this region into the archive through the Java serialize method. Subclasses
			// may override it.
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// As in TextStyle.Serialize, the archive must derive from Java.Lang.Object for
				// this cast to succeed. A null archive is sent as a Java null.
				__args [0] = new JniArgumentValue (archive == null ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				// The virtual invoke goes non-virtually to Java for managed subclasses, so
				// base.Serialize from an override does not recurse through n_Serialize.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the archive wrapper alive until Java has finished using its handle.
				GC.KeepAlive (archive);
			}
		}

	}
}
