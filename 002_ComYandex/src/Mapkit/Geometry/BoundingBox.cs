/*
 * Wraps a Java bounding-box object built from two Point corners, so managed code can create one,
 * read its corners and write it into an archive, each by calling the matching Java member over
 * JNI. The shared _members table finds the Java class once and caches the method IDs that every
 * constructor, getter and Serialize call goes through. Calls also run the other way: each cb_
 * field and Get...Handler pair backs a native callback that Java invokes on a managed subclass,
 * which reenters the managed property or method. An instance is usable only once its Handle is
 * set, either by a public constructor or by the runtime through the protected one.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Geometry {

	/// <java-name>
	/// com/yandex/mapkit/geometry/BoundingBox
	/// </java-name>
	[global::Android.Runtime.Register ("com/yandex/mapkit/geometry/BoundingBox", DoNotGenerateAcw=true)]
	public class BoundingBox : global::Java.Lang.Object {

		/// <summary>
		/// Shared by every call in this class; the "name.signature" strings used below are the keys
		/// it caches method IDs under.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/geometry/BoundingBox", typeof (BoundingBox));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the base class which Java class and managed type this
		/// wrapper binds, so the runtime can tell an instance of exactly this type from a managed
		/// subclass of it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether
		/// this wrapper takes over the given reference.
		/// </summary>
		protected BoundingBox (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='BoundingBox']/constructor[@name='BoundingBox' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BoundingBox () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle here means the Java side is already constructing this object, as
			// when a managed subclass is created from Java, so a second Java instance must not be
			// made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing GetType() lets a managed subclass get an instance of its own Java peer
				// class rather than the base Java class; SetHandle must run before
				// FinishCreateInstance so the Java constructor call has a target.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='BoundingBox']/constructor[@name='BoundingBox' and count(parameter)=2 and parameter[1][@type='com.yandex.mapkit.geometry.Point'] and parameter[2][@type='com.yandex.mapkit.geometry.Point']]"
		[Register (".ctor", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;)V", "")]
		public unsafe BoundingBox (global::Com.Yandex.Mapkit.Geometry.Point? southWest, global::Com.Yandex.Mapkit.Geometry.Point? northEast) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null corner reaches Java as a null reference; a non-null corner must derive
				// from Java.Lang.Object, or the cast throws InvalidCastException.
				__args [0] = new JniArgumentValue (southWest == null ? IntPtr.Zero : ((global::Java.Lang.Object) southWest).Handle);
				__args [1] = new JniArgumentValue (northEast == null ? IntPtr.Zero : ((global::Java.Lang.Object) northEast).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/geometry/Point;)V", this, __args);
			} finally {
				// Keeps both corner wrappers reachable until the Java constructor returns, so a
				// finalizer cannot release their handles mid-call.
				GC.KeepAlive (southWest);
				GC.KeepAlive (northEast);
			}
		}

		/// <summary>
		/// Created once by GetGetNorthEastHandler and then reused; the handler is found by name
		/// through the Register attribute on the getter, not called directly.
		/// </summary>
		static Delegate cb_getNorthEast;
#pragma warning disable 0169
		static Delegate GetGetNorthEastHandler ()
		{
			if (cb_getNorthEast == null)
				cb_getNorthEast = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNorthEast);
			return cb_getNorthEast;
		}

		static IntPtr n_GetNorthEast (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the calling JNI frame, so the wrapper
			// must not delete it.
			var __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.BoundingBox> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns a new local reference that Java takes over; a null property becomes a Java
			// null.
			return JNIEnv.ToLocalJniHandle (__this.NorthEast);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='BoundingBox']/method[@name='getNorthEast' and count(parameter)=0]"
		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Point NorthEast {
			[Register ("getNorthEast", "()Lcom/yandex/mapkit/geometry/Point;", "GetGetNorthEastHandler")]
			get {
				const string __id = "getNorthEast.()Lcom/yandex/mapkit/geometry/Point;";
				// Calls getNorthEast virtually on a plain wrapper but non-virtually for a managed
				// subclass, so an override that reads base.NorthEast reaches the Java code instead
				// of looping back through n_GetNorthEast.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef hands the returned local reference to the wrapper, which frees
				// it; the ! only silences the nullable warning, so a Java null would still come
				// back as null.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate cb_getSouthWest;
#pragma warning disable 0169
		static Delegate GetGetSouthWestHandler ()
		{
			if (cb_getSouthWest == null)
				cb_getSouthWest = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSouthWest);
			return cb_getSouthWest;
		}

		static IntPtr n_GetSouthWest (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.BoundingBox> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same ownership rules as n_GetNorthEast, only for the other corner.
			return JNIEnv.ToLocalJniHandle (__this.SouthWest);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='BoundingBox']/method[@name='getSouthWest' and count(parameter)=0]"
		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Point SouthWest {
			[Register ("getSouthWest", "()Lcom/yandex/mapkit/geometry/Point;", "GetGetSouthWestHandler")]
			get {
				const string __id = "getSouthWest.()Lcom/yandex/mapkit/geometry/Point;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
		{
			if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ == null)
				cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);
			return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		}

		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.BoundingBox> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The archive reference is also borrowed from Java, so it is wrapped without taking
			// ownership before being passed to Serialize, which may be a managed override.
			var __archive = global::Java.Lang.Object.GetObject<Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer)!;
			__this.Serialize (__archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='BoundingBox']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null archive reaches Java as a null reference; any IArchive implementation
				// passed here must be a Java.Lang.Object, or the cast throws.
				__args [0] = new JniArgumentValue (archive == null ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds the archive wrapper alive until the Java call has finished with its
				// handle.
				GC.KeepAlive (archive);
			}
		}

	}
}
