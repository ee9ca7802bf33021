/*
 * Wraps a Java multi-polygon object so managed code can build one from a list of polygons, read
 * the list back and write it into an archive. Every Java lookup goes through the static _members
 * table, which finds Java methods by name and signature on the bound class. Calls run both ways.
 * The public members call into Java. The n_ callbacks, whose delegates are built by the handler
 * factories named in the Register attributes, let Java reach managed overrides of Polygons and
 * Serialize.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Geometry {
	/// <summary>Java class <c>com.yandex.mapkit.geometry.MultiPolygon</c>.</summary>
	///     <format type="text/html">
	/// <a target="_blank" href="https://yandex.ru/docs/maps/mobile-sdk/mapkit_android/reference/com/yandex/mapkit/geometry/MultiPolygon.html">[Android
	/// Documentation]</a>
	/// </format>
	/// <remarks>
	/// <para>
	/// A collection of non-overlapping polygons.
	/// </para>
	/// </remarks>
	[global::Android.Runtime.Register ("com/yandex/mapkit/geometry/MultiPolygon", DoNotGenerateAcw=true)]
	public class MultiPolygon : global::Java.Lang.Object {
		/// <summary>
		/// Shared by all instances; the JNI class name must match the Java class exactly, or every
		/// constructor and method lookup below fails.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/geometry/MultiPolygon", typeof (MultiPolygon));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type this wrapper
		/// declares; the runtime compares an instance against them when choosing how to dispatch
		/// virtual calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists; transfer says whether
		/// this wrapper takes over the given reference.
		/// </summary>
		protected MultiPolygon (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static Delegate? cb_getPolygons;
#pragma warning disable 0169
		/// <summary>
		/// Builds the marshalling delegate on the first request and caches it in cb_getPolygons, so
		/// later requests reuse it; the Register attribute on Polygons names this factory.
		/// </summary>
		static Delegate GetGetPolygonsHandler ()
		{
			if (cb_getPolygons is null)
				cb_getPolygons = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPolygons);
			return cb_getPolygons;
		}

		static IntPtr n_GetPolygons (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed peer for the Java object without taking its reference and reads
			// Polygons, so a subclass override runs if there is one; it then converts the list
			// into a new local JNI reference that Java receives as the return value.
			return Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Geometry.Polygon>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.MultiPolygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Polygons);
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
			// Both lookups use DoNotTransfer because the references belong to the Java caller and
			// must stay valid after this callback returns.
			global::Com.Yandex.Mapkit.Geometry.MultiPolygon? __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.MultiPolygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer);
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='MultiPolygon']/constructor[@name='MultiPolygon' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe MultiPolygon () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when the runtime builds this object for an existing Java
			// instance, and creating a second Java object then would orphan one of them.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [0];
				// Passing GetType() rather than MultiPolygon lets a managed subclass get a Java
				// instance of its own type. SetHandle takes ownership of the local reference
				// before FinishCreateInstance completes construction.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='MultiPolygon']/constructor[@name='MultiPolygon' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.yandex.mapkit.geometry.Polygon&gt;']]"
		[Register (".ctor", "(Ljava/util/List;)V", "")]
		public unsafe MultiPolygon (global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Geometry.Polygon>? polygons) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Turns the managed list into a Java list held by a local reference; the finally block
			// deletes that reference whether or not the constructor throws.
			IntPtr native_polygons = global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Geometry.Polygon>.ToLocalJniHandle (polygons);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_polygons);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/util/List;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/util/List;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_polygons);
				// Keeps polygons reachable until the Java call has finished, so the collector
				// cannot reclaim it mid-call.
				global::System.GC.KeepAlive (polygons);
			}
		}
		public static unsafe string? NativeName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='MultiPolygon']/method[@name='getNativeName' and count(parameter)=0]"
			[Register ("getNativeName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getNativeName.()Ljava/lang/String;";
				// A static call, so no instance or handle is needed before reading it.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// TransferLocalRef lets GetString release the Java string's local reference after
				// converting it.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Geometry.Polygon>? Polygons {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='MultiPolygon']/method[@name='getPolygons' and count(parameter)=0]"
			[Register ("getPolygons", "()Ljava/util/List;", "GetGetPolygonsHandler")]
			get {
				const string __id = "getPolygons.()Ljava/util/List;";
				// Each read crosses JNI and wraps the returned list; the wrapper takes ownership
				// of the local reference Java handed back.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Geometry.Polygon>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='MultiPolygon']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null archive becomes a null Java reference. A non-null archive must derive
				// from Java.Lang.Object, or this cast throws InvalidCastException.
				__args [0] = new JniArgumentValue (archive is null ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("serialize.(Lcom/yandex/runtime/bindings/Archive;)V", this, __args);
			} finally {
				// Holds archive alive until the Java call returns, so the handle passed above
				// stays valid.
				global::System.GC.KeepAlive (archive);
			}
		}

	}
}
