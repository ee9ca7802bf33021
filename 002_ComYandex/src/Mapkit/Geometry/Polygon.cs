/*
 * Wraps a Java polygon made of one outer ring and a list of inner rings. The two-argument
 * constructor passes the outer ring's handle directly and builds a temporary Java list from the
 * inner rings. The getters fetch the rings back through virtual Java calls and wrap the returned
 * references. The n_ callbacks let Java reach managed overrides of InnerRings, OuterRing and
 * Serialize. Each gets its delegate from a handler factory that builds it once. Every lookup goes
 * through the static _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Geometry {
	/// <summary>Java class <c>com.yandex.mapkit.geometry.Polygon</c>.</summary>
	///     <format type="text/html">
	/// <a target="_blank" href="https://yandex.ru/docs/maps/mobile-sdk/mapkit_android/reference/com/yandex/mapkit/geometry/Polygon.html">[Android
	/// Documentation]</a>
	/// </format>
	/// <remarks>
	/// <para>
	/// A closed polyline that may have holes.
	/// </para>
	/// </remarks>
	[global::Android.Runtime.Register ("com/yandex/mapkit/geometry/Polygon", DoNotGenerateAcw=true)]
	public class Polygon : global::Java.Lang.Object {
		/// <summary>
		/// The class name must match the Java class exactly, or every lookup below fails.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/geometry/Polygon", typeof (Polygon));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type declared here;
		/// the runtime checks an instance against them when dispatching virtual calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps an existing Java polygon; transfer says whether the wrapper
		/// owns the reference.
		/// </summary>
		protected Polygon (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static Delegate? cb_getInnerRings;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once and caches it in cb_getInnerRings; InnerRings' Register
		/// attribute names this factory.
		/// </summary>
		static Delegate GetGetInnerRingsHandler ()
		{
			if (cb_getInnerRings is null)
				cb_getInnerRings = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInnerRings);
			return cb_getInnerRings;
		}

		static IntPtr n_GetInnerRings (IntPtr jnienv, IntPtr native__this)
		{
			// Reads InnerRings on the managed peer, so an override runs if present, and converts
			// the list into a new local reference returned to Java.
			return Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Geometry.LinearRing>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Polygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.InnerRings);
		}
#pragma warning restore 0169

		static Delegate? cb_getOuterRing;
#pragma warning disable 0169
		static Delegate GetGetOuterRingHandler ()
		{
			if (cb_getOuterRing is null)
				cb_getOuterRing = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOuterRing);
			return cb_getOuterRing;
		}

		static IntPtr n_GetOuterRing (IntPtr jnienv, IntPtr native__this)
		{
			// OuterRing is a single object, so a plain local reference is made for it instead of a
			// list conversion.
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Polygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.OuterRing);
		}
#pragma warning restore 0169

		static Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
		{
			if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ is null)
				cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);
			return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		}

		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
		{
			// DoNotTransfer: the Java caller keeps ownership of both references after the callback
			// returns.
			global::Com.Yandex.Mapkit.Geometry.Polygon? __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Polygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer);
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Polygon']/constructor[@name='Polygon' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Polygon () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java instance is already attached, such as when the runtime
			// builds this wrapper itself.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [0];
				// GetType() lets a managed subclass get a matching Java instance. SetHandle takes
				// the local reference before FinishCreateInstance runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Polygon']/constructor[@name='Polygon' and count(parameter)=2 and parameter[1][@type='com.yandex.mapkit.geometry.LinearRing'] and parameter[2][@type='java.util.List&lt;com.yandex.mapkit.geometry.LinearRing&gt;']]"
		[Register (".ctor", "(Lcom/yandex/mapkit/geometry/LinearRing;Ljava/util/List;)V", "")]
		public unsafe Polygon (global::Com.Yandex.Mapkit.Geometry.LinearRing? outerRing, global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Geometry.LinearRing>? innerRings) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Only the inner rings need converting into a new Java list; the outer ring already
			// has a handle of its own.
			IntPtr native_innerRings = global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Geometry.LinearRing>.ToLocalJniHandle (innerRings);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null outerRing is passed as a null Java reference rather than throwing here.
				__args [0] = new JniArgumentValue ((outerRing == null) ? IntPtr.Zero : ((global::Java.Lang.Object) outerRing).Handle);
				__args [1] = new JniArgumentValue (native_innerRings);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/yandex/mapkit/geometry/LinearRing;Ljava/util/List;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/yandex/mapkit/geometry/LinearRing;Ljava/util/List;)V", this, __args);
			} finally {
				// The temporary list reference is deleted even if the constructor throws, so
				// repeated construction does not build up local references.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_innerRings);
				// Both arguments stay reachable until the Java call is done, keeping the outer
				// ring's handle valid.
				global::System.GC.KeepAlive (outerRing);
				global::System.GC.KeepAlive (innerRings);
			}
		}
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Geometry.LinearRing>? InnerRings {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Polygon']/method[@name='getInnerRings' and count(parameter)=0]"
			[Register ("getInnerRings", "()Ljava/util/List;", "GetGetInnerRingsHandler")]
			get {
				const string __id = "getInnerRings.()Ljava/util/List;";
				// Each read crosses JNI; the list wrapper takes ownership of the returned local
				// reference.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Geometry.LinearRing>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public static unsafe string? NativeName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Polygon']/method[@name='getNativeName' and count(parameter)=0]"
			[Register ("getNativeName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getNativeName.()Ljava/lang/String;";
				// A static call, so it needs no instance.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// TransferLocalRef lets GetString release the Java string's reference once
				// converted.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.LinearRing? OuterRing {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Polygon']/method[@name='getOuterRing' and count(parameter)=0]"
			[Register ("getOuterRing", "()Lcom/yandex/mapkit/geometry/LinearRing;", "GetGetOuterRingHandler")]
			get {
				const string __id = "getOuterRing.()Lcom/yandex/mapkit/geometry/LinearRing;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetObject takes ownership of the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.LinearRing> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Polygon']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null archive becomes a null Java reference; a non-null one must derive from
				// Java.Lang.Object, or the cast throws InvalidCastException.
				__args [0] = new JniArgumentValue (archive is null ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("serialize.(Lcom/yandex/runtime/bindings/Archive;)V", this, __args);
			} finally {
				// Keeps archive alive until the Java call returns.
				global::System.GC.KeepAlive (archive);
			}
		}

	}
}
